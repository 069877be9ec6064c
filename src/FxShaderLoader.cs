/*
 * Relinks shaders for this effect object on wake and destroys it after lifeTime seconds; a
 * lifeTime of zero or less keeps it.
 */
using UnityEngine;

public class FxShaderLoader : MonoBehaviour {
	
	public float lifeTime = 0.5f;
	
	void Awake() {
		WwwDataManager.LinkShader( gameObject );
	}
	
	// Use this for initialization
	void Start () {
		if( lifeTime > 0 )
			Invoke( "Die", lifeTime );
	}
	
	void Die() {
		Destroy( gameObject );
	}
}
