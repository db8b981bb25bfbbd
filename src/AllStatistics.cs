/*
 * Fills a statistics panel each time it is enabled, so the numbers are fresh on every open.
 * Current combat values come from the game controller, pet, artifact and equipment forms, and
 * lifetime counters come from the save singleton. Time since the last reincarnation is measured
 * against server time. OnShareClick separately builds a short summary string and passes it to the
 * game server's share call.
 */
using UnityEngine;
using System;
using System.Text;
using DarkTonic.MasterAudio;
using TextLocalization;

public class AllStatistics : MonoBehaviour {
	public UILabel m_NowPetLvTotal;
	public UILabel m_NowCrit;
	public UILabel m_NowCritDamage;
	public UILabel m_NowDPSRatio;

	public UILabel m_ReincarnLastTime;
	public UILabel m_KillBakemonoCount;
	public UILabel m_KillBossCount;
	public UILabel m_KillMonetBakemonoCount;
	public UILabel m_TouchCount;
	public UILabel m_CritCount;
	public UILabel m_SkillCount;
	public UILabel m_MaxLevel;
	public UILabel m_MaxCoin;
	public UILabel m_TcCount;
	public UILabel m_AtviceCount;
	public UILabel m_MaxPetDps;
	public UILabel m_MaxPetLevel;
	public UILabel m_ReincarnCount;
	public UILabel m_GameTimeTotal;
	public UILabel m_SkillCountTitle;

	/// <summary>
	/// Runs on every activation, so every singleton it reads must already exist when the panel
	/// opens.
	/// </summary>
	private void OnEnable() {
		m_NowPetLvTotal.text = PetForm.GetAllLv().ToString();
		// The controller and pet-skill crit are fractions scaled by 100, while the artifact and
		// equipment values are added as percentage points; e.g. 0.05 + 0.01 gives 6, and 2 from
		// artifacts makes 8%.
		m_NowCrit.text = (PxTapGameControl.instance.m_Crit + PetForm.GetPetSkillCrit()) * 100f + ArtifactForm.instance.m_Crit + EquipmentForm.GetCrity() + SoulEquipmentForm.GetCrity() + "%";
		// The bonuses are percentages applied to the base multiplier: a base of 2 with a bonus
		// total of 50 gives 2 * (1 + 50/100) = 3.
		m_NowCritDamage.text = (PxTapGameControl.instance.m_CritDamage * (1 + (ArtifactForm.instance.m_CritDamage + PetForm.GetPetSkillCritDamage() + EquipmentForm.GetCrityDamage() + SoulEquipmentForm.GetCrityDamage()) / 100)) + "";
		// Integer division truncates, so a combined bonus of 250 shows as 2.
		m_NowDPSRatio.text = ((ArtifactForm.instance.GetAllAFDPS() + (int)EquipmentForm.GetAllDamage() + (int)SoulEquipmentForm.GetAllDamage()) / 100).ToString();

		// A year of 1 is the DateTime default, meaning the time was never set, so a zero span is
		// used instead of subtracting from server time.
		TimeSpan timeTotal = PXSave.instance.LastTransTime.Year == 1 ? new TimeSpan() : (ZallaDexLogin.GameServer.ServerTime.Subtract(PXSave.instance.LastTransTime));

		if (PXSave.instance.LastTransTime.Year < 2017) {
			m_ReincarnLastTime.text = "NotRe".text();
		} else {
			// The format follows the span: 2h10m shows hours and minutes, 0h25m shows minutes
			// only, and any span with days shows all three.
			if (timeTotal.Days <= 0 && timeTotal.Hours > 0) {
				m_ReincarnLastTime.text = timeTotal.Hours + "hour".text() + timeTotal.Minutes + "minute".text();
			} else if (timeTotal.Hours <= 0 && timeTotal.Days <= 0) {
				m_ReincarnLastTime.text = timeTotal.Minutes + "minute".text();
			} else {
				m_ReincarnLastTime.text = timeTotal.Days + "day".text() + timeTotal.Hours + "hour".text() + timeTotal.Minutes + "minute".text();
			}
		}
		
		m_KillBakemonoCount.text = ACValue.instance.SetString(PXSave.instance.KillBakemonoCount);
		m_KillBossCount.text = ACValue.instance.SetString(PXSave.instance.KillBossCount);
		m_KillMonetBakemonoCount.text = ACValue.instance.SetString(PXSave.instance.KillMoneyBakemonoCount);
		m_TouchCount.text = ACValue.instance.SetString(PXSave.instance.TouchCount);
		m_CritCount.text = ACValue.instance.SetString(PXSave.instance.CritCount);
		m_SkillCount.text = PXSave.instance.SkillCount.ToString();
		// Fills the [skill] placeholder with the text whose key is cohtap002 followed by the
		// character number, e.g. key cohtap0023 for character 3.
		m_SkillCountTitle.text = "cohtap305".text().Replace("[skill]", ("cohtap002"+ PxTapGameControl.instance.m_Character).text());
		m_MaxLevel.text = PXSave.instance.MaxLevel.ToString();
		m_MaxCoin.text = ACValue.instance.SetString(PXSave.instance.MaxCoin);
		m_TcCount.text = ACValue.instance.SetString(PXSave.instance.TcCount);
		m_AtviceCount.text = ArtifactForm.instance.GetAFHaveCount().ToString();
		m_MaxPetDps.text = ACValue.instance.SetString(PXSave.instance.MaxPetDps);
		m_MaxPetLevel.text = PXSave.instance.MaxPetLv.ToString();
		m_ReincarnCount.text = PXSave.instance.ReincarnCount.ToString();
		m_GameTimeTotal.text = ZallaDexLogin.GameServer.playerInfo.checkinTotal.ToString() + "day".text();
		
	}

	/// <summary>
	/// Joins label:value pairs with commas (level truncated to int, pet count, PetForm.GetAllDPS)
	/// and passes the result as the description of the share call.
	/// </summary>
	public void OnShareClick() {
		StringBuilder builder = new StringBuilder();
		builder.Append("TopLevel".text()+":");
		builder.Append((int)PXSave.instance.NowLevel);
		builder.Append(",");
		builder.Append("petcount".text()+":");
		builder.Append(PxTapGameControl.instance.m_PetCount);
		builder.Append(",");
		builder.Append("touchattack".text()+":");
		builder.Append(ACValue.instance.SetString(PetForm.GetAllDPS()));
		ZallaDexLogin.GameServer.shareToFB("http://www.game-studio.example/Qrcode/ShepherdSaga3.php",
		                                  "shareTitle".text(),
		                                  "shareCaption".text(),
		                                  builder.ToString(),
		                                  "http://www.game-studio.example/ShepherdSaga3/LOLGA5_128x128.png"
		                                  );
	}
}
