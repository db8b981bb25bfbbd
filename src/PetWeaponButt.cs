using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// The main screen's pet-weapon button (UI_Control.m_PetWeaponBtn), shown while the player holds
/// weapon items (item "11", PxTapGameControl.m_ItemPetUPWeapon). A press spends one item and
/// strengthens the weapon of a pet drawn at random, as the check-in's item draws do (use the item,
/// then take the drawn one, "PT001"...), and shows the pet-weapon panel (PetWeapon) anew.
/// </summary>
public class PetWeaponButt : MonoBehaviour
{
	public PetWeapon m_Panel;
	private int m_Pet;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnStrengthen;
	}

	void OnStrengthen(GameObject i_go)
	{
		MasterAudio.PlaySoundAndForget("LevelUp");
		Loading.WaitShow();
		ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.use, "11", 1), OnUse);
	}

	void OnUse(string err, string message)
	{
		if (err != null)
		{
			Loading.Hide();
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
			return;
		}
		PxTapGameControl.instance.m_ItemPetUPWeapon -= 1;
		m_Pet = Random.Range(0, PetForm.instance.m_StrengthenCount.Length);
		ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.buy, PetForm.GetName(m_Pet), 1), OnGet);
	}

	void OnGet(string err, string message)
	{
		Loading.Hide();
		if (err != null)
		{
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
			return;
		}
		PetForm.instance.m_StrengthenCount[m_Pet]++;
		m_Panel.gameObject.SetActive(false);
		m_Panel.gameObject.SetActive(true);
		gameObject.SetActive(PxTapGameControl.instance.m_ItemPetUPWeapon > 0);
		PXSave.save(true);
		PxTapGameControl.instance.UIUpdateNOW();
	}
}
