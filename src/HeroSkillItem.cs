using System;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// One hero skill's row in CharacterSkillField (m_SkillNumber 0 to 5, the same order as the skill
/// bar's HeroSkill buttons). Its button learns the skill, or raises its level, with coins once the
/// hero is high enough: skill n first needs hero level m_NeedLv[n], and each further skill level
/// ten hero levels more. HeroSkillForm keeps the skill's level and state.
/// </summary>
public class HeroSkillItem : MonoBehaviour
{
	public static int[] m_NeedLv = { 5, 10, 25, 50, 100, 200 };

	public int m_SkillNumber;

	public UISprite m_Icon;
	public UILabel m_NameText;
	public UILabel m_LvText;
	public UILabel m_SpendCoinText;
	public GameObject m_Btn;
	public UILabel m_BtnTitle;
	public UILabel m_BtnText;

	void Start()
	{
		UIEventListener.Get(m_Btn).onClick = OnClickBtn;
	}

	/// <summary>
	/// Hero level needed for the skill's next level, from skill level i_skillLv.
	/// </summary>
	public static int GetNeedLv(int i_skill, int i_skillLv)
	{
		return m_NeedLv[i_skill] + i_skillLv * 10;
	}

	/// <summary>
	/// Coins for the skill's next level: five times the hero's level-up price at the needed hero
	/// level (as a pet's skill costs five times its price at the skill's level), less the upgrade
	/// discount. Skill 0 is learned for 35 coins.
	/// </summary>
	public static double GetPrice(int i_skill, int i_skillLv)
	{
		return Math.Ceiling(HeroItem.GetPrice(GetNeedLv(i_skill, i_skillLv)) * 5 * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
	}

	public void SetItem(int i_heronumber, int i_heroLv, int i_skillLv, double i_coin)
	{
		int _need = GetNeedLv(m_SkillNumber, i_skillLv);
		double _spend = GetPrice(m_SkillNumber, i_skillLv);
		m_Icon.spriteName = HeroSkillForm.GetSkillIconName(i_heronumber, m_SkillNumber);
		m_NameText.text = TextLocalization.Language.text(HeroSkillForm.GetSkillName(i_heronumber, m_SkillNumber));
		m_LvText.text = "Lv." + i_skillLv;
		m_SpendCoinText.text = ACValue.instance.SetString(_spend);
		m_BtnTitle.text = i_skillLv == 0 ? TextLocalization.Language.text("cohtap101") : TextLocalization.Language.text("cohtap103_1").Replace("X", "1");
		m_BtnText.text = i_heroLv < _need ? TextLocalization.Language.text("needHeroLv") + " " + _need : string.Empty;
		NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), i_heroLv >= _need && i_coin >= _spend ? new Color(1f, 1f, 1f) : new Color(0.6f, 0.6f, 0.6f));
	}

	void OnClickBtn(GameObject i_go)
	{
		int _skillLv = HeroSkillForm.GetSkillLv(m_SkillNumber);
		int _need = GetNeedLv(m_SkillNumber, _skillLv);
		double _spend = GetPrice(m_SkillNumber, _skillLv);
		if ((int)HeroForm.instance.m_CharacterLV < _need)
		{
			TextEffect.Notice(TextLocalization.Language.text("needHeroLv") + " " + _need);
			return;
		}
		if (PXSave.instance.coin < _spend)
		{
			TextEffect.Notice(TextLocalization.Language.text("cannotAfford"));
			return;
		}
		MasterAudio.PlaySoundAndForget("LevelUp");
		PXSave.pay(InGameCurrency.coin, _spend);
		HeroSkillForm.instance.m_SkillLv[m_SkillNumber] = _skillLv + 1;
		// A skill learned now becomes ready; one running or cooling down keeps its state.
		if (HeroSkillForm.GetSkillState(m_SkillNumber) == 0)
		{
			HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 1;
		}
		PxTapGameControl.instance.m_Clontrol.m_HeroSkill[m_SkillNumber].SetSkill(PxTapGameControl.instance.m_Character);
		SetItem(PxTapGameControl.instance.m_Character, (int)HeroForm.instance.m_CharacterLV, _skillLv + 1, PXSave.instance.coin);
		PxTapGameControl.instance.UIUpdateNOW();
	}
}
