/*
 * Greys its sprite when pressed; on release plays Click and passes its lang string to the parent's
 * SysSettingPanel.chooseLanguage.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour {

	UISprite mySprite;
	public string lang;

	// Use this for initialization
	void Start () {
		mySprite = GetComponent<UISprite>();
	}
	
	void OnPress (bool pressed) {
		if (pressed) {
			mySprite.color = Color.grey;
		} else {
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
			transform.parent.GetComponent<SysSettingPanel>().chooseLanguage(lang);
		}
	}
}
