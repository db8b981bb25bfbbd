/*
 * Turns taps in the battle area into hits on the current monster and lets the pets hit it once a
 * second, refreshes the HUD and the open tab, saves and reports statistics to the server, raises
 * pets with level-up items, throttles saving, and plays the reincarnation fade. MobileInput and
 * DpsUpdate both hit m_NowBakemono, copy its HP into m_BossHP, add to m_TotalDMG in week or
 * activity boss scenes, and then call BakemonoisDeath. Both stop while m_TouchPanel is inactive,
 * which ReincarnAnimation relies on. savePxDataTest and savePxData share m_LastSaveTime to space
 * saves at least m_SaveInterval seconds apart.
 */
using UnityEngine;
using System;
using System.Collections;
using GameSecurity;
using SimpleJSON;
using ZallaDexLogin;

//TapGame 總控制器: 輸入、DPS、UI更新、存檔與轉生動畫
public partial class PxTapGameControl : MonoBehaviour {

	/// <summary>
	/// Starting at -100 makes the first throttle check find no wait, since -100 + 5 - Time.time is
	/// negative.
	/// </summary>
	private float m_LastSaveTime = -100f;
	private const float m_SaveInterval = 5f;

	public static void DeBug(string i_text)
	{
		Debug.Log(i_text);
	}

	//伺服器時間讀取完成
	private void LoadServerTime(string err, string message)
	{
		// On an error the server time is not taken and m_isRunTime keeps its old value.
		if(err != null)
			return;
		m_LoadServerTime = GameServer.ServerTime;
		m_GameDuration = 0;
		m_isRunTime = true;
	}

