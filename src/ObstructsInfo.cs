/*
 * Shared damage fractions that obstacles send with HurtWithPercentage, chosen by level.
 */
using UnityEngine;

public class ObstructsInfo : MonoBehaviour {
	public static float damageLevel1=0.15f;
	public static float damageLevel2=0.25f;
	public static float damageLevel3=0.35f;
}
