/*
 * Greys the attached sprite when pressed and plays the Click sound on release, with no other
 * action.
 */
using UnityEngine;

public class CloudButton : MonoBehaviour {

	UISprite mySprite;
	public bool on;

	// Use this for initialization
	void Start () {
		mySprite = GetComponent<UISprite> ();
	}
	
	void OnPress (bool pressed) {
		if (pressed) {
			mySprite.color = Color.grey;
		} else {
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		}
	}
}
