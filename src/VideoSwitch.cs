/*
 * Toggles PxTapGameControl.instance.m_VIPvodeo from a button and keeps its label in sync. The
 * label reads videoff while the flag is true and videon while it is false. Start sets the label
 * and attaches the press handler. UpdateLocalized and SetLang rewrite the label when the language
 * changes.
 */
using UnityEngine;

public class VideoSwitch : MonoBehaviour {
    public UILabel m_txt;

	// Use this for initialization
	void Start () {
        if (PxTapGameControl.instance.m_VIPvodeo)
        {
            m_txt.text = TextLocalization.Language.text("videoff");
        }
        else
        {
            m_txt.text = TextLocalization.Language.text("videon");
        }

        UIEventListener.Get(this.gameObject).onPress = OnSwitchPress;
	}

    /// <summary>
    /// This runs on both press and release. On press the sprite turns gray and the handler returns;
    /// on release it turns white again and the toggle logic runs.
    /// </summary>
    void OnSwitchPress(GameObject go, bool state)
    {
        go.GetComponent<UISprite>().color = Color.gray;
        if (state)
        {
            return;
        }
        go.GetComponent<UISprite>().color = Color.white;
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");

        // The flag can only be flipped once the first VIP trophy is achieved or collected.
        // Otherwise a notice is shown, and the label is simply rewritten with the unchanged state.
        if(NewAtvice.VIPTrophy[0].achieved || NewAtvice.VIPTrophy[0].collected)
        {
            if (PxTapGameControl.instance.m_VIPvodeo)
            {
                PxTapGameControl.instance.m_VIPvodeo = false;
            }
            else
            {
                PxTapGameControl.instance.m_VIPvodeo = true;
            }
        }
        else
        {
            TextEffect.Notice(TextLocalization.Language.text("VIPsw"));
        }
        
        if (PxTapGameControl.instance.m_VIPvodeo)
        {
            m_txt.text = TextLocalization.Language.text("videoff");
        }
        else
        {
            m_txt.text = TextLocalization.Language.text("videon");
        }
    }

    void UpdateLocalized() { SetLang(); }

    public void SetLang()
    {
        if (PxTapGameControl.instance.m_VIPvodeo)
        {
            m_txt.text = TextLocalization.Language.text("videoff");
        }
        else
        {
            m_txt.text = TextLocalization.Language.text("videon");
        }
    }
}
