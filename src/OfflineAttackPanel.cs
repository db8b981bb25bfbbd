using System;
using UnityEngine;
using ZallaDexLogin;

/// <summary>
/// The coins the pets earned while the player was away (PXHUD.OfflineAttackPanel). The time away
/// runs from PXSave.OfflineTime, the time of the last save of the previous session, to the start;
/// the offline-coin button of the battle screen opens the panel, and its collect button pays the
/// amount once, so a later collect in the same session pays nothing.
/// </summary>
public class OfflineAttackPanel : MonoBehaviour
{
	public UILabel m_CoinTxt;
	public UILabel m_TimeTxt;
	public GameObject m_CollectBtn;

	/// <summary>
	/// At most this many seconds away are paid.
	/// </summary>
	public double m_MaxSeconds = 12 * 3600;

	private double m_Coin;
	private double m_Seconds;

	/// <summary>
	/// Called by StartGame. A game that never counted (a new account) starts counting now.
	/// </summary>
	public void Init()
	{
		if (PXSave.instance.OfflineTime.Year < 2017)
		{
			PXSave.instance.OfflineTime = GameServer.ServerTime;
		}
		m_Seconds = Math.Min(Math.Max(GameServer.ServerTime.Subtract(PXSave.instance.OfflineTime).TotalSeconds, 0), m_MaxSeconds);
		UIEventListener.Get(PxTapGameControl.instance.m_Clontrol.m_OfflineCoinBtn).onClick = OnOpen;
		UIEventListener.Get(m_CollectBtn).onClick = OnCollect;
		gameObject.SetActive(false);
	}

	void OnOpen(GameObject i_go)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		m_Coin = GetCoin(m_Seconds);
		TimeSpan _span = TimeSpan.FromSeconds(m_Seconds);
		m_TimeTxt.text = (int)_span.TotalHours + ":" + _span.Minutes.ToString("00") + ":" + _span.Seconds.ToString("00");
		m_CoinTxt.text = ACValue.instance.SetString(m_Coin);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// The pets kill the current level's monsters at their DPS for the time away; each kill pays a
	/// monster's coins (PxTapGameControl.NextBakemono's curves for HP and coins), raised by the offline-coin
	/// artifact.
	/// </summary>
	public static double GetCoin(double i_seconds)
	{
		PxTapGameControl _ctrl = PxTapGameControl.instance;
		int _level = (int)PXSave.instance.NowLevel + 1;
		double _hp = 18.5 * _ctrl.m_BakemonoHpX * Math.Pow(1.57 * _ctrl.m_BakemonoHpY, Mathf.Min(_level, 156)) * Math.Pow(1.17 * _ctrl.m_BakemonoHpZ, Mathf.Max(0, _level - 156));
		double _money = Math.Ceiling(18.5 * _ctrl.m_BakemonoMyX * Math.Pow(1.57 * _ctrl.m_BakemonoMyY, Mathf.Min(_level, 156)) * Math.Pow(1.17 * _ctrl.m_BakemonoMyZ, Mathf.Max(0, _level - 156)) * (0.02 + 0.00045 * Mathf.Min(_level, 150)));
		double _kills = PetForm.GetAllDPS() * i_seconds / _hp;
		return Math.Floor(_kills * _money * (1.0 + ArtifactForm.instance.m_AFAddCoin_Off / 100.0));
	}

	void OnCollect(GameObject i_go)
	{
		gameObject.SetActive(false);
		if (m_Coin <= 0)
		{
			TextEffect.Notice(TextLocalization.Language.text("offlineNoCoin"));
			return;
		}
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");
		PXSave.earnCurrency(InGameCurrency.coin, m_Coin);
		TextEffect.Notice(TextLocalization.Language.text("earn") + " " + ACValue.instance.SetString(m_Coin));
		m_Coin = 0;
		m_Seconds = 0;
		PxTapGameControl.instance.UIUpdateNOW();
		PXSave.save();
	}
}
