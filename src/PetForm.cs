using UnityEngine;
using System;
using SimpleJSON;

/// <summary>
/// The 33 pets: their table (name, price, skill levels) from Config/PetForm, and the player's
/// pets (level, state, evolution, skills, revive time, weapon strengthening) that PXSave fills
/// from the save and the server. State 0 is not bought, 1 alive, 2 alive with a skill to learn,
/// 3 dead until m_RebornTime. PetItem fills the per-pet skill bonuses and m_Dps.
/// </summary>
public class PetForm : MonoBehaviour {
	public static PetForm instance;

	private string[] m_Name;
	private double[] m_SoldCoin;
	public int[] m_LearningSkills;
	public int[] m_EvoLearningSkills;

	public int[] m_Lv;
	public int[] m_State;
	public int[] m_Evolution;
	public int[] m_SkillCount;
	public string[] m_RebornTime;
	public int[] m_StrengthenCount;

	public float[] m_AtkBuff;
	public float[] m_AllAtkBuff;
	public float[] m_DMGpasu;
	public float m_DDMGpasu;
	public float[] m_Critpasu;
	public float[] m_CritDamage;
	public float[] m_BossAddDamage;
	public float[] m_addCoin;
	public float[] m_addRWCoin;
	public int[] m_AsBuff;
	public double[] m_Dps;

	public int m_LvUpxN = 1;

	void Awake() {
		instance = this;
		LoadJSON();
	}

	void LoadJSON() {
		JSONClass _Json = (JSONClass)JSON.Parse(((TextAsset)Resources.Load("Config/PetForm")).text);
		int n = _Json["PetData"].Count;
		m_Name = new string[n];
		m_SoldCoin = new double[n];
		for (int i = 0; i < n; i++) {
			m_Name[i] = _Json["PetData"][i][0];
			m_SoldCoin[i] = _Json["PetData"][i][1].AsDouble;
		}
		m_LearningSkills = new int[_Json["LearningSkills"].Count];
		for (int i = 0; i < m_LearningSkills.Length; i++) {
			m_LearningSkills[i] = _Json["LearningSkills"][i].AsInt;
		}
		m_EvoLearningSkills = new int[_Json["EvoLearningSkills"].Count];
		for (int i = 0; i < m_EvoLearningSkills.Length; i++) {
			m_EvoLearningSkills[i] = _Json["EvoLearningSkills"][i].AsInt;
		}
		m_Lv = new int[n];
		m_State = new int[n];
		m_Evolution = new int[n];
		m_SkillCount = new int[n];
		m_RebornTime = new string[n];
		m_StrengthenCount = new int[n];
		m_AtkBuff = new float[n];
		m_AllAtkBuff = new float[n];
		m_DMGpasu = new float[n];
		m_Critpasu = new float[n];
		m_CritDamage = new float[n];
		m_BossAddDamage = new float[n];
		m_addCoin = new float[n];
		m_addRWCoin = new float[n];
		m_AsBuff = new int[n];
		m_Dps = new double[n];
	}

	public static int GetLv(int i_Number) { return instance.m_Lv[i_Number]; }
	public static int GetPetState(int i_Number) { return instance.m_State[i_Number]; }
	public static int GetEvolution(int i_Number) { return instance.m_Evolution[i_Number]; }
	public static string GetRebornTime(int i_Number) { return instance.m_RebornTime[i_Number]; }
	public static int GetSkillCount(int i_Number) { return instance.m_SkillCount[i_Number]; }
	public static double GetSoldCoin(int i_Number) { return instance.m_SoldCoin[i_Number]; }
	public static int GetStrengthenCount(int i_Number) { return instance.m_StrengthenCount[i_Number]; }
	public static string GetName(int i_Number) { return instance.m_Name[i_Number]; }

	static bool PetAlive(int i) {
		return instance.m_State[i] == 1 || instance.m_State[i] == 2;
	}

	/// <summary>
	/// DPS of the living pets, each raised by the hero's pet skill (m_AsBuff, a percent) while it
	/// runs. A dead or unbought pet adds nothing.
	/// </summary>
	public static double GetAllDPS() {
		double _all = 0;
		for (int i = 0; i < instance.m_Dps.Length; i++) {
			if (PetAlive(i)) {
				_all += instance.m_Dps[i] * (1 + instance.m_AsBuff[i] / 100.0);
			}
		}
		return _all;
	}

	public static int GetAllLv() {
		int _all = 0;
		for (int i = 0; i < instance.m_Lv.Length; i++) {
			_all += instance.m_Lv[i];
		}
		return _all;
	}

	// The skill bonuses of the living pets, summed.
	static float SumAlive(float[] i_Values) {
		float _all = 0;
		for (int i = 0; i < i_Values.Length; i++) {
			if (PetAlive(i)) {
				_all += i_Values[i];
			}
		}
		return _all;
	}
	public static float GetPetSkillAllAtk() { return SumAlive(instance.m_AllAtkBuff); }
	public static float GetPetSkillBossDamage() { return SumAlive(instance.m_BossAddDamage); }
	public static float GetPetSkillCoin() { return SumAlive(instance.m_addRWCoin); }
	public static float GetPetSkillCrit() { return SumAlive(instance.m_Critpasu); }
	public static float GetPetSkillCritDamage() { return SumAlive(instance.m_CritDamage); }
	public static float GetPetSkillMoneyCoin() { return SumAlive(instance.m_addCoin); }

	/// <summary>
	/// Puts loaded pets in order at game start: a pet with no level is not bought, a level past
	/// 1000 means it has evolved (the server does not keep evolution), an unknown state becomes
	/// alive, and a dead pet with no readable revive time comes back alive.
	/// </summary>
	public static void CheckPetEX() {
		for (int i = 0; i < instance.m_Lv.Length; i++) {
			if (instance.m_Lv[i] <= 0) {
				instance.m_Lv[i] = 0;
				instance.m_State[i] = 0;
				instance.m_SkillCount[i] = 0;
				instance.m_Evolution[i] = 0;
				instance.m_RebornTime[i] = string.Empty;
				continue;
			}
			if (instance.m_Lv[i] > 1000 && instance.m_Evolution[i] == 0) {
				instance.m_Evolution[i] = 1;
			}
			if (instance.m_State[i] < 1 || instance.m_State[i] > 3) {
				instance.m_State[i] = 1;
			}
			DateTime _time;
			if (instance.m_State[i] == 3 && !DateTime.TryParse(instance.m_RebornTime[i], out _time)) {
				instance.m_State[i] = 1;
				instance.m_RebornTime[i] = string.Empty;
			}
		}
	}

	/// <summary>
	/// Rebirth: every pet goes back to not bought, with its skills and bonuses cleared. Weapon
	/// strengthening is an item of the player's and stays.
	/// </summary>
	public static void ResetPet() {
		for (int i = 0; i < instance.m_Lv.Length; i++) {
			instance.m_Lv[i] = 0;
			instance.m_State[i] = 0;
			instance.m_Evolution[i] = 0;
			instance.m_SkillCount[i] = 0;
			instance.m_RebornTime[i] = string.Empty;
			instance.m_AtkBuff[i] = 0;
			instance.m_AllAtkBuff[i] = 0;
			instance.m_DMGpasu[i] = 0;
			instance.m_Critpasu[i] = 0;
			instance.m_CritDamage[i] = 0;
			instance.m_BossAddDamage[i] = 0;
			instance.m_addCoin[i] = 0;
			instance.m_addRWCoin[i] = 0;
			instance.m_Dps[i] = 0;
		}
		instance.m_DDMGpasu = 0;
	}
}
