/*
 * Runs the boss and monster flow of the tap battle: bringing in a daily boss, sending it away,
 * giving up or going back to a level boss, and spawning the next monster with its HP and coin
 * reward. EnterDailyBoss replaces m_NowBakemono with a daily boss through an entrance animation
 * and starts the "BossTime" coroutine. OnExitDailyClick and ExitDailyBoss walk it off and pass
 * control to NextBakemono. OnBossButClick either walks the current monster off and calls
 * OnNextLevel, or keeps the level boss in m_NotKillBoss and goes through OverBoss and TimeOverBoss
 * back to NextBakemono. All of these share m_NowBakemono, m_isType, m_BossHP, m_AllBossHP and
 * m_BossMoney, and NextBakemono does not spawn while m_isEranBossSOL is set.
 */
using System;
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;
public partial class PxTapGameControl : MonoBehaviour
{
	/// <summary>
	/// Coroutine that swaps the current monster for a daily boss. It grows a shadow effect, drops
	/// the boss into place, spins the old monster away, then sets up HP, coins, labels and the boss
	/// timer before touch input comes back.
	/// </summary>
	private IEnumerator EnterDailyBoss(int i_type)
	{
		WoolControl.Set(0f);
		// The save counter wraps with modulo, so any count picks a boss. For example, a count of 7
		// with 3 daily bosses gives index 1.
		Bakemono _NowShowBoss = m_LevelBakemono.m_DailyBoss[(int)PXSave.instance.DailyBoss % m_LevelBakemono.m_DailyBoss.Length];
		m_isPlayBoss = true;
		_NowShowBoss.transform.localScale = _NowShowBoss.m_BossSize;
		_NowShowBoss.SetAnim(Bakemono.SheepState.Feed);
		_NowShowBoss.SetSheepAlphaCurve(1f);
		GFXS _BossEffect = ObjectPool.instance.GetObj<GFXS>("ShadowBoss");
		if (_BossEffect != null)
		{
			_BossEffect.SetScale(Vector3.zero);
			_BossEffect.SetOpen(m_NowBakemono.transform.position);
		}
		float _Size = _NowShowBoss.m_BossSize.x;
		// The effect grows by 0.65 units per second of frame time. A boss size of 2 takes about
		// 3.1 seconds to reach.
		for (float i = 0f; i < _Size; i += Time.deltaTime * 0.65f)
		{
			i = Mathf.Min(_Size, i);
			if (_BossEffect != null)
			{
				_BossEffect.SetScale(new Vector3(i, i, i));
			}
			yield return new WaitForFixedUpdate();
		}
		m_NowBakemono.SetAnim(Bakemono.SheepState.Shock);
		MasterAudio.PlaySoundAndForget("BossShow");
		yield return new WaitForSeconds(0.9f);
		m_NowBakemono.SetAnim(Bakemono.SheepState.Idel);
		_NowShowBoss.transform.position = new Vector3(0f, 25f, 0f);
		_NowShowBoss.Open();
		// MoveTowards lands exactly on its target once within one step, so the distance reaches 0
		// and the loop ends. The speed is 45 units per second.
		while (Vector3.Distance(_NowShowBoss.transform.localPosition, _NowShowBoss.m_FixedPos) > 0f)
		{
			_NowShowBoss.transform.localPosition = Vector3.MoveTowards(_NowShowBoss.transform.position, _NowShowBoss.m_FixedPos, 45f * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		MasterAudio.PlaySoundAndForget("WeekBossShow");
		Wobble();
		if (_BossEffect != null)
		{
			_BossEffect.SetClose();
		}
		// The old monster moves at 40 units per second toward (-25, 15, 0) while it scales up and
		// spins. Progress is 1 minus the remaining distance over the starting distance. At scale
		// 1, _MaxSize is 5, so the size goes from 1 at the start to 1 + 4 = 5 on arrival. The spin
		// per frame rises from 0 to 500 degrees. If the monster already sits on the target, the
		// loop never runs, so _MaxDis is never used as a divisor.
		float _MaxSize = m_NowBakemono.transform.localScale.x * 5f;
		float _MaxDis = Vector3.Distance(m_NowBakemono.transform.localPosition, new Vector3(-25f, 15f, 0f));
		while (Vector3.Distance(m_NowBakemono.transform.localPosition, new Vector3(-25f, 15f, 0f)) > 0f)
		{
			float _nowSize = _MaxSize / 5f + (_MaxSize - 1f) * (1f - Vector3.Distance(m_NowBakemono.transform.localPosition, new Vector3(-25f, 15f, 0f)) / _MaxDis);
			m_NowBakemono.transform.localPosition = Vector3.MoveTowards(m_NowBakemono.transform.position, new Vector3(-25f, 15f, 0f), 40f * Time.deltaTime);
			m_NowBakemono.transform.localScale = new Vector3(_nowSize, _nowSize, _nowSize);
			m_NowBakemono.transform.Rotate(new Vector3(0f, 0f, 500f * (1f - Vector3.Distance(m_NowBakemono.transform.localPosition, new Vector3(-25f, 15f, 0f)) / _MaxDis)));
			yield return new WaitForEndOfFrame();
		}
		// Clears the spin so the monster closes with no leftover rotation.
		m_NowBakemono.transform.localRotation = default(Quaternion);
		yield return new WaitForEndOfFrame();
		if (m_NowBakemono != null)
		{
			m_NowBakemono.Close();
		}
		yield return new WaitForSeconds(0.5f);
		// From here m_NowBakemono is the daily boss, so the timer and later hits act on it.
		m_NowBakemono = _NowShowBoss;
		// The artifact adds a percentage to the base time. For example, 30 with m_BossTime_AD of
		// 20 gives 36.
		m_BossTimeCount = m_BossTim * (1f + ArtifactForm.instance.m_BossTime_AD / 100f);
		m_Clontrol.m_BossTimeBar.fillAmount = 1f;
		m_Clontrol.m_BossTimeTxtObj.SetActive(true);
		m_Clontrol.m_BakemonoName.text = TextLocalization.Language.text(m_NowBakemono.name);
		// The lookup returns the key itself when it has no entry, and the factor then falls back
		// to 1. A value that does not parse leaves the factor at 0, because TryParse writes 0 on
		// failure.
		if (TextLocalization.Language.text("MonsterHpX") != "MonsterHpX")
		{
			double.TryParse(TextLocalization.Language.text("MonsterHpX"), out m_BakemonoHpX);
		}
		else
		{
			m_BakemonoHpX = 1.0;
		}
		if (TextLocalization.Language.text("MonsterHpY") != "MonsterHpY")
		{
			double.TryParse(TextLocalization.Language.text("MonsterHpY"), out m_BakemonoHpY);
		}
		else
		{
			m_BakemonoHpY = 1.0;
		}
		if (TextLocalization.Language.text("MonsterHpZ") != "MonsterHpZ")
		{
			double.TryParse(TextLocalization.Language.text("MonsterHpZ"), out m_BakemonoHpZ);
		}
		else
		{
			m_BakemonoHpZ = 1.0;
		}
		// HP is 18.5·X·(1.57·Y)^min(L+11,156)·(1.17·Z)^max(0,L−145), where L is DailyBossHPLevel.
		// The first exponent stops at L = 145, which is where the second starts, so growth goes on
		// at 1.17 per level. At L = 0 with all factors 1, this is 18.5·1.57^11, about 2643.
		m_BossHP = 18.5 * m_BakemonoHpX * Math.Pow(1.57 * m_BakemonoHpY, Math.Min(PXSave.instance.DailyBossHPLevel + 11, 156)) * Math.Pow(1.17 * m_BakemonoHpZ, Math.Max(0, PXSave.instance.DailyBossHPLevel - 145));
		m_AllBossHP = m_BossHP;
		// The coin rate is 0.02 + 0.00045 per level, with the level capped at 150. At L = 0 the
		// rate is 0.02045, so about 2643 HP gives ceil(54.05) = 55 coins.
		m_BossMoney = Math.Ceiling(m_AllBossHP * (0.02 + 0.00045 * Mathf.Min(PXSave.instance.DailyBossHPLevel + 1, 150)));
		m_Clontrol.m_BakemonoHP.text = ACValue.instance.SetString(m_BossHP) + " HP";
		m_Clontrol.m_BakemonoHPBar.fillAmount = 1f;
		_NowShowBoss.SetData(i_type, m_BossHP, m_BossMoney);
		m_Clontrol.m_LevelPointLabel.text = "Boss";
		m_Clontrol.m_LevelLabel.text = "Daily";
		m_BossAttackCount = 0;
		m_NewAttackSlideShowTime = 0f;
		StartCoroutine("BossTime");
		yield return new WaitForSeconds(0.1f);
		m_Clontrol.m_BakemonoHPUI.SetActive(true);
		m_Clontrol.m_ExitDailyBut.SetActive(true);
		if (!m_isEditEM)
		{
			m_TouchPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Acts only while the daily boss scene is active. Otherwise it only hides the exit button.
	/// </summary>
	private void OnExitDailyClick(GameObject i_go)
	{
		if (m_DailyBossScene)
		{
			// Any slide-attack effect still out is closed and its counters are zeroed, so it does
			// not carry over to the next monster.
			if ((int)m_NewAttackSlideEffectMax > 0)
			{
				NewAttackSlideEffect _newAttackEffect = ObjectPool.instance.GetObj<NewAttackSlideEffect>("SlideAttack1");
				_newAttackEffect.Close();
				m_NewAttackSlideEffectMax = 0;
				m_NewAttackSlideShowTime = 0f;
			}
			m_isKillPet = false;
			m_DailyBossScene = false;
			m_TouchPanel.SetActive(false);
			m_isPlayBoss = false;
			m_Clontrol.m_BakemonoHPUI.GetComponent<UIWidget>().alpha = 0f;
			m_Clontrol.m_ExitDailyBut.SetActive(false);
			// If the level points are full, the next spawn is type 2, the level boss. Otherwise it
			// is type 0, an ordinary monster.
			if (m_LevelPoint == m_LevelPointMax)
			{
				m_isType = 2;
			}
			else
			{
				m_isType = 0;
			}
			// Every five levels map to one of ten scene indices. For example, NowLevel 23 gives 23
			// / 5 = 4, and 4 % 10 = 4.
			int i_scenes = (int)PXSave.instance.NowLevel / 5 % 10;
			// A time-over the timer is showing does not go on to its own exit.
			StopBossTime();
			StartCoroutine(ExitDailyBoss(i_scenes));
		}
		else
		{
			m_Clontrol.m_ExitDailyBut.SetActive(false);
		}
	}

	/// <summary>
	/// Walks the daily boss to m_BossExitPos while fading it out. The timer advances 0.3 per
	/// second, so this takes about 3.3 seconds. It then restores the level labels and spawns the
	/// next monster.
	/// </summary>
	private IEnumerator ExitDailyBoss(int i_scenes)
	{
		m_NowBakemono.Nigero();
		yield return new WaitForSeconds(0.1f);
		Vector3 _JibunPos = m_NowBakemono.transform.localPosition;
		for (float timer = 0f; timer <= 1f; timer += Time.deltaTime * 0.3f)
		{
			m_NowBakemono.transform.localPosition = Vector3.Lerp(_JibunPos, m_BossExitPos.transform.localPosition, timer);
			m_NowBakemono.SetSheepAlphaCurve(1f - timer);
			yield return new WaitForFixedUpdate();
		}
		if (m_NowBakemono != null)
		{
			m_NowBakemono.Close();
		}
		// A level boss that was given up earlier gets its return button back.
		if (PXSave.instance.IsKillBoss)
		{
			m_Clontrol.m_BossBut.SetActive(true);
		}
		int _level = (int)PXSave.instance.NowLevel + 1;
		// The labels follow the type chosen by OnExitDailyClick. Type 2 shows "BOSS MINI", or
		// "BOSS POWER" when the next level is a multiple of 5. For example, NowLevel 9 gives level
		// 10, which shows POWER.
		if (m_isType != 2)
		{
			m_Clontrol.m_LevelPointLabel.text = m_LevelPoint + " / " + m_LevelPointMax;
			m_Clontrol.m_LevelLabel.text = ((int)PXSave.instance.NowLevel + 1).ToString();
		}
		else if (m_isType == 2 && _level % 5 != 0)
		{
			m_Clontrol.m_LevelPointLabel.text = "BOSS";
			m_Clontrol.m_LevelLabel.text = "MINI";
		}
		else if (m_isType == 2 && _level % 5 == 0)
		{
			m_Clontrol.m_LevelPointLabel.text = "BOSS";
			m_Clontrol.m_LevelLabel.text = "POWER";
		}
		StartCoroutine(NextBakemono(m_isType));
		BeforeReportBattle();
	}

	/// <summary>
	/// Gives up the current level boss. IsKillBoss makes NextBakemono show the "Boss" return
	/// button. The level points drop to one below the maximum, and type 0 makes the next spawn an
	/// ordinary monster.
	/// </summary>
	private void OverBoss()
	{
		PXSave.instance.IsKillBoss = true;
		m_TouchPanel.SetActive(false);
		m_LevelPoint = m_LevelPointMax - 1;
		m_isType = 0;
		int i_scenes = (int)PXSave.instance.NowLevel / 5 % 10;
		StartCoroutine(TimeOverBoss(i_scenes));
	}

	/// <summary>
	/// Only a monster marked as a boss gets the exit walk. Any other monster goes straight on to
	/// the labels and the next spawn.
	/// </summary>
	private IEnumerator TimeOverBoss(int i_scenes)
	{
		if (m_NowBakemono.m_isBoss)
		{
			m_NowBakemono.Nigero();
			yield return new WaitForSeconds(0.1f);
			Vector3 _JibunPos = m_NowBakemono.transform.localPosition;
			for (float timer = 0f; timer <= 1f; timer += Time.deltaTime * 0.3f)
			{
				m_NowBakemono.transform.localPosition = Vector3.Lerp(_JibunPos, m_BossExitPos.transform.localPosition, timer);
				m_NowBakemono.SetSheepAlphaCurve(1f - timer);
				yield return new WaitForFixedUpdate();
			}
			if (m_NowBakemono != null)
			{
				m_NowBakemono.Close();
			}
		}
		int _level = (int)PXSave.instance.NowLevel + 1;
		// When reached through OverBoss, m_isType is 0, so the label shows points as, for example,
		// "9 / 10" when the maximum is 10.
		if (m_isType != 2)
		{
			m_Clontrol.m_LevelPointLabel.text = m_LevelPoint + " / " + m_LevelPointMax;
			m_Clontrol.m_LevelLabel.text = ((int)PXSave.instance.NowLevel + 1).ToString();
		}
		else if (m_isType == 2 && _level % 5 != 0)
		{
			m_Clontrol.m_LevelPointLabel.text = "BOSS";
			m_Clontrol.m_LevelLabel.text = "MINI";
		}
		else if (m_isType == 2 && _level % 5 == 0)
		{
			m_Clontrol.m_LevelPointLabel.text = "BOSS";
			m_Clontrol.m_LevelLabel.text = "POWER";
		}
		StartCoroutine(NextBakemono(m_isType));
	}

	/// <summary>
	/// Uses the same 3.3-second exit walk as ExitDailyBoss, then moves on with OnNextLevel.
	/// </summary>
	private IEnumerator BossGo()
	{
		m_NowBakemono.Nigero();
		yield return new WaitForSeconds(0.1f);
		Vector3 _JibunPos = m_NowBakemono.transform.localPosition;
		for (float timer = 0f; timer <= 1f; timer += Time.deltaTime * 0.3f)
		{
			m_NowBakemono.transform.localPosition = Vector3.Lerp(_JibunPos, m_BossExitPos.transform.localPosition, timer);
			m_NowBakemono.SetSheepAlphaCurve(1f - timer);
			yield return new WaitForFixedUpdate();
		}
		if (m_NowBakemono != null)
		{
			m_NowBakemono.Close();
		}
		OnNextLevel();
	}

	/// <summary>
	/// The button has two roles. If a boss was given up earlier, it sets m_isReturnBoss so that
	/// NextBakemono brings back m_NotKillBoss, and walks the current monster off. During a level
	/// boss, where the button reads "Exit", it gives up the boss.
	/// </summary>
	private void OnBossButClick(GameObject go)
	{
		m_TouchPanel.SetActive(false);
		m_Clontrol.m_BossBut.SetActive(false);
		m_Clontrol.m_BakemonoHPUI.GetComponent<UIWidget>().alpha = 0f;
		if (PXSave.instance.IsKillBoss)
		{
			m_isReturnBoss = true;
			PXSave.instance.IsKillBoss = false;
			StartCoroutine(BossGo());
			return;
		}
		if ((int)m_NewAttackSlideEffectMax >= 1)
		{
			NewAttackSlideEffect _newAttackEffect = ObjectPool.instance.GetObj<NewAttackSlideEffect>("SlideAttack1");
			if (_newAttackEffect != null)
			{
				_newAttackEffect.Close();
			}
			m_NewAttackSlideEffectMax = 0;
		}
		// Keeps the boss being given up so that a later return reuses it.
		m_NotKillBoss = m_NowBakemono;
		m_isKillPet = false;
		m_isPlayBoss = false;
		m_isReturnBoss = false;
		PXSave.instance.IsKillBoss = true;
		OverBoss();
	}

	/// <summary>
	/// Waits for m_isEranBossSOL to clear, then reloads the scene's monsters as type 0 before
	/// spawning. The 0.2-second pause comes after BakemonoInit and before NextBakemono.
	/// </summary>
	private IEnumerator ExChangeWait(int i_scenes, int i_level)
	{
		yield return new WaitWhile(() => m_isEranBossSOL);
		m_BakemonoType = 0;
		Resources.UnloadUnusedAssets();
		m_LevelBakemono.BakemonoInit(i_scenes, m_BakemonoType);
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(NextBakemono(m_isType));
	}

	/// <summary>
	/// Spawns the next monster. It picks the monster, computes its HP and coins from the level,
	/// walks it in along one of two random paths, and then sets up the boss timer or the return
	/// button.
	/// </summary>
	private IEnumerator NextBakemono(int i_type)
	{
		m_TouchPanel.SetActive(false);
		yield return new WaitWhile(() => m_isEranBossSOL);
		// The pet death panel opens once and the flag is cleared, so a later spawn does not show
		// it again.
		if (m_isDeathPet)
		{
			MasterAudio.PlaySoundAndForget("ShowPetDeathUI");
			m_Clontrol.m_PetDeathPanel.OpenUI(m_PetDeathList.Count, m_PetDeathList);
		}
		m_isDeathPet = false;
		yield return new WaitForSeconds(1f);
		if (m_isType != 2)
		{
			yield return new WaitForEndOfFrame();
		}
		else if (m_isType == 2 && ((int)PXSave.instance.NowLevel + 1) % 5 != 0)
		{
			yield return new WaitForEndOfFrame();
		}
		else if (m_isType == 2 && ((int)PXSave.instance.NowLevel + 1) % 5 == 0)
		{
			MasterAudio.PlaySoundAndForget("Warning");
			GFX _warningEffect = ObjectPool.instance.GetObj<GFX>("Warning");
			if (_warningEffect != null)
			{
				_warningEffect.Setup(Vector3.zero);
			}
			yield return new WaitForSeconds(1f);
		}
		WoolControl.Set(1f);
		// A returning boss takes priority over everything else, including the money boss roll.
		if (m_isReturnBoss && m_NotKillBoss != null)
		{
			m_NowBakemono = m_NotKillBoss;
		}
		else if (UnityEngine.Random.Range(1, 101) <= m_MoneyBossShow * (1f + ArtifactForm.instance.m_MoneyShow / 100f) && i_type != 2 && (int)PXSave.instance.NowLevel > 10)
		{
			m_isType = 1;
			m_NowBakemono = m_LevelBakemono.m_MoneyBoss;
		}
		else
		{
			m_NowBakemono = m_LevelBakemono.SetBakemono();
		}
		m_Clontrol.m_BakemonoName.text = TextLocalization.Language.text(m_NowBakemono.name);
		if (TextLocalization.Language.text("MonsterHpX") != "MonsterHpX")
		{
			double.TryParse(TextLocalization.Language.text("MonsterHpX"), out m_BakemonoHpX);
		}
		else
		{
			m_BakemonoHpX = 1.0;
		}
		if (TextLocalization.Language.text("MonsterHpY") != "MonsterHpY")
		{
			double.TryParse(TextLocalization.Language.text("MonsterHpY"), out m_BakemonoHpY);
		}
		else
		{
			m_BakemonoHpY = 1.0;
		}
		if (TextLocalization.Language.text("MonsterHpZ") != "MonsterHpZ")
		{
			double.TryParse(TextLocalization.Language.text("MonsterHpZ"), out m_BakemonoHpZ);
		}
		else
		{
			m_BakemonoHpZ = 1.0;
		}
		// The HP formula uses level L = NowLevel + 1:
		// 18.5·X·(1.57·Y)^min(L,156)·(1.17·Z)^max(0,L−156). Past 156 the growth per level drops to
		// 1.17.
		m_BossHP = 18.5 * m_BakemonoHpX * Math.Pow(1.57 * m_BakemonoHpY, Mathf.Min((int)PXSave.instance.NowLevel + 1, 156)) * Math.Pow(1.17 * m_BakemonoHpZ, Mathf.Max(0, (int)PXSave.instance.NowLevel + 1 - 156));
		if (i_type == 2)
		{
			// Multiplier by last digit of L: 1 or 6 gives 2, 2 or 7 gives 4, 3 or 8 gives 6, 4 or
			// 9 gives 7, and 0 or 5 gives 10. It is then reduced by the m_BossHP_SD percentage.
			// For example, L = 15 with SD 20 gives 10 × 0.8 = 8 times.
			switch (((int)PXSave.instance.NowLevel + 1) % 10)
			{
			case 0:
				m_BossHP = m_BossHP * 10.0 * (1f - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			case 1:
				m_BossHP = m_BossHP * 2.0 * (1f - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			case 2:
				m_BossHP = m_BossHP * 4.0 * (1f - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			case 3:
				m_BossHP = m_BossHP * 6.0 * (1f - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			case 4:
				m_BossHP = m_BossHP * 7.0 * (1f - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			case 5:
				m_BossHP = m_BossHP * 10.0 * (1f - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			case 6:
				m_BossHP = m_BossHP * 2.0 * (1f - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			case 7:
				m_BossHP = m_BossHP * 4.0 * (1f - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			case 8:
				m_BossHP = m_BossHP * 6.0 * (1f - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			case 9:
				m_BossHP = m_BossHP * 7.0 * (1f - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			}
		}
		// Keeps the full HP separately from m_BossHP.
		m_AllBossHP = m_BossHP;
		if (TextLocalization.Language.text("MonsterMyX") != "MonsterMyX")
		{
			double.TryParse(TextLocalization.Language.text("MonsterMyX"), out m_BakemonoMyX);
		}
		else
		{
			m_BakemonoMyX = 1.0;
		}
		if (TextLocalization.Language.text("MonsterMyY") != "MonsterMyY")
		{
			double.TryParse(TextLocalization.Language.text("MonsterMyY"), out m_BakemonoMyY);
		}
		else
		{
			m_BakemonoMyY = 1.0;
		}
		if (TextLocalization.Language.text("MonsterMyZ") != "MonsterMyZ")
		{
			double.TryParse(TextLocalization.Language.text("MonsterMyZ"), out m_BakemonoMyZ);
		}
		else
		{
			m_BakemonoMyZ = 1.0;
		}
		// The coin base uses the same curve as HP, with the "My" factors.
		double _bossMoney = 18.5 * m_BakemonoMyX * Math.Pow(1.57 * m_BakemonoMyY, Mathf.Min((int)PXSave.instance.NowLevel + 1, 156)) * Math.Pow(1.17 * m_BakemonoMyZ, Mathf.Max(0, (int)PXSave.instance.NowLevel + 1 - 156));
		switch (m_isType)
		{
		case 0:
			// Range(10, 10001) / 100 uses integer division, so the roll is 0 to 100 and is
			// compared with the ten-times coin percentage.
			if (UnityEngine.Random.Range(10, 10001) / 100 <= ArtifactForm.instance.m_AF10Coin_Ordinary)
			{
				// Ceiling comes before the bonus percentage, so the final value can be fractional.
				// For example, a base of 1000 at L = 1 gives ceil(20.45) = 21. A bonus sum of 50
				// then gives 31.5.
				m_BossMoney = Math.Ceiling(_bossMoney * 10.0 * (0.02 + 0.00045 * Mathf.Min((int)PXSave.instance.NowLevel + 1, 150))) * (1.0 + (ArtifactForm.instance.m_AFAddCoin_Off + ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Ordinary + EquipmentForm.GetAddCoin() + (float)SoulEquipmentForm.GetAddCoin() + HeroForm.instance.m_AddCoinServerBuff) / 100.0);
			}
			else
			{
				m_BossMoney = Math.Ceiling(_bossMoney * (0.02 + 0.00045 * Mathf.Min((int)PXSave.instance.NowLevel + 1, 150))) * (1.0 + (ArtifactForm.instance.m_AFAddCoin_Off + ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Ordinary + EquipmentForm.GetAddCoin() + (float)SoulEquipmentForm.GetAddCoin() + HeroForm.instance.m_AddCoinServerBuff) / 100.0);
			}
			break;
		case 1:
			// A money boss always gets ten times the coins, plus money-specific bonus sources.
			m_BossMoney = Math.Ceiling(_bossMoney * 10.0 * (0.02 + 0.00045 * Mathf.Min((int)PXSave.instance.NowLevel + 1, 150))) * (1.0 + (ArtifactForm.instance.m_AFAddCoin_Off + ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Money + PetForm.GetPetSkillMoneyCoin() + EquipmentForm.GetAddCoin() + (float)SoulEquipmentForm.GetAddCoin() + EquipmentForm.GetMoneyCoin() + (float)SoulEquipmentForm.GetMoneyCoin() + HeroForm.instance.m_AddCoinServerBuff) / 100.0);
			break;
		case 2:
			m_BossMoney = Math.Ceiling(_bossMoney * (0.02 + 0.00045 * Mathf.Min((int)PXSave.instance.NowLevel + 1, 150))) * (1.0 + (ArtifactForm.instance.m_AFAddCoin_Off + ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Boss + EquipmentForm.GetAddCoin() + (float)SoulEquipmentForm.GetAddCoin() + HeroForm.instance.m_AddCoinServerBuff) / 100.0);
			break;
		}
		m_BossMoney *= OtherSkillForm.GetSkillUtility(0);
		m_NowBakemono.SetData(m_isType, m_BossHP, m_BossMoney);
		m_Clontrol.m_BakemonoHP.text = ACValue.instance.SetString(m_BossHP) + " HP";
		m_Clontrol.m_BakemonoHPBar.fillAmount = 1f;
		// Path 0 or 1. Path 1 starts mirrored on x.
		int _path = UnityEngine.Random.Range(0, 2);
		m_NowBakemono.SetSheepAlphaCurve(0f);
		m_NowBakemono.transform.position = m_BossBirthPos[_path].transform.position;
		if (_path == 0)
		{
			m_NowBakemono.transform.localScale = Vector3.one;
		}
		else
		{
			m_NowBakemono.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		m_NowBakemono.Open();
		float _X = m_BossBirthPos[_path].transform.position.x;
		float _Y = m_BossBirthPos[_path].transform.position.y;
		yield return new WaitForSeconds(0.1f);
		m_Clontrol.m_BakemonoHPUI.GetComponent<UIWidget>().alpha = 0f;
		m_NowBakemono.SetAnim(Bakemono.SheepState.Run);
		if (_path == 0)
		{
			// Moves 0.2 units per fixed step. The Max clamps keep the next step from going past
			// the fixed position. The loop ends when x is within 0.1 of the target or y reaches
			// it. The HP bar follows 1.7 below the monster, divided by the camera's orthographic
			// size. The bar and the monster fade in with the fraction of distance covered.
			while (_X > m_NowBakemono.m_FixedPos.x + 0.1f && _Y > m_NowBakemono.m_FixedPos.y && m_NowBakemono != null)
			{
				_X = Mathf.Max(m_NowBakemono.transform.localPosition.x, m_NowBakemono.m_FixedPos.x);
				_Y = Mathf.Max(m_NowBakemono.transform.localPosition.y, m_NowBakemono.m_FixedPos.y);
				m_Clontrol.m_BakemonoHPUI.transform.position = new Vector3(m_NowBakemono.transform.position.x, m_NowBakemono.transform.position.y - 1.7f, m_NowBakemono.transform.position.z) / m_SheepCamera.orthographicSize;
				m_Clontrol.m_BakemonoHPUI.transform.localScale = Vector3.one * HpBarZoom.Normal;
				m_Clontrol.m_BakemonoHPUI.GetComponent<UIWidget>().alpha = m_HpbarAlphaCurve.Evaluate(1f - Vector3.Distance(m_NowBakemono.transform.localPosition, m_NowBakemono.m_FixedPos) / Vector3.Distance(m_BossBirthPos[_path].transform.position, m_NowBakemono.m_FixedPos));
				m_NowBakemono.SetSheepAlphaCurve(1f - Vector3.Distance(m_NowBakemono.transform.localPosition, m_NowBakemono.m_FixedPos) / Vector3.Distance(m_BossBirthPos[_path].transform.position, m_NowBakemono.m_FixedPos));
				m_NowBakemono.transform.localPosition = Vector3.MoveTowards(new Vector3(_X, _Y), m_NowBakemono.m_FixedPos, 0.2f);
				yield return new WaitForFixedUpdate();
			}
		}
		else
		{
			// Path 1 first walks to the turn point (0, 8.5) with no HP bar. It then restores
			// unmirrored scale and walks to the fixed position.
			Vector3 _turnPos = new Vector3(0f, 8.5f, 0f);
			while (_X < _turnPos.x + 0.1f && _Y > _turnPos.y && m_NowBakemono != null)
			{
				_X = Mathf.Min(m_NowBakemono.transform.localPosition.x, _turnPos.x);
				_Y = Mathf.Max(m_NowBakemono.transform.localPosition.y, _turnPos.y);
				m_NowBakemono.SetSheepAlphaCurve(1f - Vector3.Distance(m_NowBakemono.transform.localPosition, m_NowBakemono.m_FixedPos) / Vector3.Distance(m_BossBirthPos[_path].transform.position, m_NowBakemono.m_FixedPos));
				m_NowBakemono.transform.localPosition = Vector3.MoveTowards(new Vector3(_X, _Y), _turnPos, 0.2f);
				yield return new WaitForFixedUpdate();
			}
			_X = _turnPos.x;
			_Y = _turnPos.y;
			m_NowBakemono.transform.localScale = Vector3.one;
			while (_X < m_NowBakemono.m_FixedPos.x + 0.1f && _Y > m_NowBakemono.m_FixedPos.y && m_NowBakemono != null)
			{
				_X = Mathf.Max(m_NowBakemono.transform.localPosition.x, m_NowBakemono.m_FixedPos.x);
				_Y = Mathf.Max(m_NowBakemono.transform.localPosition.y, m_NowBakemono.m_FixedPos.y);
				m_Clontrol.m_BakemonoHPUI.transform.position = new Vector3(m_NowBakemono.transform.position.x, m_NowBakemono.transform.position.y - 1.7f, m_NowBakemono.transform.position.z) / m_SheepCamera.orthographicSize;
				m_Clontrol.m_BakemonoHPUI.transform.localScale = Vector3.one * HpBarZoom.Normal;
				m_Clontrol.m_BakemonoHPUI.GetComponent<UIWidget>().alpha = m_HpbarAlphaCurve.Evaluate(1f - Vector3.Distance(m_NowBakemono.transform.localPosition, m_NowBakemono.m_FixedPos) / Vector3.Distance(_turnPos, m_NowBakemono.m_FixedPos));
				m_NowBakemono.transform.localPosition = Vector3.MoveTowards(new Vector3(_X, _Y), m_NowBakemono.m_FixedPos, 0.2f);
				yield return new WaitForFixedUpdate();
			}
		}
		// Snaps the HP bar under the final position at full opacity, since the loops can end
		// before it is fully faded in.
		m_Clontrol.m_BakemonoHPUI.transform.position = new Vector3(m_NowBakemono.transform.position.x, m_NowBakemono.transform.position.y - 1.7f, m_NowBakemono.transform.position.z) / m_SheepCamera.orthographicSize;
		m_Clontrol.m_BakemonoHPUI.GetComponent<UIWidget>().alpha = 1f;
		m_NowBakemono.Kanryou();
		// A level boss starts its timer, and the button reads "Exit", which OnBossButClick handles
		// by giving up the boss.
		if (i_type == 2)
		{
			MasterAudio.PlaySoundAndForget("BossShow");
			m_isPlayBoss = true;
			m_Clontrol.m_BossButtxt.text = "Exit";
			m_Clontrol.m_BossBut.SetActive(true);
			m_BossTimeCount = m_BossTim * (1f + ArtifactForm.instance.m_BossTime_AD / 100f);
			m_Clontrol.m_BossTimeTxtObj.SetActive(true);
			m_Clontrol.m_BossTimeBar.fillAmount = 1f;
			m_BossAttackCount = 0;
			m_NewAttackSlideShowTime = 0f;
			StartCoroutine("BossTime");
		}
		else if (i_type != 2 && PXSave.instance.IsKillBoss)
		{
			m_Clontrol.m_BossButtxt.text = "Boss";
			m_Clontrol.m_BossBut.SetActive(true);
		}
		m_Clontrol.m_EnterDailyBut.SetActive(m_DailyBossUI.CheckIsDailyBoss());
		if (!m_isEditEM)
		{
			m_TouchPanel.SetActive(true);
		}
		// After a daily boss kill the daily boss panel is refreshed, now that the battle is back.
		if (m_DailyBossUpdate == 1)
		{
			m_DailyBossUpdate = 0;
			m_DailyBossUI.OnEnable();
		}
		m_FastLevel = false;
	}

	/// <summary>
	/// Setting 0 turns shaking off, 2 gives the strong shake, and any other value gives the light
	/// one.
	/// </summary>
	public void Wobble()
	{
		if (SystemSettings.SettingData.instance.shake != 0)
		{
			Vector3 shakeAmt = ((SystemSettings.SettingData.instance.shake == 2) ? new Vector3(0f, 0.15f, 0f) : new Vector3(0f, 0.05f, 0f));
			Vector3 shakeRotation = ((SystemSettings.SettingData.instance.shake == 2) ? new Vector3(10f, -8f, 0f) : new Vector3(5f, -4f, 0f));
			CameraShake.shake(shakeAmt, shakeRotation);
		}
	}
}
