/*
 * Plays a random clip from randomAudios on the attached AudioSource every randomTime seconds; each
 * play schedules the next through Timer, and without an AudioSource the chain stops.
 */
using UnityEngine;

public class EnemyRandomAudio : MonoBehaviour {

	public AudioClip[] randomAudios;
	private AudioSource audioSource;
	public float randomTime;
	public float volume = 1;

	void Start () {
		audioSource = GetComponent<AudioSource>();
		Timer.TimedFunction(randomTime, delegate(){	PlayAudio(); });
	}

	void PlayAudio(){
		if(audioSource == null) return;
		audioSource.PlayOneShot(randomAudios[Random.Range(0, randomAudios.Length)], volume);
		Timer.TimedFunction(randomTime, delegate(){ PlayAudio(); });
	}
}
