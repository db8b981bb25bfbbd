/*
 * Tints a button sprite and its two labels for an on or off state. True gives a white sprite with
 * opaque black text; false dims all three to gray 0.59 and fades the labels to 0.7 alpha.
 */
using UnityEngine;

public class BuyLevelBtn : MonoBehaviour {

    public UISprite m_Btn;
    public UILabel m_LevelTop;
    public UILabel m_LevelBot;

    public void SetButtonColor(bool i_State)
    {
        if (i_State)
        {
            m_Btn.color = new Color(1f, 1f, 1f);
            m_LevelTop.color = new Color(0, 0, 0, 1);
            m_LevelBot.color = new Color(0, 0, 0, 1);
        }
        else
        {
            m_Btn.color = new Color(0.59f, 0.59f, 0.59f);
            m_LevelTop.color = new Color(0.59f, 0.59f, 0.59f,0.7f);
            m_LevelBot.color = new Color(0.59f, 0.59f, 0.59f, 0.7f);
        }
    }

}
