/*
 * Plays a random clip from steps at half volume each time Step is called, through the audio source
 * cached in Start.
 */
using UnityEngine;

public class StepsSound : MonoBehaviour {
	
	public AudioClip[] steps;

	AudioSource source;
	public ParticleEmitter emitter1;
	public ParticleEmitter emitter2;

	bool wichEmitter = false;
	float timer = 0.5f;
	
	public void Start () {
		source = audio;
	}
	
	public void Step()
	{
		source.PlayOneShot(steps[Random.Range(0,steps.Length)] , 0.5f);
	}
}
