/*
 * Greys its sprite when pressed; on release plays Click and passes its on index to the parent
 * SysSettingPanel.setNametag, which highlights the matching button.
 */
using UnityEngine;

public class NametagOptionButt : MonoBehaviour {

	UISprite mySprite;
	public int on;

	// Use this for initialization
	void Start () {
		mySprite = GetComponent<UISprite> ();
	}
	
	void OnPress (bool pressed) {
		if (pressed) {
			mySprite.color = Color.grey;
		} else {
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
			transform.parent.GetComponent<SysSettingPanel>().setNametag(on);
		}
	}
}
