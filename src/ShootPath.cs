/*
 * Draws the path through the given transforms as an editor gizmo.
 */
using UnityEngine;

public class ShootPath : MonoBehaviour {
	public Transform[] path;
	void OnDrawGizmos(){
		iTween.DrawPath(path);
	}
}
