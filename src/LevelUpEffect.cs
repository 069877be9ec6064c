using UnityEngine;

public class LevelUpEffect : MonoBehaviour {

	private ParticleSystem[] allParticles;

	// Use this for initialization
	void Start () {
		allParticles = GetComponentsInChildren<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Play()
	{
		// Stopping first restarts every particle system from the beginning when Play is called
		// mid-effect.
		Stop();
		for(int i = 0; i < allParticles.Length; i++)
		{
			allParticles[i].Play();
		}
	}
	
	
	public void Stop()
	{
		for(int i = 0; i < allParticles.Length; i++)
		{
			allParticles[i].Stop();
		}
	}
}
