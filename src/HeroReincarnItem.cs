using System;
using UnityEngine;

/// <summary>
/// The rebirth row in CharacterSkillField. From stage level m_NeedLevel on (where the bosses
/// start to spray crystals, PxTapGameControl.BakemonoisDeath) it offers a rebirth for Trans Crystals: one per 15
/// stage levels reached and one per 100 hero levels. Confirmed, PxTapGameControl.HeroReincarnGO
/// puts the game back to its start and ReincarnAnimation pays the crystals.
/// </summary>
public class HeroReincarnItem : MonoBehaviour
{
	public static int m_NeedLevel = 80;

	public UILabel m_CrystalText;
	public UILabel m_NeedText;
	public GameObject m_Btn;

	private double m_Crystal;

	void Start()
	{
		UIEventListener.Get(m_Btn).onClick = OnClickBtn;
	}

	void OnEnable()
	{
		// The row is opened once while the scene loads, before the hero exists.
		if (PxTapGameControl.instance == null || HeroForm.instance == null)
		{
			return;
		}
		SetItem((int)HeroForm.instance.m_CharacterLV);
	}

	/// <summary>
	/// Crystals a rebirth pays at stage level i_level (NowLevel + 1) with the hero at level
	/// i_heroLv; none below m_NeedLevel.
	/// </summary>
	public static double GetCrystal(int i_level, int i_heroLv)
	{
		if (i_level < m_NeedLevel)
		{
			return 0;
		}
		return Math.Floor(i_level / 15.0) + Math.Floor(i_heroLv / 100.0);
	}

	public void SetItem(int i_heroLv)
	{
		int _level = (int)PXSave.instance.NowLevel + 1;
		m_Crystal = GetCrystal(_level, i_heroLv);
		m_CrystalText.text = "+" + ACValue.instance.SetString(m_Crystal) + " " + TextLocalization.Language.text("TransCrystal");
		m_NeedText.text = TextLocalization.Language.text("reincarnNeed") + " " + m_NeedLevel;
		NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), _level >= m_NeedLevel ? new Color(1f, 1f, 1f) : new Color(0.6f, 0.6f, 0.6f));
	}

	void OnClickBtn(GameObject i_go)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		SetItem((int)HeroForm.instance.m_CharacterLV);
		if ((int)PXSave.instance.NowLevel + 1 < m_NeedLevel)
		{
			TextEffect.Notice(TextLocalization.Language.text("reincarnNeed") + " " + m_NeedLevel);
			return;
		}
		ConfirmationWindow.Create(TextLocalization.Language.text("reincarnAsk") + " +" + ACValue.instance.SetString(m_Crystal) + " " + TextLocalization.Language.text("TransCrystal"), OnReincarnCheck);
	}

	void OnReincarnCheck(bool i_yes)
	{
		if (!i_yes || (int)PXSave.instance.NowLevel + 1 < m_NeedLevel)
		{
			return;
		}
		double _crystal = GetCrystal((int)PXSave.instance.NowLevel + 1, (int)HeroForm.instance.m_CharacterLV);
		PxTapGameControl.instance.HeroReincarnGO(PxTapGameControl.instance.m_isRank > 0, _crystal);
	}
}
