/*
 * Starts a game session and moves the player between the normal level flow and the weekly or
 * activity boss fights. StartGame reads server-side settings and saved state, fills the skill,
 * artifact and pet panels, and sets which HUD buttons show. It then hands off to the LoginGame
 * coroutine, which drives the loading bar, fades the scene in and starts the monster, reward, save
 * and DPS coroutines. OnNextLevel advances the level counter after each fight. The boss entry
 * methods share m_WeekOrActivity: a click handler checks tickets, a confirmation callback checks
 * connectivity, and the scene loader hides the normal HUD and starts EnterWeekBoss.
 */
using ZallaDexLogin;
using GameSecurity;
using System;
using System.Collections;
using UnityEngine;

public partial class PxTapGameControl : MonoBehaviour
{
	public void StartGame()
	{
		// A character index of -1 is treated as "none chosen", so the first character is used.
		if (this.m_Character == -1)
		{
			this.m_Character = 0;
		}
		GameServer.LoadServerTime(this.LoadServerTime);
		this.m_NewAttackSlideEffectMax = 0;
		this.m_NewAttackTouchEffectMax = 0;
		// A localization lookup that returns its own key means the entry is absent, so the server
		// buff state is left untouched. If the entry is present, a malformed start or end date
		// makes Convert.ToDateTime throw.
		if (TextLocalization.Language.text("ServerBuffStart") != "ServerBuffStart")
		{
			DateTime _start = Convert.ToDateTime(TextLocalization.Language.text("ServerBuffStart"));
			DateTime _end = Convert.ToDateTime(TextLocalization.Language.text("ServerBuffEnd"));
			// Both bounds are exclusive. Outside the window every buff multiplier is reset to
			// zero, so a buff from an earlier run does not persist.
			if (GameServer.ServerTime > _start && GameServer.ServerTime < _end)
			{
				this.m_Clontrol.m_ServerBuffBtn.SetActive(true);
				if (TextLocalization.Language.text("ServerBuffDMG") != "ServerBuffDMG")
				{
					HeroForm.instance.m_DamageServerBuff = double.Parse(TextLocalization.Language.text("ServerBuffDMG"));
				}
				if (TextLocalization.Language.text("ServerBuffCoin") != "ServerBuffCoin")
				{
					HeroForm.instance.m_AddCoinServerBuff = double.Parse(TextLocalization.Language.text("ServerBuffCoin"));
				}
				if (TextLocalization.Language.text("ServerBuffReward") != "ServerBuffReward")
				{
					HeroForm.instance.m_RewardServerBuff = int.Parse(TextLocalization.Language.text("ServerBuffReward"));
				}
			}
			else
			{
				this.m_Clontrol.m_ServerBuffBtn.SetActive(false);
				HeroForm.instance.m_DamageServerBuff = 0.0;
				HeroForm.instance.m_AddCoinServerBuff = 0.0;
				HeroForm.instance.m_RewardServerBuff = 0;
			}
		}
		PetForm.CheckPetEX();
		EquipmentForm.CheckInitEM();
		SoulEquipmentForm.CheckInitSolEm();
		this.m_DailyBossUI.Init();
		if (TextLocalization.Language.text("notAdLevel") != "notAdLevel")
		{
			// int.TryParse writes 0 to the field when the text is not a number, so a bad entry
			// disables the value rather than keeping the previous one.
			int.TryParse(TextLocalization.Language.text("notAdLevel"), out this.m_NotAdLevel);
		}
		if (TextLocalization.Language.text("notAdProbability") != "notAdProbability")
		{
			int.TryParse(TextLocalization.Language.text("notAdProbability"), out this.m_NotAdProbability);
		}
		this.m_Clontrol.m_CharacterSkillField.OpenUI();
		this.m_Clontrol.m_CharacterSkillField.m_HeroReItem.SetItem((int)HeroForm.instance.m_CharacterLV);
		// GetAFHave(i, 0) returns text that must parse as an int. m_AFItem needs at least as many
		// slots as the artifacts owned, or this indexing fails.
		for (int i = 0; i < ArtifactForm.instance.GetAFHaveCount(); i++)
		{
			this.m_Clontrol.m_ArtifactField.m_AFItem[i].SetInfo(int.Parse(ArtifactForm.instance.GetAFHave(i, 0)));
		}
		for (int j = 0; j < this.m_Clontrol.m_CharacterSkillField.m_HeroSkillItem.Length; j++)
		{
			this.m_Clontrol.m_CharacterSkillField.m_HeroSkillItem[j].SetItem(this.m_Character, (int)HeroForm.instance.m_CharacterLV, HeroSkillForm.GetSkillLv(j), (double)PXSave.instance.coin);
		}
		for (int k = 0; k < this.m_Clontrol.m_HeroSkill.Length; k++)
		{
			this.m_Clontrol.m_HeroSkill[k].SetSkill(this.m_Character);
		}
		this.m_Clontrol.m_FriendSkill.SetSkill();
		this.m_Clontrol.m_GuildSkill.SetSkill();
		for (int l = 0; l < this.m_Clontrol.m_SummonPetField.m_Item.Length; l++)
		{
			this.m_Clontrol.m_SummonPetField.m_Item[l].SetItem(PetForm.GetLv(l), PetForm.GetPetState(l), PetForm.GetEvolution(l));
		}
		this.m_Clontrol.m_CharacterSkillField.m_HeroItem.SetItem(this.m_Character, (int)HeroForm.instance.m_CharacterLV);
		PXHUD.instance.AllUpdateHUD();
		if (this.m_ItemPetUPWeapon > 0)
		{
			this.m_Clontrol.m_PetWeaponBtn.SetActive(true);
		}
		else
		{
			this.m_Clontrol.m_PetWeaponBtn.SetActive(false);
		}
		this.m_DailyBossUpdate = 0;
		// Copies the server's daily-boss kill count into the save before LoginGame picks the daily
		// boss button sprite from it.
		PXSave.instance.DailyBoss = GameServer.Achieve["KillDayBoss"].AsInt;
		this.m_Clontrol.m_DailyBossBtn.SetActive(true);
		this.m_isRank = GameServer.playerStats["pstate"].AsInt;
		this.m_RankisStart = GameServer.playerStats["pstop"].AsInt;
		// The rank button shows only when the server reports the event as started and the player
		// has reincarnated at least once. Even then it stays hidden inside a week or activity boss
		// scene.
		if (this.m_RankisStart == 1 && PXSave.instance.ReincarnCount > 0.0)
		{
			this.m_Clontrol.m_RankBtn.GetComponent<UISprite>().spriteName = "DayBattle";
			if (!this.m_WeekOrActivityBossScene)
			{
				this.m_Clontrol.m_RankBtn.SetActive(true);
			}
		}
		else
		{
			this.m_Clontrol.m_RankBtn.SetActive(false);
		}
		PXHUD.instance.OfflineAttackPanel.Init();
		// The offline-coin button appears only when a real offline timestamp has been saved and at
		// least one pet is owned. It is never hidden here.
		if (PXSave.instance.OfflineTime.Year >= 2017 && this.m_PetCount > 0)
		{
			this.m_Clontrol.m_OfflineCoinBtn.SetActive(true);
		}
		// Each 100 of m_Level_SD removes one point from the ten needed to reach a boss. For
		// example, 250 gives 10 - 2 = 8.
		this.m_LevelPointMax = 10 - (int)(ArtifactForm.instance.m_Level_SD / 100f);
		// Saved progress can exceed a cap that has since shrunk. For example, with a cap of 7 and
		// 8 saved points, the points become 6 and the boss button is offered instead of forcing a
		// boss. m_isType is 0 on both branches, so a session always opens on a normal monster.
		if (this.m_LevelPoint >= this.m_LevelPointMax)
		{
			PXSave.instance.IsKillBoss = true;
			this.m_LevelPoint = this.m_LevelPointMax - 1;
			this.m_isType = 0;
			this.m_Clontrol.m_BossBut.SetActive(true);
		}
		else
		{
			this.m_isType = 0;
		}
		int intNowLv = (int)(PXSave.instance.NowLevel + 1);
		// Five levels share a scene and scenes repeat in groups of ten. For example, NowLevel 57
		// gives 57 / 5 = 11 and 11 % 10 = 1.
		int _scenes = (int)PXSave.instance.NowLevel / 5 % 10;
		base.StartCoroutine(this.LoginGame(_scenes, intNowLv));
	}

