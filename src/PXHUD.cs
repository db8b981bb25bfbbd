using UnityEngine;
using ZallaDexLogin;

/// <summary>
/// The HUD over the battle screen: the player's coins, gems, crystals and hero level, the panel of
/// the coins earned while away, the event banner and the daily check-in. PXSave refreshes it after
/// every payment and earning.
/// </summary>
public class PXHUD : MonoBehaviour
{
	public static PXHUD instance;

	public UILabel m_CoinLabel;
	public UILabel m_GemLabel;
	public UILabel m_CrystalLabel;
	public UILabel m_LevelLabel;

	public OfflineAttackPanel OfflineAttackPanel;
	public EventPanel EventPanels;
	public GameObject m_CheckinPanel;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Called by PXInit.LoadLevel just before the game starts, once the saved game is loaded.
	/// </summary>
	public void Init()
	{
		instance = this;
		gameObject.SetActive(true);
		AllUpdateHUD();
	}

	public void AllUpdateHUD()
	{
		m_CoinLabel.text = ACValue.instance.SetString(PXSave.instance.coin);
		m_GemLabel.text = PXSave.instance.gem.ToString("N0");
		m_CrystalLabel.text = ACValue.instance.SetString(PXSave.instance.TransCrystal);
		m_LevelLabel.text = "Lv." + (int)HeroForm.instance.m_CharacterLV;
	}

	/// <summary>
	/// Called when loading has finished. The check-in panel collects today's reward when it opens
	/// (CheckinTab.OnEnable), so it is opened only while a check-in is due.
	/// </summary>
	public void FinishCheckin()
	{
		if (GameServer.playerInfo.canCheckin)
		{
			m_CheckinPanel.SetActive(true);
		}
	}
}
