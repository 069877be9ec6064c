/*
 * Keeps a detached shadow object under its owner. Each frame it casts a ray down from 1 unit above
 * the owner, against layer 9 only, and places the shadow just above the hit point. When not in the
 * game scene, or when nothing is hit within 10 units, the shadow is hidden.
 */
using UnityEngine;

public class SimpleShadow : MonoBehaviour
{
	[SerializeField] private GameObject shadow;

	private bool isVisible;
	private RaycastHit hitInfo;
	private LayerMask mask = 1 << 9;
	private float rayDis = 10.0f;
 	
	void Start ()
	{
		// Detaching the shadow means it takes no position, rotation or scale from its parent.
		// Update sets its world position directly.
		shadow.transform.parent = null;
	}

	void Update ()
	{
		if (GameStateManager.isGameScene && Physics.Raycast (transform.position + new Vector3 (0, 1, 0), Vector3.down, out hitInfo, rayDis, mask.value)) {
			if (hitInfo.collider.gameObject.layer == 9) {
 			// isVisible keeps SetActive from being called on every frame.
 			if (!isVisible) {
					shadow.SetActive (true);
					isVisible = true;
				}
				// The shadow sits 0.03 above the hit point, so it lies on top of the surface
				// rather than inside it.
				shadow.transform.position = new Vector3 (transform.position.x, hitInfo.point.y + 0.03f, transform.position.z);
			}
		} else {
			if (isVisible) {
				shadow.SetActive (false);
				isVisible = false;
			}
		}
	}
	void OnDisable ()
	{
		// The detached shadow does not follow its owner's active state, so it is hidden here.
		if(shadow)
		{
		shadow.SetActive(false);
		this.isVisible=false;
		}
	}
}
