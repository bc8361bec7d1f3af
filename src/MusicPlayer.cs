/*
 * Plays an optional intro clip once and then the looping clip through SoundManager. PlayMusic
 * starts the intro and sets cueMusicLoop, and Update starts the loop once the intro has stopped or
 * never got a source.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	public	string clipIntro;
	public	string clipLoop;
	public	float volume;

	public	bool autoPlay;
	private	bool cueMusicLoop = false;

	private AudioSource musicIntro, musicLoop;

	void Start()
	{
		if (Persistence.Instance.Music && autoPlay)
		{
			SoundManager.Instance.StopMusic();
			PlayMusic(clipIntro, clipLoop);
		}
	}

	void Update()
	{
		if (cueMusicLoop && (musicIntro == null || !musicIntro.isPlaying))
		{
			Debug.Log("Jump to music loop");
			cueMusicLoop = false;
			musicLoop = SoundManager.Instance.PlayMusic(clipLoop, volume, true);
		}
	}

	public void Play()
	{
		if (Persistence.Instance.Music)
		{
			PlayMusic(clipIntro, clipLoop);
		}
	}

	public void PlayMusic(string intro, string loop)
	{
		StopMusic();
		
		if (intro != null)
		{
			Debug.Log("Play intro");
			// Both clips are cached up front so the switch to the loop does not wait on a load.
			SoundManager.Instance.PreLoad(intro);
			SoundManager.Instance.PreLoad(loop);
			musicIntro = SoundManager.Instance.PlayMusic(intro, volume, false);
			cueMusicLoop = true;
		}
		else
		{
			musicLoop = SoundManager.Instance.PlayMusic(loop, volume, true);
			cueMusicLoop = false;
		}
	}
	
	public void StopMusic()
	{
		SoundManager.Instance.StopMusic();
		cueMusicLoop = false;
	}
}
