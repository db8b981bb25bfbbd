using System;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// The hero's row in CharacterSkillField: the hero's level, tap damage and the price of the next
/// level-up, which its button buys with coins in steps of HeroForm.m_LvUpxN (x1, x10 or x100, as
/// the step button switches). HeroForm keeps the level, the damage and the next price (PXSave saves
/// them); a rebirth puts them back to level 1, damage 1 and price 5.
/// </summary>
public class HeroItem : MonoBehaviour
{
	public UILabel m_LvText;
	public UILabel m_DamageText;
	public UILabel m_SpendCoinText;
	public GameObject m_Btn;
	public UILabel m_BtnTitle;
	public UILabel m_BtnText;
	public GameObject m_LvUpxNBtn;
	public UILabel m_LvUpxNText;

	private double m_SpendCoin;

	void Start()
	{
		UIEventListener.Get(m_Btn).onClick = OnClickBtn;
		UIEventListener.Get(m_LvUpxNBtn).onClick = OnLvUpxN;
	}

	/// <summary>
	/// Price of going from level i_lv to i_lv + 1 before any discount: 5 coins at level 1, growing
	/// by 7.5% a level, as the pets' prices do.
	/// </summary>
	public static double GetPrice(int i_lv)
	{
		return Math.Ceiling(5.0 * Math.Pow(1.075, i_lv - 1));
	}

	/// <summary>
	/// Tap damage at level i_lv: the level times 1.05^(level - 1), at least 1. Level 1 deals 1,
	/// level 10 deals 15.
	/// </summary>
	public static double GetDamage(int i_lv)
	{
		return Math.Max(1.0, Math.Floor(i_lv * Math.Pow(1.05, i_lv - 1)));
	}

	/// <summary>
	/// Coins for i_count levels from level i_lv, each level's price less the upgrade discount of
	/// the artifacts (ArtifactForm.m_Upgrade_SD percent), as PetItem charges.
	/// </summary>
	public static double GetBatchPrice(int i_lv, int i_count)
	{
		double _all = 0;
		for (int i = 0; i < i_count; i++)
		{
			_all += Math.Ceiling(GetPrice(i_lv + i) * (1.0f - ArtifactForm.instance.m_Upgrade_SD / 100f));
		}
		return _all;
	}

	/// <summary>
	/// The step is 1, 10 or 100 levels; any other HeroForm.m_LvUpxN counts as 1.
	/// </summary>
	int GetStep()
	{
		int _n = HeroForm.instance.m_LvUpxN;
		return _n == 10 || _n == 100 ? _n : 1;
	}

	public void SetItem(int i_heronumber, int i_lv)
	{
		int _n = GetStep();
		m_SpendCoin = GetBatchPrice(i_lv, _n);
		m_LvText.text = "Lv." + i_lv;
		m_DamageText.text = ACValue.instance.SetString(HeroForm.instance.GetDMG());
		m_BtnTitle.text = TextLocalization.Language.text("cohtap103_1").Replace("X", _n.ToString());
		m_BtnText.text = "+DMG " + ACValue.instance.SetString(GetDamage(i_lv + _n) - GetDamage(i_lv));
		m_SpendCoinText.text = ACValue.instance.SetString(m_SpendCoin);
		m_LvUpxNText.text = "x" + _n;
		// Greyed while the coins fall short; a press then is refused with a notice.
		NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), PXSave.instance.coin >= m_SpendCoin ? new Color(1f, 1f, 1f) : new Color(0.6f, 0.6f, 0.6f));
	}

	void OnClickBtn(GameObject i_go)
	{
		int _lv = (int)HeroForm.instance.m_CharacterLV;
		int _n = GetStep();
		// The price is taken again at press time, from the stored level.
		double _spend = GetBatchPrice(_lv, _n);
		if (PXSave.instance.coin < _spend)
		{
			TextEffect.Notice(TextLocalization.Language.text("cannotAfford"));
			return;
		}
		MasterAudio.PlaySoundAndForget("LevelUp");
		_lv += _n;
		HeroForm.instance.m_CharacterLV = _lv;
		HeroForm.instance.m_AttackDamage = GetDamage(_lv);
		HeroForm.instance.m_SpendCoin = GetPrice(_lv);
		PXSave.pay(InGameCurrency.coin, _spend);
		SetItem(PxTapGameControl.instance.m_Character, _lv);
		PxTapGameControl.instance.m_Clontrol.m_CharacterSkillField.m_HeroReItem.SetItem(_lv);
		PxTapGameControl.instance.UIUpdateNOW();
	}

	/// <summary>
	/// Switches the step x1 → x10 → x100 → x1.
	/// </summary>
	void OnLvUpxN(GameObject i_go)
	{
		MasterAudio.PlaySoundAndForget("Click");
		int _n = GetStep();
		HeroForm.instance.m_LvUpxN = _n == 1 ? 10 : _n == 10 ? 100 : 1;
		SetItem(PxTapGameControl.instance.m_Character, (int)HeroForm.instance.m_CharacterLV);
	}
}
