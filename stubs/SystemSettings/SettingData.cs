// Small working replacement for the SystemSettings library's settings: one shared SettingData
// holding the language, volumes, touch sensitivity, screen shake and name tag choice; changing
// the language raises onLanguageUpdate.
using System;

namespace SystemSettings
{
	public class SettingData
	{
		public static readonly SettingData instance = new SettingData();

		public float sfxVolume = 1f;
		public float musicVolume = 1f;
		public float sensitivity = 1f;
		public int shake = 2;		// 0 off, 1 light, 2 strong
		public int nametag;
		public event Action onLanguageUpdate;

		string m_Language;
		public string language {
			get { return m_Language; }
			set {
				if (m_Language == value) return;
				m_Language = value;
				if (onLanguageUpdate != null) onLanguageUpdate();
			}
		}
	}
}
