using UnityEngine;
using SimpleJSON;

/// <summary>
/// The friend skill (0) and the guild skill (1): their table from Config/OtherSkillForm (what
/// each multiplies while it runs, and the experience each level needs), and the player's state
/// that PXSave fills (0 not available, 1 ready, 2 running, 3 cooling down until m_UsageTime).
/// The friend skill multiplies the coins of a kill, the guild skill the pets' DPS.
/// </summary>
public class OtherSkillForm : MonoBehaviour {
	public static OtherSkillForm instance;

	public enum FGType {
		Friend,
		Guild,
	}

	private double[] m_Utility;
	private int[][] m_LvExp;

	public int[] m_SkillState = new int[2];
	public string[] m_UsageTime = new string[2];

	void Awake() {
		instance = this;
		LoadJSON();
	}

	void LoadJSON() {
		JSONClass _Json = (JSONClass)JSON.Parse(((TextAsset)Resources.Load("Config/OtherSkillForm")).text);
		m_Utility = new double[_Json["Utility"].Count];
		for (int i = 0; i < m_Utility.Length; i++) {
			m_Utility[i] = _Json["Utility"][i].AsDouble;
		}
		string[] _keys = { "FriendExp", "GuildExp" };
		m_LvExp = new int[_keys.Length][];
		for (int k = 0; k < _keys.Length; k++) {
			m_LvExp[k] = new int[_Json[_keys[k]].Count];
			for (int i = 0; i < m_LvExp[k].Length; i++) {
				m_LvExp[k][i] = _Json[_keys[k]][i].AsInt;
			}
		}
		for (int i = 0; i < m_UsageTime.Length; i++) {
			m_UsageTime[i] = new System.DateTime().ToString();
		}
	}

	public static int GetSkillState(int i_Skill) { return instance.m_SkillState[i_Skill]; }
	public static string GetSkillUsage(int i_Skill) { return instance.m_UsageTime[i_Skill]; }

	/// <summary>
	/// The multiplier of the skill: its table value while it runs, 1 otherwise.
	/// </summary>
	public static double GetSkillUtility(int i_Skill) {
		return instance.m_SkillState[i_Skill] == 2 ? instance.m_Utility[i_Skill] : 1.0;
	}

	/// <summary>
	/// The level that this much experience gives: 1 plus the number of level steps reached past
	/// the first. For example, with steps 0, 100, 300, experience 150 is level 2.
	/// </summary>
	public static int ExpToLv(FGType i_Type, double i_Exp) {
		int[] _exp = instance.m_LvExp[(int)i_Type];
		int _lv = 1;
		for (int i = 1; i < _exp.Length; i++) {
			if (i_Exp >= _exp[i]) {
				_lv = i + 1;
			}
		}
		return _lv;
	}
}
