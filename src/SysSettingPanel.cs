/*
 * Settings panel: enable loads saved volumes, language and nametag into the controls; the language
 * and nametag buttons store a pending choice and highlight it; applyMusic previews volumes;
 * applySettings saves everything, reloads text locally and from the server; disabling calls the
 * no-argument updateVolume.
 */
using UnityEngine;

public class SysSettingPanel : MonoBehaviour{
	public UISlider soundBar;
	public UISlider musicBar;
	string language;
	int nametag;
	public UISprite[] langButtons = new UISprite[3];
	public UISprite[] nametagButtons = new UISprite[2];

	void OnEnable(){
		soundBar.value = SystemSettings.SettingData.instance.sfxVolume;
		musicBar.value = SystemSettings.SettingData.instance.musicVolume;
		chooseLanguage(SystemSettings.SettingData.instance.language);
		setNametag(SystemSettings.SettingData.instance.nametag);
	}

	public void chooseLanguage (string lang) {
		language = lang;
		int ind = 0;
		// "zh-tw" maps to button 0, "jp" to 1, "en" to 2, and any other string falls back to 0;
		// the chosen button turns white and the rest grey.
		if(lang=="zh-tw")
			ind = 0;
		if(lang=="jp")
			ind = 1;
		if(lang=="en")
			ind = 2;
		for(int i=0;i<langButtons.Length;i++) {
			langButtons[i].color = ind==i?Color.white:Color.grey;
		}
	}
	public void setNametag(int on) {
		nametag = on;
		for(int i=0;i<nametagButtons.Length;i++) {
			// The on value is the button index, so a value outside 0 to 1 leaves both buttons
			// grey.
			nametagButtons[i].color = on==i?Color.white:Color.grey;
		}
	}
	
	public void applyMusic(){
		SystemSettings.SoundSettings.updateVolume(soundBar.value,musicBar.value);
	}
	
	public void applySettings(){
		SystemSettings.SettingData.instance.sfxVolume = soundBar.value;
		SystemSettings.SettingData.instance.musicVolume = musicBar.value;
		SystemSettings.SettingData.instance.language = language;
		SystemSettings.SoundSettings.updateVolume();
		// Loads the local text resource named after the language, e.g. "Text/en", before telling
		// the server and requesting its extra text asynchronously.
		TextLocalization.Language.setLanguage((Resources.Load("Text/"+language) as TextAsset).text);
		ZallaDexLogin.GameServer.SetLang(language);
		ZallaDexLogin.GameServer.getLanguage(OnLanguageLoaded);
		SystemSettings.SettingData.instance.nametag = nametag;
	}

	void OnLanguageLoaded (string error,string message) {
		if(error==null)
		TextLocalization.Language.appendLanguage(message);
		// Runs even when the request failed, so every object under the root refreshes with at
		// least the local text, and each owned artifact item refreshes its own language.
		transform.root.BroadcastMessage("UpdateLocalized",SendMessageOptions.DontRequireReceiver);
		for (int i=0;i<ArtifactForm.instance.m_AFHaveCount;i++)
			PxTapGameControl.instance.m_Clontrol.m_ArtifactField.m_AFItem[i].SetLang();
	}
	void OnDisable(){
		SystemSettings.SoundSettings.updateVolume();
	}
}
