/*
 * Holds Inspector-assigned head, frame, name and level widgets for a compact player summary.
 */
using UnityEngine;

//玩家信息概要
public class UserInfoUISimple : MonoBehaviour
{

	[SerializeField]
	private UISprite headS;

	[SerializeField]
	private UISprite headFrameS;

	[SerializeField]
	private UILabel userNameL;

	[SerializeField]
	private UILabel userLevelL;
	// Use this for initialization
	void Start()
	{

	}
}
