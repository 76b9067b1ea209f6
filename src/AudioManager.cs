/*
 * Keeps the music and sound switches in PlayerPrefs, on unless stored otherwise, and mirrors them
 * into MasterAudio's playlist and mixer mute flags on wake and on every change, saving each change
 * at once.
 */
using DarkTonic.MasterAudio;
using Lorrorio.Core;
using UnityEngine;

/// <summary>
/// Music and sound on or off, remembered in PlayerPrefs and applied to MasterAudio.
/// </summary>
public class AudioManager : IndestructibleSingletonBehaviour<AudioManager>
{
	private const string kMusicKey = "MusicOn";
	private const string kSoundKey = "SoundOn";

	protected override void OnSingletonAwake()
	{
		MasterAudio.PlaylistsMuted = !IsMusicOn();
		MasterAudio.MixerMuted = !IsSoundOn();
	}

	public bool IsMusicOn()
	{
		// Only a stored 1 counts as on; a missing key reads as 1.
		return PlayerPrefs.GetInt(kMusicKey, 1) == 1;
	}

	public bool IsSoundOn()
	{
		return PlayerPrefs.GetInt(kSoundKey, 1) == 1;
	}

	public void SetMusicState(bool on)
	{
		PlayerPrefs.SetInt(kMusicKey, on ? 1 : 0);
		PlayerPrefs.Save();
		MasterAudio.PlaylistsMuted = !on;
	}

	public void SetSoundState(bool on)
	{
		PlayerPrefs.SetInt(kSoundKey, on ? 1 : 0);
		PlayerPrefs.Save();
		MasterAudio.MixerMuted = !on;
	}
}