	//戰鬥區的點擊
	private void MobileInput()
	{
		// A hit comes from a fresh press, or, while the cash touch skill lasts, from m_TouchTime
		// building up to 0.1 s. Because of short-circuiting, that time only builds up while the
		// skill runs.
		if(!Input.GetMouseButtonDown(0) && !(GameServer.ServerTime < m_CashSkillTouchOverTime && (m_TouchTime += Time.deltaTime) >= 0.1f))
			return;
		m_TouchTime = 0;
		// The timer is reset before these guards, so an auto-tap that is blocked still waits
		// another 0.1 s.
		if(!m_TouchPanel.activeInHierarchy || m_isEditEM || m_NowBakemono == null || m_NowBakemono.m_HP <= 0 || BakemonoisDeathRepeat)
			return;

		// m_Crit and the pet skill are already fractions, while the artifact, equipment and soul
		// values are percents. For example, 0.05 plus (10 + 5 + 0) / 100 gives a 0.2 chance before
		// the pet bonus.
		float _crit = m_Crit + PetForm.GetPetSkillCrit() + (ArtifactForm.instance.m_Crit + EquipmentForm.GetCrity() + (float)SoulEquipmentForm.GetCrity()) / 100f;
		bool _isCrit = UnityEngine.Random.Range(0f, 1f) < _crit;
		// For example, m_CritDamage 2 with bonuses totalling 50 percent gives 2 × 1.5 = 3, and the
		// TonTon skill doubles that to 6.
		float _multiple = _isCrit ? m_CritDamage * (1 + (ArtifactForm.instance.m_CritDamage + PetForm.GetPetSkillCritDamage() + EquipmentForm.GetCrityDamage() + (float)SoulEquipmentForm.GetCrityDamage()) / 100f) : 1f;
		bool _isTonTon = GameServer.ServerTime < m_CashSkillBakemonoTonTonOverTime;
		if(_isTonTon)
			_multiple *= 2f;
		//週王與活動王: 以挑戰畫面的攻擊力(含所用CP的倍率)攻擊
		double _damage = !m_WeekOrActivityBossScene ? HeroForm.instance.GetAllTouchDamage() : m_WeekOrActivity == 0 ? m_WeekBossUI.m_DMG * m_WeekBossUI.GetDmgMultiple(m_WeekBossUI.m_UseCP) : m_ActivityBossUI.m_DMG * m_ActivityBossUI.GetDmgMultiple(m_ActivityBossUI.m_UseCP);

		// The first argument is 0 for a tap; DpsUpdate passes 1.
		m_NowBakemono.Damage(0, _damage, _multiple, _isCrit, _isTonTon, false, false);
		m_BossHP = m_NowBakemono.m_HP;
		if(m_WeekOrActivityBossScene)
			m_TotalDMG += _damage * _multiple;

		PXSave.instance.TouchCount += 1d;
		PXSave.instance.Daily_TouchCount += 1d;
		if(_isCrit)
		{
			PXSave.instance.CritCount += 1d;
			PXSave.instance.Daily_CritCount += 1d;
		}
		// Gives m_TouchCoin percent of the boss money, rounded up: 1000 at 3 percent gives 30
		// coins.
		if(m_TouchCoin > 0)
			PXSave.earnCurrency(InGameCurrency.coin, Math.Ceiling(m_BossMoney * m_TouchCoin / 100f));

		//新的點擊攻擊: 集滿20下發射
		if(HeroForm.instance.m_TouchAttackState > 0 && m_isType < 2)
		{
			// Each tap adds one to the count and restarts its reset timer. Only the first tap of a
			// batch spawns an orb, above the monster at a random offset.
			m_NewAttackTouchCount = (int)m_NewAttackTouchCount + 1;
			m_NewAttackTouchResetTime = 0;
			if((int)m_NewAttackTouchCount == 1)
			{
				NewAttackTouchEffect _orb = ObjectPool.instance.GetObj<NewAttackTouchEffect>(HeroForm.instance.m_TouchAttackState == 1 ? "TouchAttack1" : "TouchAttack2");
				if(_orb != null)
				{
					_orb.Setup(m_NowBakemono.GetRangePosition() + new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(2f, 4f), 0));
					m_NewAttackTouchEffectMax = (int)m_NewAttackTouchEffectMax + 1;
				}
			}
		}
		// Runs after every hit, so a kill is handled at once.
		BakemonoisDeath(m_NowBakemono.m_HP);
	}

	//寵物每秒的傷害
	private IEnumerator DpsUpdate()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
			// MaxPetDps records the pets' DPS alone, before the guards below, so it is updated
			// even when no monster can be hit.
			double _dps = PetForm.GetAllDPS() + m_Dps;
			if(PetForm.GetAllDPS() > PXSave.instance.MaxPetDps)
				PXSave.instance.MaxPetDps = PetForm.GetAllDPS();
			if(_dps <= 0 || m_NowBakemono == null || m_NowBakemono.m_HP <= 0 || !m_TouchPanel.activeInHierarchy || BakemonoisDeathRepeat)
				continue;
			m_NowBakemono.Damage(1, _dps, 1);
			m_BossHP = m_NowBakemono.m_HP;
			if(m_WeekOrActivityBossScene)
				m_TotalDMG += _dps;
			BakemonoisDeath(m_NowBakemono.m_HP);
		}
	}

	public void UpdateUI(string err = null, string message = null)
	{
		UIUpdateNOW();
	}

	public void NowUpdateUI(string err, string message)
	{
		UIUpdateNOW();
	}

	//主畫面與開著的頁面
	public void UIUpdateNOW()
	{
		PXHUD.instance.AllUpdateHUD();
		// With the features panel closed, only the HUD is refreshed.
		if(!m_Clontrol.m_FeaturesPanelUI.activeInHierarchy)
			return;
		m_Clontrol.m_ArtifactField.m_AFValue.text = ACValue.instance.SetString(PXSave.instance.TransCrystal);
		m_Clontrol.m_EquipmentField.SetValue();
		m_Clontrol.m_EquipmentField.m_GemValue.text = PXSave.instance.gem.ToString("N0");
		m_Clontrol.m_OtherItemField.m_GemValue.text = PXSave.instance.gem.ToString("N0");
		m_Clontrol.m_CharacterSkillField.m_CoinValue.text = ACValue.instance.SetString(PXSave.instance.coin);
		m_Clontrol.m_SummonPetField.m_CoinValue.text = ACValue.instance.SetString(PXSave.instance.coin);
		m_Clontrol.m_CharacterSkillField.m_HeroItem.SetItem(m_Character, (int)HeroForm.instance.m_CharacterLV);
		for(int j = 0; j < m_Clontrol.m_CharacterSkillField.m_HeroSkillItem.Length; j++)
		{
			m_Clontrol.m_CharacterSkillField.m_HeroSkillItem[j].SetItem(m_Character, (int)HeroForm.instance.m_CharacterLV, HeroSkillForm.GetSkillLv(j), (double)PXSave.instance.coin);
		}
		for(int l = 0; l < m_Clontrol.m_SummonPetField.m_Item.Length; l++)
		{
			// Rows of dead pets (state 3) are left as they are.
			if(PetForm.GetPetState(l) != 3)
				m_Clontrol.m_SummonPetField.m_Item[l].SetItem(PetForm.GetLv(l), PetForm.GetPetState(l), PetForm.GetEvolution(l));
		}
	}

	//存檔並回報戰績: 本機的統計(含最高紀錄)寫回伺服器
	public void BeforeReportBattle()
	{
		// Saves first, then copies the local counters into the Achieve and DailyDone tables.
		PXSave.save(false);
		PXSave _save = PXSave.instance;
		GameServer.Achieve["NoviceTeach"].AsInt = (int)_save.TeachProgress;
		GameServer.Achieve["TotalKillMonster"].AsDouble = (double)_save.KillBakemonoCount;
		GameServer.Achieve["TotalKillBoss"].AsDouble = (double)_save.KillBossCount;
		GameServer.Achieve["TotalKillWing"].AsDouble = (double)_save.KillMoneyBakemonoCount;
		GameServer.Achieve["TouchSkillNo1"].AsDouble = (double)_save.SkillCount;
		// NowLevel counts from 0 while the shown level is one higher, so NowLevel 49 records 50.
		_save.MaxLevel = Math.Max((int)_save.MaxLevel, (int)_save.NowLevel + 1);
		_save.MaxCoin = Math.Max((double)_save.MaxCoin, (double)_save.coin);
		_save.MaxPetLv = Math.Max((int)_save.MaxPetLv, PetForm.GetAllLv());
		GameServer.Achieve["NowLevelMission"].AsInt = _save.MaxLevel;
		GameServer.Achieve["CoinMission"].AsDouble = _save.MaxCoin;
		GameServer.Achieve["DPSMission"].AsDouble = (double)_save.MaxPetDps;
		GameServer.Achieve["AllPetLevelMission"].AsInt = _save.MaxPetLv;
		GameServer.Achieve["TouchSmallEye"].AsInt = (int)_save.TouchRewardCount;
		GameServer.Achieve["KillDayBoss"].AsInt = (int)_save.DailyBoss;
		GameServer.DailyDone["TotalKillMonster"].AsDouble = (double)_save.Daily_KillBakemonoCount;
		GameServer.DailyDone["TotalKillBoss"].AsDouble = (double)_save.Daily_KillBossCount;
		GameServer.DailyDone["TotalKillWing"].AsDouble = (double)_save.Daily_KillMoneyBakemonoCount;
		GameServer.DailyDone["TouchCountMission"].AsDouble = (double)_save.Daily_TouchCount;
		GameServer.DailyDone["TouchPowCountMS"].AsDouble = (double)_save.Daily_CritCount;
		GameServer.DailyDone["AllPetLevelMission"].AsDouble = (double)_save.Daily_PetLevel;
		GameServer.DailyDone["TouchSmallEye"].AsDouble = (double)_save.Daily_TouchRewardCount;

		// coin is a double and may exceed long, so it is capped before the cast.
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "coin", (long)Math.Min((double)_save.coin, long.MaxValue)), null);
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "gem", (long)_save.gem), null);
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "TransCrystal", (long)_save.TransCrystal), null);
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "TopTransCrystal", (long)_save.TcCount), null);
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "NowLevel", (long)_save.NowLevel), null);
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "playerLvl", (long)((int)_save.NowLevel + 1)), null);
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "myLv", (long)HeroForm.instance.m_CharacterLV), null);
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "PrestigeCount", (long)_save.ReincarnCount), null);
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "TouchCount", (long)_save.TouchCount), null);
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "TouchPowCount", (long)_save.CritCount), null);
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "AllPetDeathCount", (long)_save.AllPetDeathCount), null);
		//第一個未領的新手任務已達成: 教學面板尚未給領取(關閉鈕還在)時打開在它上面(同遊戲開始時), 手指不再等面板關閉
		int _teach = Array.FindIndex(NewAtvice.TeachTrophy, t => !t.collected);
		// FindIndex gives -1 once every task has been collected, and then nothing opens.
		if(_teach >= 0 && NewAtvice.TeachTrophy[_teach].achieved && TeachTask.instance.m_CloseBtn.activeSelf)
		{
			TeachTask.instance.StopAllCoroutines();
			TeachTask.Open(NewAtvice.TeachTrophy[_teach].TrophyName, _teach);
		}
	}

	//寵物升級道具: 隨機一隻活著的寵物升一級, 如PetItem的升級先報給伺服器
	public void ShowPetUP(int i_amount)
	{
		// Each item unit picks a random starting pet and walks the pets in a circle to the first
		// one that is alive. With 33 pets and a start of 30, it tries 30, 31, 32, 0 and so on. If
		// no pet is alive, that unit does nothing.
		for(int n = 0; n < i_amount; n++)
		{
			int _start = UnityEngine.Random.Range(0, m_Pet.Length);
			for(int i = 0; i < m_Pet.Length; i++)
			{
				int _pet = (_start + i) % m_Pet.Length;
				if(PetForm.GetPetState(_pet) == 0 || PetForm.GetPetState(_pet) == 3)
					continue;
				PetItem _item = m_Clontrol.m_SummonPetField.m_Item[_pet];
				// The status sent is alive when the learning-skill lookup for the next level
				// returns 1; otherwise it is dead.
				GameServer.petQuery(new PetQuery(PetAction.levelUpPet, PetForm.GetName(_pet), 1, PetForm.GetSkillCount(_pet),
					_item.GetLearningSkills(PetForm.GetLv(_pet) + 1) == 1 ? PetStatus.alive : PetStatus.dead), delegate(string err, string message)
				{
					if(err != null)
					{
						TextEffect.Notice(TextLocalization.Language.text("reportFail"));
						return;
					}
					// The level only rises after the server accepts it. _pet and _item are
					// declared inside the loop, so each callback keeps its own pet.
					PetForm.instance.m_Lv[_pet] += 1;
					_item.SetItem(PetForm.GetLv(_pet), PetForm.GetPetState(_pet), PetForm.GetEvolution(_pet));
					m_Pet[_pet].LevelUPEffect();
					TextEffect.Notice(TextLocalization.Language.text(PetForm.GetName(_pet)) + " Lv " + PetForm.GetLv(_pet));
					PXSave.save(false);
				});
				// One pet per unit, even though the server reply comes later.
				break;
			}
		}
	}

	//存檔節流: 太頻繁的存檔延後到Update倒數結束
	public bool savePxDataTest()
	{
		// A save is already pending, so this one is also reported as put off.
		if(toSave)
			return true;
		// If the last save was at 10 s and it is now 12 s, the wait is 3 s and the save is put
		// off. At 16 s the wait is -1 and false lets the caller save at once.
		float _wait = m_LastSaveTime + m_SaveInterval - Time.time;
		if(_wait > 0)
		{
			toSave = true;
			saveTimer = _wait;
			return true;
		}
		return false;
	}

	public void savePxData(JSONClass i_json, bool i_mustSave)
	{
		result = i_json;
		// Stamping the time here is what savePxDataTest measures the next wait from.
		m_LastSaveTime = Time.time;
		m_saveReturn = i_mustSave;
	}

	//勇者轉生動畫
	private IEnumerator ReincarnAnimation(double i_AF)
	{
		// Hiding the touch panel stops both taps and pet DPS during the animation.
		m_TouchPanel.SetActive(false);
		float _color = 0;
		while(_color < 1f)
		{
			// Fades in over half a second; the fade out below takes a full second.
			_color = Mathf.Min(_color + Time.deltaTime * 2f, 1f);
			m_LevelSceneBG.m_Reflective.color = new Color(_color, _color, _color, _color);
			yield return new WaitForEndOfFrame();
		}
		if(m_NowBakemono != null)
			m_NowBakemono.gameObject.SetActive(false);
		for(int i = 0; i < m_Pet.Length; i++)
		{
			m_Pet[i].Close();
		}
		PXSave.earnCurrency(InGameCurrency.TransCrystal, i_AF);
		PXSave.instance.TcCount += i_AF;
		m_isType = 0;
		// Every 100 points of m_Level_SD takes one point off 10, truncated: 250 gives 8.
		m_LevelPointMax = 10 - (int)(ArtifactForm.instance.m_Level_SD / 100f);
		m_Clontrol.m_LevelPointLabel.text = m_LevelPoint + " / " + m_LevelPointMax;
		m_Clontrol.m_LevelLabel.text = ((int)PXSave.instance.NowLevel + 1).ToString();
		m_Clontrol.m_CharacterSkillField.m_HeroReItem.SetItem((int)HeroForm.instance.m_CharacterLV);
		for(int k = 0; k < m_Clontrol.m_HeroSkill.Length; k++)
		{
			m_Clontrol.m_HeroSkill[k].SetSkill(m_Character);
		}
		UIUpdateNOW();
		PXSave.save(true);
		// Saves, then reports; BeforeReportBattle saves again before it reports.
		BeforeReportBattle();
		yield return StartCoroutine(ExChangeWait(0, 1));
		while(_color > 0f)
		{
			_color = Mathf.Max(_color - Time.deltaTime, 0f);
			m_LevelSceneBG.m_Reflective.color = new Color(_color, _color, _color, _color);
			yield return new WaitForEndOfFrame();
		}
		m_isReward = true;
		StartCoroutine(FlyRewardShow());
	}

	//魂裝備掉落的回應
	private void OnEranBossSol(string err, string message)
	{
		if(err == null)
		{
			// The reply names the dropped item; an empty name adds nothing.
			JSONNode _info = JSONNode.Parse(message);
			string _name = _info["item"];
			if(!string.IsNullOrEmpty(_name))
			{
				SoulEquipmentForm.AddSolEm(_name);
				EquipmentEran.ShowEM(_name);
			}
		}
		// Cleared whatever the outcome, so another drop can be asked for.
		m_isEranBossSOL = false;
	}
}
