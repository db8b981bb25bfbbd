using UnityEngine;

/// <summary>
/// A pet's details, opened from its row in the pet tab (PetItem's info button): name, level, DPS,
/// skills learned and weapon strengthening, as PetForm holds them.
/// </summary>
public class PetInfo : MonoBehaviour
{
	public UILabel m_PetName;
	public UISprite m_Head;
	public UILabel m_LvText;
	public UILabel m_DpsText;
	public UILabel m_SkillText;
	public UILabel m_WeaponText;
	public GameObject m_CloseBtn;

	void Start()
	{
		UIEventListener.Get(m_CloseBtn).onClick = OnClose;
	}

	public void OpenUI(int i_number)
	{
		m_PetName.text = TextLocalization.Language.text(PetForm.GetName(i_number));
		m_Head.spriteName = PetForm.GetName(i_number);
		m_LvText.text = "Lv." + PetForm.GetLv(i_number) + (PetForm.GetEvolution(i_number) > 0 ? " ★" : string.Empty);
		m_DpsText.text = "DPS " + ACValue.instance.SetString(PetForm.instance.m_Dps[i_number]);
		m_SkillText.text = TextLocalization.Language.text("lskill_2") + PetForm.GetSkillCount(i_number);
		m_WeaponText.text = "+" + PetForm.GetStrengthenCount(i_number);
		gameObject.SetActive(true);
	}

	void OnClose(GameObject i_go)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		gameObject.SetActive(false);
	}
}
