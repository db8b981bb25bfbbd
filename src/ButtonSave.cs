/*
 * Saves progress when the attached button is released. Pressing turns its sprite gray, and release
 * turns it back to white and shows a loading indicator. The callback passed to
 * GameServer.Internetconnection then reports battle state, saves, hides loading and gives sound
 * and text feedback.
 */
using UnityEngine;
using ZallaDexLogin;
using DarkTonic.MasterAudio;

public class ButtonSave : MonoBehaviour {
	void Start () {
        UIEventListener.Get(gameObject).onPress = OnSave;
	}

    void OnSave(GameObject go, bool state)
    {
        go.GetComponent<UISprite>().color = Color.gray;
        if (state)
            return;
        go.GetComponent<UISprite>().color = Color.white;

        Loading.WaitShow();
        GameServer.Internetconnection(IsGoSave);
    }

    void IsGoSave()
    {
        PxTapGameControl.instance.BeforeReportBattle();
        PXSave.save(true);
        Loading.Hide();
        MasterAudio.PlaySoundAndForget("Tapsave");
        TextEffect.Notice(TextLocalization.Language.text("save"));
    }
}
