/*
 * Keeps one persistent music player. Awake adds a looping AudioSource and loads the menu clip into
 * a one-slot clip table, and the play, pause, resume and stop calls drive that source. _AudioEnum
 * remembers the selected track, with MusicEnum.Length meaning none, so ResumeMusic knows what to
 * restart. Every start path first checks GameSave's sound flag.
 */
using UnityEngine;

public class MusicControl : Singleton<MusicControl> {
	AudioSource _MusicSource;
	AudioClip[] _AudioClip = new AudioClip[1];
	MusicEnum _AudioEnum = MusicEnum.Length;

	void Awake(){
		InitInstance ();
		DontDestroyOnLoad (gameObject);
		if(_MusicSource == null){
			_MusicSource = gameObject.AddComponent<AudioSource>();
		}
		_MusicSource.playOnAwake = false;
		_MusicSource.loop = true;
		
		_AudioClip[0] = getAudioClip("Audio/Music/Menu");		
	}

	public void updateMusic(MusicEnum audioEnum){
		if (GameSave.instance.sound) {
			PlayMusic (audioEnum);
		} else {
			StopMusic();
		}
	}

	public void PlayMusic(MusicEnum audioenum){
		if (!GameSave.instance.sound) {
			_AudioEnum = MusicEnum.Length;
			return;
		}

		// If the same track is already selected, it keeps playing instead of restarting.
		if (audioenum == _AudioEnum) {
			return;
		}
		if (audioenum == MusicEnum.Length) {
			return;
		}

		_AudioEnum = audioenum;
		
		_MusicSource.Stop ();
		_MusicSource.clip = _AudioClip [(int)audioenum];
		_MusicSource.volume = 0.5f;
		_MusicSource.Play ();
	}

	public void PauseMusic(){
		if (_MusicSource.isPlaying){
			_MusicSource.Pause();
		}
	}

	public void ResumeMusic(){
		if (!GameSave.instance.sound || _AudioEnum == MusicEnum.Length) {
			_AudioEnum = MusicEnum.Length;
			return;
		}
		_MusicSource.clip = _AudioClip [(int)_AudioEnum];
		_MusicSource.volume = 0.5f;
		_MusicSource.Play ();	
	}

	public void StopMusic(){
		if(_MusicSource.isPlaying){
			_MusicSource.Stop();
		}
		_AudioEnum = MusicEnum.Length;
	}
	private AudioClip getAudioClip(string path){
		AudioClip clip = null;
		clip = Resources.Load(path) as AudioClip;
		if(clip == null){
			Debug.LogError("···································位置："+path+"·····");
		}
		return clip;
	}

}
