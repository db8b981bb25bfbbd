using UnityEngine;

/// <summary>
/// A button that opens a panel (m_Panel) when clicked; Open also serves code that opens a panel
/// by itself, such as the mail panel from a friend's row.
/// </summary>
public class OpenPanelButton : MonoBehaviour
{
	public GameObject m_Panel;

	void OnClick()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		Open(m_Panel);
	}

	public static void Open(GameObject i_Panel)
	{
		i_Panel.SetActive(true);
	}
}
