using UnityEngine;

/// <summary>
/// One tab of a group of tabs (m_Group, this one included or not): pressing it shows its panel and
/// hides the others' panels, and marks it as the chosen tab (its sprite lit, the others dimmed).
/// </summary>
public class ButtonRadioSwitchPanel : MonoBehaviour
{
	public GameObject m_Panel;
	public ButtonRadioSwitchPanel[] m_Group;

	public void OnPress(bool pressed)
	{
		if (!pressed)
		{
			return;
		}
		for (int i = 0; m_Group != null && i < m_Group.Length; i++)
		{
			if (m_Group[i] != this)
			{
				m_Group[i].SetOn(false);
			}
		}
		SetOn(true);
	}

	void SetOn(bool i_On)
	{
		m_Panel.SetActive(i_On);
		NguiUtil.SetColor(GetComponent<UISprite>(), i_On ? Color.white : Color.gray);
	}
}