	/// <summary>
	/// Each setup step advances the loading bar by a random amount inside a fixed band. The event
	/// image download fills 40 to 90 percent in proportion to its progress. The steps must run in
	/// order, because the monster spawn and HUD slide-in come only after the scene has faded in.
	/// </summary>
	private IEnumerator LoginGame(int i_scenes, int i_level)
	{
		this.m_LevelSceneBG.LoadLevel();
		Loading.ShowProgress(UnityEngine.Random.Range(0f, 11f) / 100f);
		yield return new WaitForSeconds(0.1f);
		this.BakemonoInit();
		Loading.ShowProgress(UnityEngine.Random.Range(11f, 21f) / 100f);
		yield return new WaitForSeconds(0.1f);
		this.m_BakemonoType = 0;
		Loading.ShowProgress(UnityEngine.Random.Range(21f, 31f) / 100f);
		yield return new WaitForSeconds(0.1f);
		this.m_LevelBakemono.BakemonoInit(i_scenes, this.m_BakemonoType);
		Loading.ShowProgress(UnityEngine.Random.Range(31f, 41f) / 100f);
		yield return new WaitForSeconds(0.1f);
		WWW www = new WWW(PXHUD.instance.EventPanels.m_URL + "?lang=" + SystemSettings.SettingData.instance.language);
		while (www.progress < 1f)
		{
			Loading.ShowProgress(0.4f + www.progress * 0.5f);
			yield return new WaitForEndOfFrame();
		}
		PXHUD.instance.EventPanels.Init(www.texture);
		www.Dispose();
		// A kill count of 0 picks sprite 0 and a count of 5 picks sprite 4. For counts 1 to 4, the
		// sprite is one step lower once the first daily task is achieved, so count 3 shows
		// DayBoss2.
		if (PXSave.instance.DailyBoss == 0.0)
		{
			this.m_Clontrol.m_DailyBossBtn.GetComponent<UISprite>().spriteName = "DayBoss0";
		}
		else if (PXSave.instance.DailyBoss > 0.0 && PXSave.instance.DailyBoss < 5.0)
		{
			this.m_Clontrol.m_DailyBossBtn.GetComponent<UISprite>().spriteName = ((!DailyBossTask.Daily[0].achieved) ? ("DayBoss" + PXSave.instance.DailyBoss.ToString()) : ("DayBoss" + (PXSave.instance.DailyBoss - 1.0).ToString()));
		}
		else if (PXSave.instance.DailyBoss == 5.0)
		{
			this.m_Clontrol.m_DailyBossBtn.GetComponent<UISprite>().spriteName = "DayBoss4";
		}
		Loading.ShowProgress(UnityEngine.Random.Range(91f, 95f) / 100f);
		yield return new WaitForSeconds(0.1f);
		// The label shows progress as "points / max". A boss on a level that is a multiple of five
		// is labelled POWER; any other boss is labelled MINI. For example, i_level 10 gives POWER.
		if (this.m_isType != 2)
		{
			this.m_Clontrol.m_LevelPointLabel.text = this.m_LevelPoint + " / " + this.m_LevelPointMax;
			this.m_Clontrol.m_LevelLabel.text = ((int)(PXSave.instance.NowLevel + 1)).ToString();
		}
		else if (this.m_isType == 2 && i_level % 5 != 0)
		{
			this.m_Clontrol.m_LevelPointLabel.text = "BOSS";
			this.m_Clontrol.m_LevelLabel.text = "MINI";
		}
		else if (this.m_isType == 2 && i_level % 5 == 0)
		{
			this.m_Clontrol.m_LevelPointLabel.text = "BOSS";
			this.m_Clontrol.m_LevelLabel.text = "POWER";
		}
		Loading.ShowProgress(1f);
		float _color = Mathf.Min(this.m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime, 1f);
		// Each fixed step moves the overlay alpha ten percent of the way to 1, capped at 1. The
		// monster coroutine starts only after the overlay is opaque and the loading screen is
		// hidden. The overlay then fades out at half of deltaTime per step.
		while (_color != 1f)
		{
			_color = Mathf.Min(Mathf.Lerp(this.m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime, 1f, 0.1f), 1f);
			this.m_LevelSceneBG.m_Reflective.color = new Color(_color, _color, _color, _color);
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(0.1f);
		Loading.Hide();
		base.StartCoroutine(this.NextBakemono(this.m_isType));
		while (_color != 0f)
		{
			_color = Mathf.Max(this.m_LevelSceneBG.m_Reflective.color.a - Time.deltaTime * 0.5f, 0f);
			this.m_LevelSceneBG.m_Reflective.color = new Color(_color, _color, _color, _color);
			yield return new WaitForFixedUpdate();
		}
		for (int i = 0; i < this.m_Pet.Length; i++)
		{
			// Pets in state 1 or 2 are shown at once. A pet in state 3 has its panel item
			// refreshed with the time left until its reborn time, taken from the server clock as
			// hours:minutes:seconds, and a RebornPet coroutine is started for it. Pets in any
			// other state are skipped without waiting a frame.
			if (PetForm.GetPetState(i) == 1 || PetForm.GetPetState(i) == 2)
			{
				this.m_Pet[i].OpenPet(1);
			}
			else if (PetForm.GetPetState(i) == 3)
			{
				DateTime _reborntime = Convert.ToDateTime(PetForm.GetRebornTime(i));
				TimeSpan _all = _reborntime.Subtract(GameServer.ServerTime);
				int _hh = _all.Hours;
				int _mm = _all.Minutes;
				int _ss = _all.Seconds;
				this.m_Clontrol.m_SummonPetField.m_Item[i].SetItem(PetForm.GetLv(i), PetForm.GetPetState(i), PetForm.GetEvolution(i));
				this.m_Clontrol.m_SummonPetField.m_Item[i].m_BtnText.text = _hh + ":" + _mm + ":" + _ss;
				base.StartCoroutine(this.RebornPet());
			}
			else
			{
				continue;
			}
			yield return new WaitForEndOfFrame();
		}
		Vector3 _Pos = Vector3.zero;
		// The newer screen ratios pull the top and bottom UI in by 100 or 80 units. The loop moves
		// each panel 20 percent of the way to its target per fixed step. It ends once the top
		// panel's integer y reaches the target or the bottom panel's y is no longer below _Pos.y.
		if (this.m_Screen == PxTapGameControl.ScreenRatio.NewMobile1)
		{
			_Pos = new Vector3(0f, 100f, 0f);
		}
		else if (this.m_Screen == PxTapGameControl.ScreenRatio.NewMobile2)
		{
			_Pos = new Vector3(0f, 80f, 0f);
		}
		else
		{
			_Pos = new Vector3(0f, 0f, 0f);
		}
		int _TopY = (int)Mathf.Max(this.m_Clontrol.m_TopUI.localPosition.y, _Pos.y);
		int _BotY = (int)Mathf.Min(this.m_Clontrol.m_BotUI.localPosition.y, -_Pos.y);
		while (_TopY > _Pos.y && _BotY < _Pos.y)
		{
			_TopY = (int)Mathf.Max(this.m_Clontrol.m_TopUI.localPosition.y, _Pos.y);
			_BotY = (int)Mathf.Min(this.m_Clontrol.m_BotUI.localPosition.y, -_Pos.y);
			this.m_Clontrol.m_TopUI.localPosition = Vector3.Lerp(new Vector3(0f, _TopY, 0f), new Vector3(0f, _Pos.y, 0f), 0.2f);
			this.m_Clontrol.m_BotUI.localPosition = Vector3.Lerp(new Vector3(0f, _BotY, 0f), new Vector3(0f, -_Pos.y, 0f), 0.2f);
			yield return new WaitForFixedUpdate();
		}
		PXHUD.instance.FinishCheckin();
		// Only the first uncollected tutorial trophy is opened; later ones wait for another
		// session.
		for (int i = 0; i < NewAtvice.TeachTrophy.Length; i++)
		{
			if (!NewAtvice.TeachTrophy[i].collected)
			{
				TeachTask.Open(NewAtvice.TeachTrophy[i].TrophyName, i);
				break;
			}
		}
		base.StartCoroutine(this.FlyRewardShow());
		base.StartCoroutine(this.ServerSave());
		base.StartCoroutine(this.DpsUpdate());
		yield break;
	}

	/// <summary>
	/// Advances one point per defeated monster up to the artifact-adjusted cap. NowLevel is never
	/// raised past 3499. When the point already equals the cap and the stored max is unchanged, the
	/// level goes up and the points reset. When the stored max differs from the cap, the point
	/// stays at the cap, so the boss is fought again instead of the level advancing.
	/// </summary>
	private void OnNextLevel()
	{
		this.m_TouchPanel.SetActive(false);
		this.m_Clontrol.m_BossBut.SetActive(false);
		this.m_isType = 0;
		if (this.m_LevelPoint == 10 - (int)(ArtifactForm.instance.m_Level_SD / 100f) && PXSave.instance.NowLevel < 3499)
		{
			if (this.m_LevelPointMax != 10 - (int)(ArtifactForm.instance.m_Level_SD / 100f))
			{
				this.m_LevelPoint = 10 - (int)(ArtifactForm.instance.m_Level_SD / 100f);
			}
			else
			{
				PXSave.instance.NowLevel += 1;
				this.m_LevelPoint = 0;
			}
		}
		else if (this.m_LevelPoint < 10 - (int)(ArtifactForm.instance.m_Level_SD / 100f) && PXSave.instance.NowLevel < 3499)
		{
			this.m_LevelPoint++;
		}
		else if (this.m_LevelPoint > 10 - (int)(ArtifactForm.instance.m_Level_SD / 100f) && PXSave.instance.NowLevel < 3499)
		{
			this.m_LevelPoint = 10 - (int)(ArtifactForm.instance.m_Level_SD / 100f);
		}
		else
		{
			PXSave.instance.NowLevel = 3499;
			this.m_LevelPoint = 0;
		}
		// The cap is recomputed after the update, so an artifact change applies from the next
		// monster. A point equal to the cap makes the next spawn a boss.
		this.m_LevelPointMax = 10 - (int)(ArtifactForm.instance.m_Level_SD / 100f);
		if (this.m_LevelPoint == this.m_LevelPointMax)
		{
			this.m_isType = 2;
		}
		else
		{
			this.m_isType = 0;
		}
		int intNowLv = (int)(PXSave.instance.NowLevel + 1);
		// The first point of every fifth level (NowLevel 10, 15 and so on) goes through
		// ExChangeWait to change scene. For NowLevel 10 the scene is 10 / 5 % 10 = 2. Other
		// advances spawn the next monster directly.
		int _bg = (int)PXSave.instance.NowLevel % 5;
		int _scenes = (int)PXSave.instance.NowLevel / 5 % 10;
		if (this.m_isType != 2)
		{
			this.m_Clontrol.m_LevelPointLabel.text = (((int)PXSave.instance.NowLevel != 3499) ? (this.m_LevelPoint + " / " + this.m_LevelPointMax) : "MaxLevel");
			this.m_Clontrol.m_LevelLabel.text = ((int)(PXSave.instance.NowLevel + 1)).ToString();
		}
		else if (this.m_isType == 2 && intNowLv % 5 != 0)
		{
			this.m_Clontrol.m_LevelPointLabel.text = "BOSS";
			this.m_Clontrol.m_LevelLabel.text = "MINI";
		}
		else if (this.m_isType == 2 && intNowLv % 5 == 0)
		{
			this.m_Clontrol.m_LevelPointLabel.text = "BOSS";
			this.m_Clontrol.m_LevelLabel.text = "POWER";
		}
		if (_bg == 0 && this.m_LevelPoint == 0)
		{
			base.StartCoroutine(this.ExChangeWait(_scenes, intNowLv));
		}
		else
		{
			base.StartCoroutine(this.NextBakemono(this.m_isType));
		}
	}

	/// <summary>
	/// Retrying from the results panel checks tickets against that panel for both boss kinds. The
	/// HP reset reply is then handled by OnUpdateBossHP.
	/// </summary>
	public void OnKeepEnterWeekClick(GameObject go)
	{
		if (this.m_WeekBossResultsUI.m_CP < this.m_WeekBossResultsUI.m_UseCP)
		{
			this.m_WeekBossResultsUI.TipBuyCPItem();
		}
		else
		{
			Loading.WaitShow();
			if (this.m_WeekOrActivity == 0)
			{
				this.m_WeekBossUI.ResetBossHP();
			}
			else
			{
				this.m_ActivityBossUI.ResetBossHP();
			}
		}
	}

	/// <summary>
	/// Server reply to the HP reset. On error, the player is asked to resume, which sends the reset
	/// again. On success, the player is asked to confirm the ticket cost, which is read from the
	/// weekly results panel for both boss kinds.
	/// </summary>
	public void OnUpdateBossHP(string err, string message)
	{
		if (err != null)
		{
			Loading.Hide();
			ConfirmationWindow.Create(TextLocalization.Language.text("confirmResumeGame"), delegate(bool value)
			{
				if (!value)
				{
					return;
				}
				Loading.WaitShow();
				if (this.m_WeekOrActivity == 0)
				{
					this.m_WeekBossUI.ResetBossHP();
				}
				else
				{
					this.m_ActivityBossUI.ResetBossHP();
				}
			});
		}
		else
		{
			Loading.Hide();
			if (this.m_WeekOrActivity == 0)
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("cohtap813").Replace("[cp]", this.m_WeekBossResultsUI.m_UseCP.ToString()), this.CheckWBChallenge);
			}
			else
			{
				ConfirmationWindow.Create(TextLocalization.Language.text("cohtap813").Replace("[cp]", this.m_WeekBossResultsUI.m_UseCP.ToString()), this.CheckABChallenge);
			}
		}
	}

	/// <summary>
	/// m_WeekOrActivity is set before the ticket check so that later replies and retries route to
	/// the weekly boss UI.
	/// </summary>
	private void OnEnterWeekClick(GameObject go)
	{
		this.m_WBKill = true;
		this.m_WeekOrActivity = 0;
		if (this.m_WeekBossUI.m_CP < this.m_WeekBossUI.m_UseCP)
		{
			this.m_WeekBossUI.TipBuyCPItem();
		}
		else
		{
			this.m_TouchPanel.SetActive(false);
			ConfirmationWindow.Create(TextLocalization.Language.text("cohtap813").Replace("[cp]", this.m_WeekBossUI.m_UseCP.ToString()), this.CheckWBChallenge);
		}
	}

	private void CheckWBChallenge(bool value)
	{
		// The confirmation is ignored when neither the results panel is open nor a monster is
		// present. Declining gives touch input back, and accepting runs LoadWeekBossScene through
		// the connectivity check.
		if (!this.m_WeekBossResultsUI.gameObject.activeInHierarchy && this.m_NowBakemono == null)
		{
			return;
		}
		if (!value)
		{
			this.m_TouchPanel.SetActive(true);
		}
		else
		{
			GameServer.Internetconnection(this.LoadWeekBossScene);
		}
	}

	private void LoadWeekBossScene()
	{
		// The guard stops the setup from running twice while a week, activity or daily boss scene
		// is active. Normal HUD buttons and the bottom UI are hidden, and all skill and buff
		// timers are stopped before the fight.
		if (!this.m_WeekOrActivityBossScene && !this.m_DailyBossScene)
		{
			this.m_TouchPanel.SetActive(false);
			this.m_isType = 2;
			this.m_isPlayBoss = false;
			this.m_WeekOrActivityBossScene = true;
			this.m_isReward = false;
			this.m_Clontrol.m_BossBut.SetActive(false);
			if (this.m_Clontrol.m_RankBtn.activeInHierarchy)
			{
				this.m_Clontrol.m_RankBtn.SetActive(false);
			}
			this.m_Clontrol.m_DailyBossBtn.SetActive(false);
			this.m_Clontrol.m_ServerBuffBtn.SetActive(false);
			this.m_Clontrol.m_PetWeaponBtn.SetActive(false);
			this.m_Clontrol.m_FriendBtn.SetActive(false);
			this.m_Clontrol.m_DailyBtn.SetActive(false);
			this.m_Clontrol.m_TrophyBtn.SetActive(false);
			this.m_Clontrol.m_SettingBtn.SetActive(false);
			this.m_Clontrol.m_LeaderboardBtn.SetActive(false);
			this.m_Clontrol.m_BotUI.gameObject.SetActive(false);
			this.m_Clontrol.m_BakemonoHPUI.SetActive(false);
			for (int i = 0; i < this.m_Clontrol.m_HeroSkill.Length; i++)
			{
				this.m_Clontrol.m_HeroSkill[i].SkillOrBuffStop(false);
			}
			this.m_Clontrol.m_FriendSkill.SkillOrBuffStop(false);
			this.m_Clontrol.m_GuildSkill.SkillOrBuffStop(false);
			// For selected bosses 3 to 5, a three-day window from server time is started only if
			// the previous window has ended, so a running window is not extended.
			if (this.m_WeekBossUI.m_SelectBoss == 3)
			{
				if (GameServer.ServerTime > PXSave.instance.WeekBoss_SSRTime)
				{
					PXSave.instance.WeekBoss_SSRTime = GameServer.ServerTime.AddDays(3.0);
				}
			}
			else if (this.m_WeekBossUI.m_SelectBoss == 4)
			{
				if (GameServer.ServerTime > PXSave.instance.WeekBoss_URTime)
				{
					PXSave.instance.WeekBoss_URTime = GameServer.ServerTime.AddDays(3.0);
				}
			}
			else if (this.m_WeekBossUI.m_SelectBoss == 5 && GameServer.ServerTime > PXSave.instance.WeekBoss_LGTime)
			{
				PXSave.instance.WeekBoss_LGTime = GameServer.ServerTime.AddDays(3.0);
			}
			base.StartCoroutine(this.EnterWeekBoss(this.m_isType));
		}
	}

	/// <summary>
	/// m_WeekOrActivity is set to 1 here, so OnUpdateBossHP and retries route to the activity boss
	/// UI.
	/// </summary>
	private void OnEnterActivityClick(GameObject go)
	{
		this.m_WBKill = true;
		this.m_WeekOrActivity = 1;
		if (this.m_ActivityBossUI.m_CP < this.m_ActivityBossUI.m_UseCP)
		{
			this.m_ActivityBossUI.TipBuyCPItem();
		}
		else
		{
			this.m_TouchPanel.SetActive(false);
			ConfirmationWindow.Create(TextLocalization.Language.text("cohtap813").Replace("[cp]", this.m_ActivityBossUI.m_UseCP.ToString()), this.CheckABChallenge);
		}
	}

	/// <summary>
	/// Works like CheckWBChallenge, and the same results panel and monster test applies to activity
	/// bosses.
	/// </summary>
	private void CheckABChallenge(bool value)
	{
		if (!this.m_WeekBossResultsUI.gameObject.activeInHierarchy && this.m_NowBakemono == null)
		{
			return;
		}
		if (!value)
		{
			this.m_TouchPanel.SetActive(true);
		}
		else
		{
			GameServer.Internetconnection(this.LoadActivityBossScene);
		}
	}

	/// <summary>
	/// Mirrors LoadWeekBossScene but records windows in the activity boss times. It starts the same
	/// EnterWeekBoss coroutine.
	/// </summary>
	private void LoadActivityBossScene()
	{
		if (!this.m_WeekOrActivityBossScene && !this.m_DailyBossScene)
		{
			this.m_TouchPanel.SetActive(false);
			this.m_isType = 2;
			this.m_isPlayBoss = false;
			this.m_WeekOrActivityBossScene = true;
			this.m_isReward = false;
			this.m_Clontrol.m_BossBut.SetActive(false);
			if (this.m_Clontrol.m_RankBtn.activeInHierarchy)
			{
				this.m_Clontrol.m_RankBtn.SetActive(false);
			}
			this.m_Clontrol.m_DailyBossBtn.SetActive(false);
			this.m_Clontrol.m_ServerBuffBtn.SetActive(false);
			this.m_Clontrol.m_PetWeaponBtn.SetActive(false);
			this.m_Clontrol.m_FriendBtn.SetActive(false);
			this.m_Clontrol.m_DailyBtn.SetActive(false);
			this.m_Clontrol.m_TrophyBtn.SetActive(false);
			this.m_Clontrol.m_SettingBtn.SetActive(false);
			this.m_Clontrol.m_LeaderboardBtn.SetActive(false);
			this.m_Clontrol.m_BotUI.gameObject.SetActive(false);
			this.m_Clontrol.m_BakemonoHPUI.SetActive(false);
			for (int i = 0; i < this.m_Clontrol.m_HeroSkill.Length; i++)
			{
				this.m_Clontrol.m_HeroSkill[i].SkillOrBuffStop(false);
			}
			this.m_Clontrol.m_FriendSkill.SkillOrBuffStop(false);
			this.m_Clontrol.m_GuildSkill.SkillOrBuffStop(false);
			// For selected bosses 3 to 5, a new three-day window from server time is set only
			// after the stored one has passed.
			if (this.m_ActivityBossUI.m_SelectBoss == 3)
			{
				if (GameServer.ServerTime > PXSave.instance.ActivityBoss_SSRTime)
				{
					PXSave.instance.ActivityBoss_SSRTime = GameServer.ServerTime.AddDays(3.0);
				}
			}
			else if (this.m_ActivityBossUI.m_SelectBoss == 4)
			{
				if (GameServer.ServerTime > PXSave.instance.ActivityBoss_URTime)
				{
					PXSave.instance.ActivityBoss_URTime = GameServer.ServerTime.AddDays(3.0);
				}
			}
			else if (this.m_ActivityBossUI.m_SelectBoss == 5 && GameServer.ServerTime > PXSave.instance.ActivityBoss_LGTime)
			{
				PXSave.instance.ActivityBoss_LGTime = GameServer.ServerTime.AddDays(3.0);
			}
			base.StartCoroutine(this.EnterWeekBoss(this.m_isType));
		}
	}
}
