using UnityEngine;

/// <summary>
/// gizmos in scene view, only use for level design etc.
/// </summary>
public class Gizmo : MonoBehaviour 
{
	/// <summary>
	/// Scene-view marker only; draws nothing in builds.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position,0.1f);
	}
}
