using System.Collections;
using UnityEngine;

/// <summary>
/// Shown after a boss fight in which the boss killed pets. The list PxTapGameControl keeps holds
/// the boss's name first, then the number of each pet it killed; a dead pet comes back when its
/// timer ends or is revived for gems in the pet tab.
/// </summary>
public class PetDeath : MonoBehaviour
{
	public UILabel m_BossName;
	public UILabel m_PetNames;
	public UISprite[] m_PetHead;
	public GameObject m_CloseBtn;

	void Start()
	{
		UIEventListener.Get(m_CloseBtn).onClick = OnClose;
	}

	public void OpenUI(int i_count, ArrayList i_list)
	{
		m_BossName.text = TextLocalization.Language.text(i_list[0].ToString().Replace("(Clone)", string.Empty));
		string _names = string.Empty;
		for (int i = 0; i < m_PetHead.Length; i++)
		{
			m_PetHead[i].gameObject.SetActive(false);
		}
		for (int i = 1; i < i_count; i++)
		{
			int _pet = (int)i_list[i];
			_names += (i > 1 ? ", " : string.Empty) + TextLocalization.Language.text(PetForm.GetName(_pet));
			if (i - 1 < m_PetHead.Length)
			{
				m_PetHead[i - 1].spriteName = PetForm.GetName(_pet);
				m_PetHead[i - 1].gameObject.SetActive(true);
			}
		}
		m_PetNames.text = _names;
		gameObject.SetActive(true);
	}

	void OnClose(GameObject i_go)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		gameObject.SetActive(false);
	}
}
