// Stand-in for DarkTonic MasterAudio (the audio plug-in): keeps playlist and mute state, plays nothing.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
		/// <summary>The playlists playing now and their volumes (a fade reaches its volume at once).</summary>
		public static readonly Dictionary<string, float> PlayingPlaylists = new Dictionary<string, float>();

		public static bool PlaylistsMuted { get; set; }
		public static bool MixerMuted { get; set; }

		public static void RestartPlaylist(string playlistName)
		{
			float volume;
			PlayingPlaylists[playlistName] = PlayingPlaylists.TryGetValue(playlistName, out volume) ? volume : 1f;
		}

		public static void StopPlaylist(string playlistName)
		{
			PlayingPlaylists.Remove(playlistName);
		}

		public static void FadePlaylistToVolume(string playlistName, float targetVolume, float fadeTime)
		{
			if (PlayingPlaylists.ContainsKey(playlistName))
			{
				PlayingPlaylists[playlistName] = targetVolume;
			}
		}

		public static void PlaySoundAndForget(string soundGroupName)
		{
		}
	}
}
