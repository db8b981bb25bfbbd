/*
 * On release of a press, hides the parent object and plays the "Click" sound.
 */
using UnityEngine;

public class CloseParentBG : MonoBehaviour {
    void OnPress(bool pressed) {
        // A press-down does nothing; only the release acts.
        if (pressed) {
            return;
        }

        transform.parent.gameObject.SetActive(false);
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
    }
}
