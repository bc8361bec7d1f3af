/*
 * Plays sound effects and music from a pool of ten AudioSources kept on child objects of one
 * persistent singleton. Clips load by name from Resources under "SFX/" and are cached. Each Play
 * method takes a free source from GetSource and resets clip, pitch, loop and volume, because
 * pooled sources keep the settings of their last use. A source's tag marks it as music or effect,
 * which StopMusic and StopAllFx use to choose what to stop, and fades run as coroutines on this
 * component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class SoundManager : MonoBehaviour
{
	
	#region singleton
	
	static private SoundManager _instance = null;
	
	static public SoundManager Instance
	{
		get
		{
			// The first access creates the host object; AddComponent runs Awake at once, which
			// assigns _instance and builds the cache and pool before the getter returns.
			if (_instance == null)
			{
				GameObject go = new GameObject();
				_instance = go.AddComponent<SoundManager>();
				go.name = "SoundManager (Singleton)";
			}
			return _instance;
		}
	}
	
	#endregion
	
	private Dictionary<string, AudioClip> clips;
	
	private AudioSource[] sources;
	
	private readonly int MAX_AUDIO_SOURCES = 10;
	private readonly string MUSIC_TAG = "Music";
	private readonly string FX_TAG = "SoundFx";
	
	private int roundRobinCounter;
	
	void Awake()
	{
		if (_instance == null)
			_instance = this;
		else if (Instance != this)
			Destroy(this.gameObject);
		
		// The host survives scene loads, so the cached clips and the pool are shared by every
		// scene.
		DontDestroyOnLoad(this.gameObject);
		
		clips = new Dictionary<string, AudioClip>();
		sources = new AudioSource[MAX_AUDIO_SOURCES];
	}
	
	public AudioClip PreLoad(string clipName)
	{
		return LoadClip(clipName);
	}
	
	private AudioClip LoadClip(string clipName)
	{
		// Empty names return null without a lookup; a missing clip is logged and not cached, so
		// each later request tries the load again.
		if (clipName == string.Empty)
		{
			return null;
		}
		if (clips.ContainsKey(clipName))
		{
			return clips[clipName];
		}
		AudioClip clip = Resources.Load<AudioClip>("SFX/" + clipName);
		if(clip == null)
		{
			Debug.LogError(clipName + " clip not found!");
			return null;
		}
		clips.Add(clipName, clip);
		return clip;
	}

	
	public void PlayFxRandomPitched(string clipName)
	{
		PlayFxRandomPitched(clipName, 1);
	}

	public void PlayFxRandomPitched(string clipName, float volume)
	{
		PlayFxPitched(clipName, volume, UnityEngine.Random.Range(0.9f, 1.1f));
	}
	

	public void PlayFxPitched(string clipName, float volume, float pitch)
	{
		AudioSource source = GetSource();
		if (source == null)
			return;

		source.name = clipName;
		source.volume = volume;
		source.clip = LoadClip(clipName);
		source.loop = false;
		source.pitch = pitch;
		source.Play();
		source.tag = FX_TAG;
	}
	
	public AudioSource PlayFx(string clipName)
	{
		return PlayFx(clipName, 1);
	}
	
	public AudioSource PlayFx(string clipName, float volume)
	{
		AudioSource source = GetSource();
		if (source == null)
			return null;

		source.name = clipName;
		source.clip = LoadClip(clipName);
		source.pitch = 1;
		source.loop = false;
		source.volume = volume;
		source.Play();
		source.tag = FX_TAG;
		
		return source;
	}


	public AudioSource PlayMusic(string clipName, float volume, bool loop)
	{
		AudioSource source = GetSource();
		if (source == null)
			return null;
		source.name = clipName;
		source.clip = LoadClip(clipName);
		source.pitch = 1f;
		source.loop = loop;
		source.volume = volume;
		source.tag = MUSIC_TAG;
		source.Play();
		
		return source;
	}

	public AudioSource PlayLoop(string clipName)
	{
		return PlayLoop(clipName, 1);
	}

	public AudioSource PlayLoop(string clipName, float volume)
	{
		AudioSource source = GetSource();
		if (source == null)
			return null;
		source.name = clipName;
		source.clip = LoadClip(clipName);
		source.loop = true;
		source.pitch = 1f;
		source.volume = volume;
		source.dopplerLevel = 0f;
		source.Play();
		source.tag = FX_TAG;
		
		return source;
	}

	public void Stop(AudioSource source)
	{
		if (source != null)
		{
			source.loop = false;
			source.Stop();
		}
	}

	public AudioSource PlayLoopWithFadeIn(string clipName, float finalVolume, float time)
	{
		Debug.Log("play loop with fade in. Final volume: " + finalVolume);
		AudioSource source = PlayLoop(clipName, 0);
		if (source != null)
			StartCoroutine(FadeIn(source, finalVolume, time));
		return source;
	}

	public void StopWithFadeOut(AudioSource source, float time)
	{
		Debug.Log("stop with fade out");
		StartCoroutine(FadeOutAndStop(source, time));
	}

	#region private functions
	
	public AudioSource GetSource()
	{
		// The counter advances before reading, so the first call uses slot 1. An empty slot gets a
		// new child host on first use.
		roundRobinCounter = (roundRobinCounter + 1) % MAX_AUDIO_SOURCES;
		AudioSource source = sources[roundRobinCounter];
		if (source == null)
		{
			GameObject host = new GameObject("AudioSource " + roundRobinCounter);
			host.transform.parent = this.transform;
			source = host.AddComponent<AudioSource>();
			sources[roundRobinCounter] = source;
		}
		else
		{
			// attemt only MAX_AUDIO_SOURCES times
			int attempt = 0;
			// Busy sources are skipped in round-robin order; once more than MAX_AUDIO_SOURCES have
			// been tried the request fails with null, and the Play methods then return without
			// sound.
			while(source.isPlaying)
			{
				Debug.Log("Audio source in use, try next");
				roundRobinCounter = (roundRobinCounter + 1) % MAX_AUDIO_SOURCES;
				source = sources[roundRobinCounter];
				attempt++;
				if (attempt > MAX_AUDIO_SOURCES)
				{
					Debug.LogWarning("Max audio sources reached");
					return null;
				}
			}
		}

		return source;
	}

	private IEnumerator FadeOutAndStop(AudioSource source, float duration)
	{
		float volume = source.volume;
		while (volume > 0)
		{

			// Volume falls by deltaTime/duration per frame from its current level, so a source at
			// 0.5 with duration 1 goes quiet in about half a second.
			volume -= Time.deltaTime/duration;
			source.volume = volume;
			yield return 0;
		}
		Stop(source);
	}

	private IEnumerator FadeIn(AudioSource source, float finalVolume, float duration)
	{
		float volume = source.volume;
		while (volume < finalVolume)
		{
			volume += Time.deltaTime/duration;
			source.volume = volume;
			yield return 0;
		}
		// The last step can overshoot, so the volume is set to the target exactly; reaching 0.6
		// over a time of 2 takes about 1.2 seconds.
		source.volume = finalVolume;
	
	}

	public void StopAll()
	{
		StopAllFx();
		// StopMusic runs after StopAllFx so its fade-outs are not cancelled by StopAllFx's
		// StopAllCoroutines.
		StopMusic();
	}

	public void StopAllFx()
	{
		// This cancels every fade on the component, music fade-outs included, before new fade-outs
		// start for looping effects.
		StopAllCoroutines();
		foreach (AudioSource source in sources)
		{
			if (source != null && source.isPlaying && (source.tag != MUSIC_TAG))
			{
				// Looping effects fade out over one second; one-shots stop at once.
				if (source.loop)
				{
					StopWithFadeOut (source, 1f);
				}
				else
				{
					source.Stop();
				}
			}
		}
	}

	public void StopMusic()
	{
		foreach (AudioSource source in sources)
		{
			if (source != null && source.isPlaying && source.tag == MUSIC_TAG)
			{
				//set as Fx to avoid this source to be chosen. 
				source.tag = FX_TAG;
				StopWithFadeOut (source, 1f);
			}
		}
	}

	public AudioSource Play(AudioClip clip, float volume)
	{
		AudioSource source = GetSource();
		if (source == null)
			return null;
		source.name = clip.name;
		source.clip = clip;
		source.loop = false;
		source.pitch = 1;
		source.volume = volume;
		source.Play();
		source.tag = FX_TAG;

		
		return source;
	}

	public AudioSource PlayLoop(AudioClip clip, float volume)
	{
		AudioSource source = GetSource();
		if (source == null)
			return null;
		source.name = clip.name;
		source.clip = clip;
		source.loop = true;
		source.pitch = 1f;
		source.volume = volume;
		source.Play();
		source.tag = FX_TAG;
		
		return source;
	}

	#endregion
}
