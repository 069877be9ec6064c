/*
 * Shows the given transforms as an iTween path gizmo in the editor.
 */
using UnityEngine;

public class iTweenMovePath : MonoBehaviour {	
	public Transform[] path;
	void OnDrawGizmos(){
		iTween.DrawPath(path);
	}
}
