/*
 * Plays a looping 3D ground sound from this object and starts or stops it every physics step
 * according to the game's sound setting. Start adds the source through CreateAudioSource, and
 * FixedUpdate then sets its volume and pitch from the public fields.
 */
using UnityEngine;

public class GroundAudio : MonoBehaviour {

	public AudioClip groundAudio;
	public float groundAudioPitchFactor;
	public float groundAudioVolume = 1.0f;
	public float maxDistance = 30;

	private AudioSource groundAudioSource;

	void Start () {
		groundAudioSource = CreateAudioSource(groundAudio, true, true, transform.position);
	}

	void FixedUpdate()
	{
		if(GameSave.instance.sound)//打开声音
		{
			groundAudioSource.volume = groundAudioVolume;
			groundAudioSource.pitch = groundAudioPitchFactor;
			if (!groundAudioSource.isPlaying)
			{
				groundAudioSource.Play();
			}
		}else
		{
			groundAudioSource.volume = groundAudioVolume;
			groundAudioSource.pitch = groundAudioPitchFactor;
			if (groundAudioSource.isPlaying)
			{
				groundAudioSource.Stop();
			}
		}
	}
		
	private AudioSource CreateAudioSource(AudioClip clip, bool loop, bool playImmediately,Vector3 position) {
		AudioSource newSource = gameObject.AddComponent<AudioSource>();
		newSource.clip = clip;
		newSource.playOnAwake = false;
		// Linear rolloff fades the sound to silence at maxDistance.
		newSource.maxDistance = maxDistance;
		newSource.rolloffMode = AudioRolloffMode.Linear;
		newSource.spatialBlend = 1;
		if(loop){
			// Looping sources start silent but already playing, so nothing is heard until
			// FixedUpdate first applies groundAudioVolume.
			newSource.volume = 0;
			newSource.loop = true;
		}else
		{
			newSource.loop = false;
		}
		if(playImmediately){
			newSource.Play ();
		}
		return newSource;
	}
		
}
