// Small working replacement for the SystemSettings library's sound helper: hands the effect and
// music volumes to Master Audio.
using DarkTonic.MasterAudio;

namespace SystemSettings
{
	public static class SoundSettings
	{
		// Keeps the volumes in SettingData and applies them.
		public static void SetVolume(float sfx, float music)
		{
			SettingData.instance.sfxVolume = sfx;
			SettingData.instance.musicVolume = music;
			updateVolume(sfx, music);
		}

		// Applies the kept volumes.
		public static void updateVolume()
		{
			updateVolume(SettingData.instance.sfxVolume, SettingData.instance.musicVolume);
		}

		// Applies these volumes without keeping them (a preview).
		public static void updateVolume(float sfx, float music)
		{
			MasterAudio.MasterVolumeLevel = sfx;
			MasterAudio.PlaylistMasterVolume = music;
		}
	}
}
