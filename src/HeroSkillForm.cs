using UnityEngine;
using SimpleJSON;

/// <summary>
/// The hero's six skills: their table (base cooldown and duration in seconds, effect step per
/// level, and each hero's icon and name) from Config/HeroSkillForm, and the player's skills that
/// PXSave fills: state (0 not learned, 1 ready, 2 running, 3 cooling down until m_UsageTime, 4
/// running as a buff), level and the hero's addition to each skill. The cooldown and duration
/// are the table's; HeroSkill applies the artifacts' cooldown (m_SkillN_CD) and duration
/// (m_SkillN_HT) bonuses to them where a skill starts.
/// </summary>
public class HeroSkillForm : MonoBehaviour {
	public static HeroSkillForm instance;

	private float[] m_CoolDown;
	private float[] m_Duration;
	private float[] m_Function;
	private string[,] m_Icon;
	private string[,] m_Name;

	public int[] m_SkillState;
	public int[] m_SkillLv;
	public string[] m_UsageTime;
	public float[] m_HeroAddition;

	public int m_ChangeHeroState;
	public string m_ChangeHeroUsageTime;

	void Awake() {
		instance = this;
		LoadJSON();
	}

	void LoadJSON() {
		JSONClass _Json = (JSONClass)JSON.Parse(((TextAsset)Resources.Load("Config/HeroSkillForm")).text);
		int n = _Json["SkillData"].Count;
		m_CoolDown = new float[n];
		m_Duration = new float[n];
		m_Function = new float[n];
		for (int i = 0; i < n; i++) {
			m_CoolDown[i] = _Json["SkillData"][i][0].AsFloat;
			m_Duration[i] = _Json["SkillData"][i][1].AsFloat;
			m_Function[i] = _Json["SkillData"][i][2].AsFloat;
		}
		int h = _Json["SkillIcon"].Count;
		m_Icon = new string[h, n];
		m_Name = new string[h, n];
		for (int i = 0; i < h; i++) {
			for (int j = 0; j < n; j++) {
				m_Icon[i, j] = _Json["SkillIcon"][i][j];
				m_Name[i, j] = _Json["SkillName"][i][j];
			}
		}
		m_SkillState = new int[n];
		m_SkillLv = new int[n];
		m_UsageTime = new string[n];
		m_HeroAddition = new float[n];
		for (int i = 0; i < n; i++) {
			m_UsageTime[i] = new System.DateTime().ToString();
			m_HeroAddition[i] = 1;
		}
		m_ChangeHeroUsageTime = new System.DateTime().ToString();
	}

	public static int GetSkillState(int i_Skill) { return instance.m_SkillState[i_Skill]; }
	public static int GetSkillLv(int i_Skill) { return instance.m_SkillLv[i_Skill]; }
	public static string GetUsageTime(int i_Skill) { return instance.m_UsageTime[i_Skill]; }
	public static float GetCoolDown(int i_Skill) { return instance.m_CoolDown[i_Skill]; }
	public static float GetDurationTime(int i_Skill) { return instance.m_Duration[i_Skill]; }
	public static float GetSkillFunction(int i_Skill) { return instance.m_Function[i_Skill]; }
	public static string GetSkillIconName(int i_Hero, int i_Skill) { return instance.m_Icon[i_Hero, i_Skill]; }
	public static string GetSkillName(int i_Hero, int i_Skill) { return instance.m_Name[i_Hero, i_Skill]; }

	/// <summary>
	/// Rebirth: every skill is unlearned again, at level 0 with no cooldown left. The hero's
	/// additions and the change-hero state stay.
	/// </summary>
	public static void ResetSkill() {
		for (int i = 0; i < instance.m_SkillState.Length; i++) {
			instance.m_SkillState[i] = 0;
			instance.m_SkillLv[i] = 0;
			instance.m_UsageTime[i] = new System.DateTime().ToString();
		}
	}
}
