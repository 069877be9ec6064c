/*
 * Plays every child particle system and animation together. Play stops them all first, so repeated
 * calls replay from the start. Both arrays are collected in Start.
 */
using UnityEngine;

public class RankUpEffect : MonoBehaviour {

	private ParticleSystem[] allParticles;
	private Animation[] allAnimations;

	// Use this for initialization
	void Start () {
		allParticles = GetComponentsInChildren<ParticleSystem>();
		allAnimations = GetComponentsInChildren<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Play()
	{
		Stop();
		for(int i = 0; i < allParticles.Length; i++)
		{
			allParticles[i].Play();
		}
		for(int i = 0; i < allAnimations.Length; i++)
		{
			allAnimations[i].Play();
		}
	}


	public void Stop()
	{
		for(int i = 0; i < allParticles.Length; i++)
		{
			allParticles[i].Stop();
		}
		for(int i = 0; i < allAnimations.Length; i++)
		{
			allAnimations[i].Stop();
		}
	}
}
