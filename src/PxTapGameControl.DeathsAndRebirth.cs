/*
 * Handles the current monster's HP reaching zero, the boss countdown, pet deaths and revivals
 * during boss fights, timed rewards and saves, and the hero rebirth reset. BakemonoisDeath is the
 * entry point. On a kill it stops BossTime, queues a coin drop through DelayGetMoney, may roll a
 * SOL item request, updates kill counters, and then branches three ways: daily-boss exit,
 * weekly/activity server draw, or OverBoss/OnNextLevel. BossTime ticks every 0.1 s while
 * m_isPlayBoss is set, starts KillPet at scheduled seconds, and on timeout runs a similar
 * three-way exit. KillPet stores a reborn time that RebornPet polls each second, while
 * FlyRewardShow and ServerSave repeat by starting a new copy of themselves. HeroReincarnGO resets
 * level, pets, skills and coin, then saves and reports.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DarkTonic.MasterAudio;
using ZallaDexLogin;
using GameSecurity;
using UnityStandardAssets.ImageEffects;

//TapGame 總控制器
public partial class PxTapGameControl : MonoBehaviour {

	//怪被殺後呼叫
	public void BakemonoisDeath(double i_BossHP)
	{
		// Re-entry guard: the flag is set at the start and cleared at the end of this method, so a
		// nested call made while this one runs returns at once without touching anything.
		if(BakemonoisDeathRepeat == true)
			return;
		BakemonoisDeathRepeat = true;

		// Fractional HP counts by its floor: 0.7 floors to 0 and is a kill, 1.2 floors to 1 and is
		// not. Without a kill, only the HP display updates at the end run.
		if(Math.Floor(i_BossHP) <= 0f)
		{
			// Clearing m_isPlayBoss also ends BossTime's while loop, and StopBossTime stops that
			// coroutine outright.
			m_isPlayBoss = false;
			m_Clontrol.m_BossTimeBar.fillAmount = 0f;
			StopBossTime();
			// Coin drops and SOL rolls happen only in the normal level flow, never in daily or
			// weekly/activity boss scenes.
			if(m_DailyBossScene == false && m_WeekOrActivityBossScene == false)
			{
				// DelayGetMoney holds the coin drop while m_isEranBossSOL is true, a flag the SOL
				// rolls below may set before the request goes out.
				StartCoroutine(DelayGetMoney(m_BossMoney));
				// With the monster a boss, this matches levels 79, 89, 99 and so on: at 85, (85 -
				// 79) % 10 is 6, so nothing is sent.
				if(PXSave.instance.NowLevel >= 79 && ((int)PXSave.instance.NowLevel - 79) % 10 == 0 && m_NowBakemono.m_isBoss == true)
				{
					SprayCGValue.instance.SetTC(1, 1, WoolControl.Position);
				}

				// Roll is 0 to 9999. The thresholds below are chances out of 10000: 2500 = 25%,
				// 625 = 6.25%, 156 = 1.56%, 39 = 0.39%, 10 = 0.1%, 2 = 0.02%, unless the language data
				// sets them. A level bracket runs from its start up to its end, the end itself only in
				// the last (LG) bracket.
				int ran = UnityEngine.Random.Range(0, 10000);
				// A missing language key comes back as the key itself, which selects the default.
				// Text that is present but not a number makes int.Parse throw.
				int SolNStart = (TextLocalization.Language.text("LevelSolNStart") != "LevelSolNStart") ? int.Parse(TextLocalization.Language.text("LevelSolNStart")) : 49;
				int SolNEnd = (TextLocalization.Language.text("LevelSolNEnd") != "LevelSolNEnd") ? int.Parse(TextLocalization.Language.text("LevelSolNEnd")) : 249;
				int SolNChance = (TextLocalization.Language.text("LevelSolNChance") != "LevelSolNChance") ? int.Parse(TextLocalization.Language.text("LevelSolNChance")) : 2500;
				int SolRStart = (TextLocalization.Language.text("LevelSolRStart") != "LevelSolRStart") ? int.Parse(TextLocalization.Language.text("LevelSolRStart")) : 249;
				int SolREnd = (TextLocalization.Language.text("LevelSolREnd") != "LevelSolREnd") ? int.Parse(TextLocalization.Language.text("LevelSolREnd")) : 499;
				int SolRChance = (TextLocalization.Language.text("LevelSolRChance") != "LevelSolRChance") ? int.Parse(TextLocalization.Language.text("LevelSolRChance")) : 625;
				int SolSRStart = (TextLocalization.Language.text("LevelSolSRStart") != "LevelSolSRStart") ? int.Parse(TextLocalization.Language.text("LevelSolSRStart")) : 499;
				int SolSREnd = (TextLocalization.Language.text("LevelSolSREnd") != "LevelSolSREnd") ? int.Parse(TextLocalization.Language.text("LevelSolSREnd")) : 999;
				int SolSRChance = (TextLocalization.Language.text("LevelSolSRChance") != "LevelSolSRChance") ? int.Parse(TextLocalization.Language.text("LevelSolSRChance")) : 156;
				int SolSSRStart = (TextLocalization.Language.text("LevelSolSSRStart") != "LevelSolSSRStart") ? int.Parse(TextLocalization.Language.text("LevelSolSSRStart")) : 999;
				int SolSSREnd = (TextLocalization.Language.text("LevelSolSSREnd") != "LevelSolSSREnd") ? int.Parse(TextLocalization.Language.text("LevelSolSSREnd")) : 1499;
				int SolSSRChance = (TextLocalization.Language.text("LevelSolSSRChance") != "LevelSolSSRChance") ? int.Parse(TextLocalization.Language.text("LevelSolSSRChance")) : 39;
				int SolURStart = (TextLocalization.Language.text("LevelSolURStart") != "LevelSolURStart") ? int.Parse(TextLocalization.Language.text("LevelSolURStart")) : 1499;
				int SolUREnd = (TextLocalization.Language.text("LevelSolUREnd") != "LevelSolUREnd") ? int.Parse(TextLocalization.Language.text("LevelSolUREnd")) : 2499;
				int SolURChance = (TextLocalization.Language.text("LevelSolURChance") != "LevelSolURChance") ? int.Parse(TextLocalization.Language.text("LevelSolURChance")) : 10;
				int SolLGStart = (TextLocalization.Language.text("LevelSolLGStart") != "LevelSolLGStart") ? int.Parse(TextLocalization.Language.text("LevelSolLGStart")) : 2499;
				int SolLGEnd = (TextLocalization.Language.text("LevelSolLGEnd") != "LevelSolLGEnd") ? int.Parse(TextLocalization.Language.text("LevelSolLGEnd")) : 3499;
				int SolLGChance = (TextLocalization.Language.text("LevelSolLGChance") != "LevelSolLGChance") ? int.Parse(TextLocalization.Language.text("LevelSolLGChance")) : 2;

				// For example, "SP12(Clone)" becomes "SOL12". The matching branch then appends a
				// tier digit from 1 to 6, giving "SOL123" for the third bracket.
				string _SolString = m_NowBakemono.name.Replace("SP", "SOL").Replace("(Clone)", string.Empty);

				// Only the first matching branch runs, and one roll is compared against that
				// bracket's chance. Level 300 with roll 400 fails the first bracket (300 is not
				// below 249), then fits 249..498 with 400 < 625, so tier 2 is requested. With roll
				// 700 no branch matches and no item is asked for.
				if(m_NowBakemono.m_isBoss == true && (int)PXSave.instance.NowLevel >= SolNStart && (int)PXSave.instance.NowLevel < SolNEnd && ran < SolNChance)
				{
					// The flag is set before the asynchronous request, so the pending coin drop
					// waits for it.
					m_isEranBossSOL = true;
					_SolString = m_NowBakemono.name.Replace("SP", "SOL").Replace("(Clone)", string.Empty) + "1";
					// Asks the server for one of the built item name, and the reply goes to
					// OnEranBossSol.
					GameServer.itemQuery(new ItemQuery(ZallaDexLogin.ItemAction.buy, _SolString, 1), OnEranBossSol);
				}else if(m_NowBakemono.m_isBoss == true && (int)PXSave.instance.NowLevel >= SolRStart && (int)PXSave.instance.NowLevel < SolREnd && ran < SolRChance)
				{
					m_isEranBossSOL = true;
					_SolString = m_NowBakemono.name.Replace("SP", "SOL").Replace("(Clone)", string.Empty) + "2";
					GameServer.itemQuery(new ItemQuery(ZallaDexLogin.ItemAction.buy, _SolString, 1), OnEranBossSol);
				}else if(m_NowBakemono.m_isBoss == true && (int)PXSave.instance.NowLevel >= SolSRStart && (int)PXSave.instance.NowLevel < SolSREnd && ran < SolSRChance)
				{
					m_isEranBossSOL = true;
					_SolString = m_NowBakemono.name.Replace("SP", "SOL").Replace("(Clone)", string.Empty) + "3";
					GameServer.itemQuery(new ItemQuery(ZallaDexLogin.ItemAction.buy, _SolString, 1), OnEranBossSol);
				}else if(m_NowBakemono.m_isBoss == true && (int)PXSave.instance.NowLevel >= SolSSRStart && (int)PXSave.instance.NowLevel < SolSSREnd && ran < SolSSRChance)
				{
					m_isEranBossSOL = true;
					_SolString = m_NowBakemono.name.Replace("SP", "SOL").Replace("(Clone)", string.Empty) + "4";
					GameServer.itemQuery(new ItemQuery(ZallaDexLogin.ItemAction.buy, _SolString, 1), OnEranBossSol);
				}else if(m_NowBakemono.m_isBoss == true && (int)PXSave.instance.NowLevel >= SolURStart && (int)PXSave.instance.NowLevel < SolUREnd && ran < SolURChance)
				{
					m_isEranBossSOL = true;
					_SolString = m_NowBakemono.name.Replace("SP", "SOL").Replace("(Clone)", string.Empty) + "5";
					GameServer.itemQuery(new ItemQuery(ZallaDexLogin.ItemAction.buy, _SolString, 1), OnEranBossSol);
				}else if(m_NowBakemono.m_isBoss == true && (int)PXSave.instance.NowLevel >= SolLGStart && (int)PXSave.instance.NowLevel <= SolLGEnd && ran < SolLGChance)
				{
					m_isEranBossSOL = true;
					_SolString = m_NowBakemono.name.Replace("SP", "SOL").Replace("(Clone)", string.Empty) + "6";
					GameServer.itemQuery(new ItemQuery(ZallaDexLogin.ItemAction.buy, _SolString, 1), OnEranBossSol);
				}
			}
			// Counters depend on both m_isType and the monster kind. Type 0 with a normal monster
			// adds a total kill, type 1 with a money monster adds both money and total kills, and
			// type 2 with a boss adds only boss kills. Any other pairing counts nothing.
			if(m_isType == 0 && m_NowBakemono.m_isMoneybakemono == false)
			{
				PXSave.instance.KillBakemonoCount += 1f;
				PXSave.instance.Daily_KillBakemonoCount += 1f;
			}
			else if(m_isType == 1 && m_NowBakemono.m_isMoneybakemono == true)
			{
				PXSave.instance.KillMoneyBakemonoCount += 1f;
				PXSave.instance.Daily_KillMoneyBakemonoCount += 1f;
				PXSave.instance.KillBakemonoCount += 1f;
				PXSave.instance.Daily_KillBakemonoCount += 1f;
			}
			else if(m_isType == 2 && m_NowBakemono.m_isBoss == true)
			{
				PXSave.instance.KillBossCount += 1f;
				PXSave.instance.Daily_KillBossCount += 1f;
			}
			// A daily boss fight returns to the level. m_isType becomes 2 when the level's points
			// are full and 0 otherwise, so the next monster is a boss or a normal one.
			if(m_DailyBossScene == true)
			{
				m_DailyBossScene = false;
				m_TouchPanel.SetActive(false);
				m_Clontrol.m_ExitDailyBut.SetActive(false);
				PXSave.instance.DailyBoss += 1f;
				m_DailyBossUpdate = 1;
				if(m_LevelPoint == m_LevelPointMax)
				{
					m_isType = 2;
				}
				else
				{
					m_isType = 0;
				}
				// The scene index is NowLevel / 5 modulo 10: level 57 gives 11 % 10 = 1, and level
				// 50 gives 0.
				int _scenes = ((int)PXSave.instance.NowLevel / 5) % 10;
				StartCoroutine(ExitDailyBoss(_scenes));
			}
			else if(m_WeekOrActivityBossScene == true)
			{
				m_TouchPanel.SetActive(false);
				m_Clontrol.m_ExitWeekBut.SetActive(false);
				m_Clontrol.m_ExitActivityBut.SetActive(false);
				// On a kill, total damage is set to the selected boss's full HP from whichever UI,
				// weekly (0) or activity, was used.
				m_TotalDMG = m_WeekOrActivity == 0 ? m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossHP : m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossHP;
				m_WeekOrActivityBossScene = false;
				m_WBKill = true;
				WoolControl.Set(1f);
				Loading.WaitShow();
				// The loading wait stays up until OnKillWeekBoss handles the draw for the killed
				// boss's name.
				if(m_WeekOrActivity == 0)
					GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName, m_WeekBossUI.m_UseCP), OnKillWeekBoss);
				else
					GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName, m_ActivityBossUI.m_UseCP), OnKillWeekBoss);
			}
			else
			{
				// In the normal flow, an IsKillBoss save flag routes to OverBoss; otherwise play
				// advances to the next level.
				m_FastLevel = true;
				m_isReturnBoss = false;
				if (PXSave.instance.IsKillBoss)
				{
					OverBoss();
				}
				else
				{
					OnNextLevel();
				}   
			}
			// An active slide attack effect is taken from the pool and closed, and its counters
			// are zeroed.
			if((int)m_NewAttackSlideEffectMax > 0)
			{
				NewAttackSlideEffect _newAttackEffect = ObjectPool.instance.GetObj<NewAttackSlideEffect>("SlideAttack1");
				_newAttackEffect.Close();
				m_NewAttackSlideEffectMax = 0;
				m_NewAttackSlideShowTime = 0f;
			}
			m_Clontrol.m_BakemonoHPUI.GetComponent<UIWidget>().alpha = 0f;
			m_Clontrol.m_EnterDailyBut.SetActive(false);
			MasterAudio.PlaySoundAndForget("KillBakemono");
			m_NowBakemono.Death();
			// HP is forced to 0 after Death so the display below shows 0 rather than a floored
			// remainder such as 0.7.
			m_NowBakemono.m_HP = 0f;
			m_BossHP = m_NowBakemono.m_HP;
			PXSave.save(false);
		}
		//統一為排版
		m_Clontrol.m_BakemonoHP.text = ACValue.instance.SetString(Math.Max(m_NowBakemono.m_HP,0))+" HP";
		m_Clontrol.m_BakemonoHPBar.fillAmount = (float)(m_NowBakemono.m_HP/m_AllBossHP);
		if(m_isCashSkill1 == false)
		{
			// The wool value rises as HP falls: full HP gives -0.001, half gives 0.499, zero gives
			// 0.999. It is left unchanged while cash skill 1 is active.
			WoolControl.Set(0.999f - (float)(m_NowBakemono.m_HP/m_AllBossHP));
		}
		BakemonoisDeathRepeat = false;
	}
		
	private IEnumerator DelayGetMoney(double i_bossMoney) //Boss打完的貨幣掉落
	{
		yield return new WaitWhile(() => m_isEranBossSOL);
		yield return new WaitForSeconds(1.5f);
		// Below 15 coins, one piece is dropped per whole coin (7.9 gives 7). Otherwise the count
		// is 9 + 2 * (m_isType + 1), using m_isType as it is when the wait ends: type 0 gives 11,
		// type 2 gives 15.
		int _Qt = i_bossMoney < 15 ? (int)i_bossMoney : 9 + 2 * (m_isType + 1);
		// The coins spray from the position of a randomly chosen wool.
		SprayCGValue.instance.SetCoin(_Qt, i_bossMoney, WoolControl.Instance.m_Wools[UnityEngine.Random.Range(0, WoolControl.Instance.m_Wools.Length)].transform.position);
	}

	// Stops the running BossTime by name (it is started by name; a new enumerator would stop nothing)
	// and hides what it shows: its time and a time-over message.
	void StopBossTime()
	{
		StopCoroutine("BossTime");
		m_Clontrol.m_BossTimeTxtObj.SetActive(false);
		m_Clontrol.m_BossTimeTxt.SetActive(false);
		m_LevelSceneBG.m_LevelMassageFrom.color = new Color(0,0,0,0);
	}

	/// <summary>
	/// The attack schedule depends on (NowLevel + 1) % 10, and daily or weekly/activity fights
	/// never attack. For NowLevel 13, 14 % 10 is 4, giving checks at elapsed seconds 10, 15, 20, 25
	/// and 99. Cases 1 and 6 turn attacks off and leave m_BossDelay as it was.
	/// </summary>
	private IEnumerator BossTime() //新增Boss每層倒數方式問題
	{
		if(m_DailyBossScene == false && m_WeekOrActivityBossScene == false)
		{
			switch(((int)PXSave.instance.NowLevel + 1) % 10)
			{
				case 0:
					m_BossDelay = new float[6] {5,10,15,20,25,99};
					m_isBossAttack = true;
					break;
				case 1:
					m_isBossAttack = false;
					break;
				case 2:
					m_BossDelay = new float[3] {20,25,99};
					m_isBossAttack = true;
					break;
				case 3:
					m_BossDelay = new float[4] {15,20,25,99};
					m_isBossAttack = true;
					break;
				case 4:
					m_BossDelay = new float[5] {10,15,20,25,99};
					m_isBossAttack = true;
					break;
				case 5:
					m_BossDelay = new float[6] {5,10,15,20,25,99};
					m_isBossAttack = true;
					break;
				case 6:
					m_isBossAttack = false;
					break;
				case 7:
					m_BossDelay = new float[3] {20,25,99};
					m_isBossAttack = true;
					break;
				case 8:
					m_BossDelay = new float[4] {15,20,25,99};
					m_isBossAttack = true;
					break;
				case 9:
					m_BossDelay = new float[5] {10,15,20,25,99};
					m_isBossAttack = true;
					break;
			}
		}
		else
		{
			m_isBossAttack = false;
		}
		// The attack chance restarts at 5 for each boss fight and rises by 5 after every scheduled
		// check.
		m_NowBakemono.m_BossAttackProbability = 5f;
		//這裡是在記錄目前出現的Boss是哪些
		if(m_PetDeathList == null)
		{
			m_PetDeathList = new ArrayList();
		}
		else
		{
			m_PetDeathList.Clear();
		}
		m_PetDeathList.Add(m_NowBakemono.name);
		m_Clontrol.m_BossTimeTxt.SetActive(true);
		while(m_isPlayBoss)
		{
			// Each pass takes 0.1 from the count and then waits 0.1 s, so the count tracks
			// remaining seconds.
			m_BossTimeCount -= 0.1f;
			m_Clontrol.m_BossTimeTxt.text = m_BossTimeCount.ToString("#0.0");
			m_Clontrol.m_BossTimeBar.fillAmount = m_BossTimeCount/m_BossTim;
			// A check fires when the elapsed time, rounded to one decimal, equals the next
			// scheduled delay. With m_BossTim 30 and count 24.98, the elapsed time rounds to 5.0
			// and matches the first entry. Checks are skipped until server time passes
			// m_CashSkillPetNotDeathOverTime.
			if(m_isBossAttack == true && GameServer.ServerTime > m_CashSkillPetNotDeathOverTime && Math.Round(m_BossTim-m_BossTimeCount,1) == m_BossDelay[m_BossAttackCount])
			{
				//新的攻擊判斷式
				m_BossAttackCount += 1;
				int _Atk = UnityEngine.Random.Range(0,100);
				// Roll 0..99 against the chance reduced by the artifact percentage: chance 10 with
				// 20% gives 8, so rolls 0..7 hit. At least one pet must be counted.
				if(_Atk < m_NowBakemono.m_BossAttackProbability * (1f - (ArtifactForm.instance.m_PetDeathPossibility/100f)) && m_PetCount > 0)
				{
					m_isKillPet = true;
					int _count = 0;
					// Only pets whose state is neither 0 nor 3 can be targeted, and KillPet starts
					// only if one exists.
					for(int i = 0; i < m_Pet.Length; i++)
					{
						if(PetForm.GetPetState(i) != 3 && PetForm.GetPetState(i) != 0)
						{
							_count++;
						}
					}
					if(_count > 0)
					{
						StartCoroutine(KillPet());
					}
				}
				m_NowBakemono.m_BossAttackProbability += 5f;
			}

			// Timeout fades in the "timeover" message, runs the exit for the current scene type,
			// fades the message out and leaves the loop.
			if(m_BossTimeCount <= 0.0f)
			{
				m_isPlayBoss = false;
				m_TouchPanel.SetActive(false);
				m_Clontrol.m_BossBut.SetActive(false);
				m_Clontrol.m_BossTimeBar.fillAmount = 0;
				m_LevelSceneBG.m_LevelMassageTxt.text = "[FF0000]"+TextLocalization.Language.text("timeover")+"[-]";

				// Alpha rises from its current value by Time.deltaTime per fixed-update step,
				// capped at 1.
				float _color = Mathf.Min(m_LevelSceneBG.m_LevelMassageFrom.color.a + Time.deltaTime, 1f);
				while(_color != 1f)
				{
					_color = Mathf.Min(m_LevelSceneBG.m_LevelMassageFrom.color.a + Time.deltaTime, 1f);
					m_LevelSceneBG.m_LevelMassageFrom.color = new Color(_color, _color, _color, _color);
					yield return new WaitForFixedUpdate();
				}

				// Mirrors the daily kill exit, except the DailyBoss counter is not increased.
				if(m_DailyBossScene == true)
				{
					m_DailyBossScene = false;
					m_Clontrol.m_ExitDailyBut.SetActive(false);
					WoolControl.Set(1);
					if(m_LevelPoint == m_LevelPointMax)
					{
						m_isType = 2;
					}
					else
					{
						m_isType = 0;
					}
					int _scenes = ((int)PXSave.instance.NowLevel/5)%10;
					StartCoroutine(ExitDailyBoss(_scenes));
				}
				else if(m_WeekOrActivityBossScene == true)
				{
					m_Clontrol.m_ExitWeekBut.SetActive(false);
					m_Clontrol.m_ExitActivityBut.SetActive(false);
					// The weekly/activity timeout reports a loss: m_WBKill is false and the draw
					// sends "WBnull" instead of the boss name.
					m_WBKill = false;
					m_WeekOrActivityBossScene = false;
					WoolControl.Set(1f);
					Loading.WaitShow();
					if(m_WeekOrActivity == 0)
						GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, "WBnull", m_WeekBossUI.m_UseCP), OnKillWeekBoss);
					else
						GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, "WBnull", m_ActivityBossUI.m_UseCP), OnKillWeekBoss);
				}
				else
				{
					if((int)m_NewAttackSlideEffectMax > 0)
					{
						NewAttackSlideEffect _newAttackEffect = ObjectPool.instance.GetObj<NewAttackSlideEffect>("SlideAttack1");
						_newAttackEffect.Close();
						m_NewAttackSlideEffectMax = 0;
						m_NewAttackSlideShowTime = 0f;
					}
					// The boss that was not beaten is recorded before OverBoss runs.
					m_NotKillBoss = m_NowBakemono;
					OverBoss();
				}
				m_Clontrol.m_BakemonoHPUI.GetComponent<UIWidget>().alpha = 0;

				// Fades the message back to 0, then the break ends the countdown loop.
				while(_color != 0f)
				{
					_color = Mathf.Max(m_LevelSceneBG.m_LevelMassageFrom.color.a - Time.deltaTime, 0f);
					m_LevelSceneBG.m_LevelMassageFrom.color = new Color(_color, _color, _color, _color);
					yield return new WaitForFixedUpdate();
				}
				break;
			}
			yield return new WaitForSeconds(0.1f);
		}
		// Reached after a timeout or when m_isPlayBoss is cleared. A stop by name skips this, so
		// StopBossTime hides the same objects itself.
		m_Clontrol.m_BossTimeTxtObj.SetActive(false);
		m_Clontrol.m_BossTimeTxt.SetActive(false);
	}

	private IEnumerator KillPet() //殺寵物的對應職能
	{
		// Starts at a random pet and scans forward with wraparound, at most once around: with 4
		// pets, starting at 3, a dead pet 3 moves the scan to 0.
		m_petnumber = UnityEngine.Random.Range(0,m_Pet.Length);

		int _petQ = m_Pet.Length;
		for (int i = 0; i < _petQ; i++)
		{
			if(PetForm.GetPetState(m_petnumber) == 3 || PetForm.GetPetState(m_petnumber) == 0)
			{
				m_petnumber++;
				if(m_petnumber == m_Pet.Length)
				{
					m_petnumber = 0;
				}
			}
			else
			{
				break;
			}
		}

		// The warning is placed at the pet's position divided by the camera's orthographic size.
		m_LevelSceneBG.m_Warning.transform.position = (m_Pet[m_petnumber].transform.position / m_SheepCamera.orthographicSize);

		// Five toggles 0.1 s apart make the warning blink before it is hidden.
		for(int i = 0; i < 5; i++)
		{
			m_LevelSceneBG.m_Warning.SetActive(!m_LevelSceneBG.m_Warning.activeInHierarchy);
			yield return new WaitForSeconds(0.1f);
		}

		m_LevelSceneBG.m_Warning.SetActive(false);

		// The pet dies only if the kill is still wanted and it is not already dead (state 3).
		if(m_isKillPet == true && PetForm.GetPetState(m_petnumber) != 3)
		{
			Color _a = Color.white;
			NguiUtil.SetColor(m_LevelSceneBG.m_Reflective, _a);

			// The flash fades 35% toward clear each frame and stops once alpha rounds to 0: 1,
			// then 0.65, then 0.4225.
			while(Mathf.Round(_a.a) != 0)
			{
				_a = Color.Lerp(_a, new Color(0, 0, 0, 0), 0.35f);
				NguiUtil.SetColor(m_LevelSceneBG.m_Reflective, _a);
				yield return new WaitForEndOfFrame();
			}
			
			NguiUtil.SetColor(m_LevelSceneBG.m_Reflective, new Color(0, 0, 0, 0));

			MasterAudio.PlaySoundAndForget("PetDeath");

			m_Pet[m_petnumber].Death();

			PXSave.instance.AllPetDeathCount += 1f;
			m_isDeathPet = true;
			m_PetDeathList.Add(m_petnumber);

			// Revival delay is (index + 1) * 900 seconds, cut by the artifact percentage. Index 2
			// with 10% gives 2700 * 0.9 = 2430 s, which shows as "0:40:30" with no zero padding.
			double _all = ((m_petnumber+1) * 900) * (1f - (ArtifactForm.instance.m_PetDeathTime/100f));
			int _hh = (int)_all/3600;
			int _mm = (int)_all%3600/60;
			int _ss = (int)_all%60;

			TimeSpan _RebornpetSec = new TimeSpan(0, _hh, _mm, _ss);
			// The reborn time is stored as text, and RebornPet parses it back with
			// Convert.ToDateTime.
			PetForm.instance.m_RebornTime[m_petnumber] = GameServer.ServerTime.Add(_RebornpetSec).ToString();
			PetForm.instance.m_State[m_petnumber] = 3;

			m_Clontrol.m_SummonPetField.m_Item[m_petnumber].SetItem(PetForm.GetLv(m_petnumber), PetForm.GetPetState(m_petnumber), PetForm.GetEvolution(m_petnumber));
			m_Clontrol.m_SummonPetField.m_Item[m_petnumber].m_BtnText.text = _hh + ":" + _mm + ":" + _ss;

			// The server is told the pet is dead until the reborn time, and OnPetRevival ignores
			// the reply.
			GameServer.petQuery(new PetQuery(PetAction.liveDeadPet, PetForm.GetName(m_petnumber), PetStatus.dead, GameServer.ServerTime.Add(_RebornpetSec)), OnPetRevival);
			StartCoroutine(RebornPet());
		}
	}

	/// <summary>
	/// Polls every second. Each pet in state 3 gets a countdown update, and the poll yields a frame
	/// per dead pet. The loop ends during a weekly/activity boss fight, or when a pass finds no pet
	/// still dead.
	/// </summary>
	private IEnumerator RebornPet() //寵物死掉在此重新計時重生
	{
		int _count = 0;
		//生寵的時間到
		while(true)
		{
			if(m_WeekOrActivityBossScene == true)
			{
				break;
			}
			for(int i = 0; i < m_Pet.Length; i++)
			{
				if(PetForm.GetPetState(i) == 3)
				{
					_count++;

					DateTime _reborntime = Convert.ToDateTime(PetForm.GetRebornTime(i));
					TimeSpan _all = _reborntime.Subtract(GameServer.ServerTime);
					int _hh = _all.Hours;
					int _mm = _all.Minutes;
					int _ss = _all.Seconds;

					m_Clontrol.m_SummonPetField.m_Item[i].m_BtnText.text = _hh + ":" + _mm + ":" + _ss;
					m_Clontrol.m_SummonPetField.m_Item[i].SetItem(PetForm.GetLv(i), PetForm.GetPetState(i), PetForm.GetEvolution(i));

					// Uses the TimeSpan components, which all drop to zero or below once the
					// reborn time has passed.
					if(_hh <= 0 && _mm <= 0 && _ss <= 0)
					{
						_count--;
						//这跟寵物死掉有必然關聯，所以寵物復活技能寫這
						GameServer.petQuery(new PetQuery(PetAction.liveDeadPet, PetForm.GetName(i), (m_Clontrol.m_SummonPetField.m_Item[i].GetLearningSkills(PetForm.GetLv(i)) == 1 ? PetStatus.using_Revivepet : PetStatus.battle), new DateTime()), OnPetRevival);
						PetForm.instance.m_State[i] = m_Clontrol.m_SummonPetField.m_Item[i].GetLearningSkills(PetForm.GetLv(i));
						m_Pet[i].OpenPet(4);
						m_Clontrol.m_SummonPetField.m_Item[i].SetItem(PetForm.GetLv(i), PetForm.GetPetState(i), PetForm.GetEvolution(i));
					}
					yield return null;
				}
			}
			if(_count == 0)
			{
				// Once no pet remains dead, all local notifications are cancelled.
				UM_NotificationController.Instance.CancelAllLocalNotifications();
				break;
			}
			_count = 0;
			yield return new WaitForSeconds(1f);
		}
	}

	private void OnPetRevival(string err, string message) //暫時sever不回應
	{
	}

	/// <summary>
	/// While m_isReward is set, waits 100 to 129 seconds (the integer range excludes 130) and then
	/// shows a flying reward.
	/// </summary>
	private IEnumerator FlyRewardShow() //時常出現的商店幣獎勵
	{
		if(m_isReward == true)
		{
			int _time = UnityEngine.Random.Range(100,130);
			yield return new WaitForSeconds(_time);
			// Doubles while the double-reward period runs, or by the server buff as a percent: a
			// buff of 30 wins on rolls 0..29.
			if(GameServer.ServerTime < m_DoubleRewardsOverTime ||(HeroForm.instance.m_RewardServerBuff > 0 && HeroForm.instance.m_RewardServerBuff > UnityEngine.Random.Range(0,100)))
			{
				m_DoubleRewards = true;
				m_FlyReward[0].Show(2); //設一個doublereward，他就是這麼簡單
				yield return new WaitForSeconds(2f);
				m_FlyReward[1].Show(2);
			}
			else
			{
				m_DoubleRewards = false;
				m_FlyReward[0].Show(1);
			}

			// Waits until both rewards are hidden, then starts a new copy. That copy checks
			// m_isReward again, so clearing it ends the cycle at the next restart.
			yield return new WaitWhile(() => m_FlyReward[0].m_Bakemono.activeInHierarchy || m_FlyReward[1].m_Bakemono.activeInHierarchy);
			StartCoroutine(FlyRewardShow());
		}
	}

	/// <summary>
	/// Every m_saveWaitTime seconds, reports progress and starts a fresh copy of itself, with no
	/// stop condition here.
	/// </summary>
	private IEnumerator ServerSave() //每過一段時間保存最新進度
	{
		yield return new WaitForSeconds(m_saveWaitTime);
		BeforeReportBattle();
		StartCoroutine(ServerSave());
	}

	public void HeroReincarnGO(bool i_isRank,double i_AF) //勇者轉生
	{
		// The player stat receives the field m_isRank, while the argument is kept in m_ReturnRank.
		GameServer.playerStats["pstate"].AsDouble = m_isRank; //回傳伺服器的戰力排名通知
		m_ReturnRank = i_isRank;
		PXSave.instance.LastTransTime = GameServer.ServerTime;
		m_Clontrol.m_OfflineCoinBtn.SetActive(false);
		m_Clontrol.m_BossBut.SetActive(false);
		// Clearing these ends any boss fight, so BossTime's loop exits.
		PXSave.instance.IsKillBoss = false;
		m_isPlayBoss = false;
		if((int)m_NewAttackTouchEffectMax > 0)
		{
			// Closes ten pooled effects of each touch-attack kind.
			for(int i = 0; i < 10; i++)
			{
				NewAttackTouchEffect _newAttackEffect1 = ObjectPool.instance.GetObj<NewAttackTouchEffect>("TouchAttack1");
				NewAttackTouchEffect _newAttackEffect2 = ObjectPool.instance.GetObj<NewAttackTouchEffect>("TouchAttack2");
				_newAttackEffect1.Close();
				_newAttackEffect2.Close();
			}
			m_NewAttackTouchEffectMax = 0;
		}
		if((int)m_NewAttackSlideEffectMax > 0)
		{
			NewAttackSlideEffect _newAttackEffect1 = ObjectPool.instance.GetObj<NewAttackSlideEffect>("SlideAttack1");
			_newAttackEffect1.Close();
			m_NewAttackSlideEffectMax = 0;
			m_NewAttackSlideShowTime = 0f;
		}
		
		m_isReward = false;
		// The best level keeps the stage the rebirth leaves.
		PXSave.instance.MaxLevel = Math.Max((int)PXSave.instance.MaxLevel, (int)PXSave.instance.NowLevel + 1);
		PXSave.instance.NowLevel = 0;
		m_LevelPoint = 0;

		m_PetCount = 0;

		HeroForm.instance.m_CharacterLV = 1; //招喚師本人恢復到1等
		PetForm.ResetPet();

		// The skills stop, skill 1's wind-up and its mask too, before they are unlearned, and are set up again after.
		foreach(HeroSkill _skill in m_Clontrol.m_HeroSkill)
		{
			_skill.SkillOrBuffStop(false);
			_skill.gameObject.SetActive(false);
			_skill.m_isCD = false;
		}
		m_LevelSceneBG.m_SkillMask.color = new Color(0f, 0f, 0f, 0f);
		HeroSkillForm.ResetSkill();
		foreach(HeroSkill _skill in m_Clontrol.m_HeroSkill)
		{
			_skill.SkillOrBuffStop(true);
		}
		// Attack damage and coin cost go back to their base values of 1 and 5.
		HeroForm.instance.m_AttackDamage = 1d;
		HeroForm.instance.m_SpendCoin = 5d;

 		PXSave.instance.ReincarnCount += 1d;

        // Coin is zeroed locally, through pay, and on the server, whose reply goes to NowUpdateUI.
        PXSave.instance.coin = 0;
        PXSave.pay(InGameCurrency.coin, 0);
        GameServer.statsQuery(new StatsQuery(StatsAction.set, "coin", (long)0), NowUpdateUI);
		PXSave.save(true);

		// The reset state is saved and reported before the rebirth animation starts with i_AF.
		BeforeReportBattle();
		StartCoroutine(ReincarnAnimation(i_AF));
	}
}
