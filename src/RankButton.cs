/*
 * On a press, not a release, shows all m_Button objects and hides m_RankInfo when isType is
 * General, and does the reverse otherwise.
 */
using UnityEngine;

public class RankButton : MonoBehaviour 
{
    public enum ButtonType
    {
        General,
        Rank,
    }

	public GameObject[] m_Button;

	public UILabel m_RankInfo;

    public ButtonType isType;

    public void OnPress(bool pressed)
    {
        if (!pressed)
            return;

		for(int i=0; i< m_Button.Length;i++)
		{
			m_Button[i].SetActive(isType ==ButtonType.General);
		}

        m_RankInfo.SetActive(isType != ButtonType.General);
    }
}
