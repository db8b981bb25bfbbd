/*
 * Shows the hero's equipment bonus totals. OpenUI adds, for each of six bonus kinds, what
 * EquipmentForm and SoulEquipmentForm report, writes the sum after a localized label with a
 * percent sign, and shows the panel. The close button hides it again. The labels are filled only
 * when OpenUI runs.
 */
using UnityEngine;

/// <summary>
/// The hero's equipment bonuses (EquipmentField's state button): the totals that the equipment and
/// the soul equipment give, one line per kind, as HeroEquipmentStock names them.
/// </summary>
public class HeroEquipmentState : MonoBehaviour
{
	public UILabel m_DamageTxt;
	public UILabel m_CritDamageTxt;
	public UILabel m_AddCoinTxt;
	public UILabel m_MoneyCoinTxt;
	public UILabel m_CritTxt;
	public UILabel m_TouchDamageTxt;
	public GameObject m_CloseBtn;

	void Start()
	{
		UIEventListener.Get(m_CloseBtn).onClick = OnClose;
	}

	public void OpenUI()
	{
		// Only this line puts "+" before the sum. The sums print with float's default ToString,
		// not with ACValue.
		m_DamageTxt.text = TextLocalization.Language.text("cohtap032") + "+" + (EquipmentForm.GetAllDamage() + (float)SoulEquipmentForm.GetAllDamage()) + "%";
		m_CritDamageTxt.text = TextLocalization.Language.text("cohtap127") + (EquipmentForm.GetCrityDamage() + (float)SoulEquipmentForm.GetCrityDamage()) + "%";
		m_AddCoinTxt.text = TextLocalization.Language.text("cohtap126") + (EquipmentForm.GetAddCoin() + (float)SoulEquipmentForm.GetAddCoin()) + "%";
		m_MoneyCoinTxt.text = TextLocalization.Language.text("cohtap118") + (EquipmentForm.GetMoneyCoin() + (float)SoulEquipmentForm.GetMoneyCoin()) + "%";
		m_CritTxt.text = TextLocalization.Language.text("cohtap123") + (EquipmentForm.GetCrity() + (float)SoulEquipmentForm.GetCrity()) + "%";
		m_TouchDamageTxt.text = TextLocalization.Language.text("cohtap125") + (EquipmentForm.GetTouchDamage() + (float)SoulEquipmentForm.GetTouchDamage()) + "%";
		gameObject.SetActive(true);
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}

	void OnClose(GameObject i_go)
	{
		// The click sound is played here, not in CloseUI, so closing the panel from code makes no
		// sound.
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		CloseUI();
	}
}
