/*
 * Tints the sprite gray while pressed. On release it restores white, plays the Click sound and
 * opens AndroidURL.
 */
using UnityEngine;

public class URLOpenButton : MonoBehaviour {
    public string AndroidURL;
    public string IosURL;

    private UISprite mySprite;

    void Start()
    {
        mySprite = GetComponent<UISprite>();
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            mySprite.color = Color.gray;
        }
        else
        {
            mySprite.color = Color.white;

            //按鈕音效
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");

            Application.OpenURL(AndroidURL);
        }
    }
}
