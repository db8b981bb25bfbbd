// Stand-in for the Master Audio plug-in (DarkTonic.MasterAudio). No sound is played: it keeps the
// volumes, the playlist asked for and the sounds started and not yet stopped.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
		public static float MasterVolumeLevel = 1f;     // sound effects volume, 0..1
		public static float PlaylistMasterVolume = 1f;  // music volume, 0..1
		public static string PlaylistName;              // the playlist playing, null before one is chosen
		public static readonly List<string> SoundsPlaying = new List<string>();   // newest last, at most 100

		public static bool PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
		{
			if (string.IsNullOrEmpty(sType)) return false;
			SoundsPlaying.Add(sType);
			if (SoundsPlaying.Count > 100) SoundsPlaying.RemoveAt(0);
			return true;
		}

		public static void StopAllOfSound(string sType) { SoundsPlaying.RemoveAll(s => s == sType); }

		public static void ChangePlaylistByName(string playlistName, bool start = true) { PlaylistName = playlistName; }
	}
}
