/*
 * Plays sound effects and music. Effects reuse pooled AudioSources on this object and remember
 * each source's category, so game sounds can be muted by category. Music plays on its own source:
 * an optional intro plays first, and Update starts the looping clip once the intro stops. A clip
 * loops when its name contains "Loop", and only looping effect sources are paused, resumed, or
 * kept out of reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	public enum SoundType { GameSounds, GUISounds, VO }

	private static SoundManager myInstance;
	public float soundVolume = 1;
	public float musicVolume = 1;
	private Dictionary<AudioSource, SoundType> sources = new Dictionary<AudioSource, SoundType>();
	private AudioSource musicSource;
	private AudioClip musicLoop;
	private bool waitingForLoop;
	private bool gameSoundsMuted;

	public static SoundManager GetInstance
	{
		get { return myInstance; }
	}

	void Awake()
	{
		myInstance = this;
		musicSource = gameObject.AddComponent<AudioSource>();
	}

	void Update()
	{
		// Polling here is what moves from intro to loop, and it fires as soon as the music source
		// stops for any reason.
		if (waitingForLoop && !musicSource.isPlaying)
		{
			SkipToMusicLoop();
		}
	}

	public float PlaySoundFromResources(string path, SoundType type, float volume = 1, float pitch = 1, float delay = 0)
	{
		AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
		if (!clip)
		{
			Debug.Log("Sound not found: " + path);
			// A missing clip returns length 0, so callers timing on the result do not wait.
			return 0;
		}
		AudioSource source = null;
		foreach (AudioSource s in sources.Keys)
		{
			// Looping sources are only ever stopped by CleanAllSources, so a paused loop is kept.
			if (!s.isPlaying && !s.loop)
			{
				source = s;
				break;
			}
		}
		if (!source)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		// A reused source takes the category of the new sound.
		sources[source] = type;
		source.clip = clip;
		source.volume = volume * soundVolume;
		source.pitch = pitch;
		// New game sounds start muted while game sounds are muted, so they match the sources
		// already playing.
		source.mute = type == SoundType.GameSounds && gameSoundsMuted;
		source.loop = clip.name.Contains("Loop");
		if (delay > 0)
		{
			source.PlayDelayed(delay);
		}
		else
		{
			source.Play();
		}
		// This returns the clip's length and does not include the delay.
		return clip.length;
	}

	public void PlayMusic(AudioClip intro, AudioClip loop)
	{
		musicLoop = loop;
		// The flag is set before the intro starts, so Update or SkipToMusicLoop can later start
		// the loop.
		waitingForLoop = true;
		if (intro)
		{
			StartMusic(intro, false);
		}
		else
		{
			SkipToMusicLoop();
		}
	}

	public void SkipToMusicLoop()
	{
		// The guard keeps the loop from restarting once it is already playing or after StopMusic.
		if (!waitingForLoop)
		{
			return;
		}
		waitingForLoop = false;
		if (musicLoop)
		{
			StartMusic(musicLoop, true);
		}
	}

	private void StartMusic(AudioClip clip, bool loop)
	{
		musicSource.clip = clip;
		musicSource.loop = loop;
		musicSource.volume = musicVolume;
		musicSource.Play();
	}

	public void StopMusic()
	{
		// Clearing the flag stops Update from starting the loop after the music halts.
		waitingForLoop = false;
		musicSource.Stop();
	}

	public void CleanAllSources()
	{
		// Only pooled effect sources are destroyed. The music source is not in the pool and
		// survives.
		foreach (AudioSource s in sources.Keys)
		{
			s.Stop();
			Destroy(s);
		}
		sources.Clear();
	}

	public void MuteGameSound()
	{
		SetGameSoundMute(true);
	}

	public void UnmuteGameSound()
	{
		SetGameSoundMute(false);
	}

	private void SetGameSoundMute(bool mute)
	{
		gameSoundsMuted = mute;
		foreach (KeyValuePair<AudioSource, SoundType> pair in sources)
		{
			if (pair.Value == SoundType.GameSounds)
			{
				pair.Key.mute = mute;
			}
		}
	}

	public float GetSoundVol()
	{
		return soundVolume;
	}

	public float GetMusicVol()
	{
		return musicVolume;
	}

	public void PauseLoopingSounds()
	{
		foreach (AudioSource s in sources.Keys)
		{
			if (s.loop)
			{
				s.Pause();
			}
		}
	}

	public void ResumeLoopingSounds()
	{
		foreach (AudioSource s in sources.Keys)
		{
			if (s.loop)
			{
				s.UnPause();
			}
		}
	}
}
