using UnityEngine;
using System.Collections;
using SimpleJSON;
using GameSecurity;

/// <summary>
/// Equipment (map emblems "WPxxx"): the table from Config/EquipmentForm (0 number, 1 name, 2 bonus
/// in percent per level, 3 rarity), the six owned tables by the number's first digit (columns 0-3
/// as the table, 4 the level, i.e. the copies owned), and the bonus points. The owned levels add
/// up to the equipment level; every 50 of it is a tier (m_Ptv, at most 80) and each tier gives a
/// free point for artifacts, skills or equipment, or a point for all artifacts or all skills.
/// The points given out (m_AFPoints, m_SkillPoints, m_EMPoints) are saved by PXSave. A bonus counts
/// for equipment placed on the map (HeroForm.m_EMAxx) and for the chosen tree (m_EM3xx) and fence
/// (m_EM4xx); numbers ending in 00 are the default tree and fence, always owned.
/// </summary>
public class EquipmentForm : MonoBehaviour {
	public static EquipmentForm instance;

	public string[,] m_EMData;
	public string[,] m_1xxShiRei;
	public string[,] m_2xxShiRei;
	public string[,] m_3xxShiRei;
	public string[,] m_4xxShiRei;
	public string[,] m_5xxShiRei;
	public string[,] m_6xxShiRei;
	public int[] m_EquipmentQuantity = new int[6];
	private int[] m_Offset = new int[6];

	public safeInt[] m_AFPoints = new safeInt[30];
	public safeInt[] m_SkillPoints = new safeInt[6];
	public safeInt[] m_EMPoints;
	public safeInt m_AllAFPoints;
	public safeInt m_AllSkillPoints;
	public safeInt[] m_NewValue = new safeInt[0];
	public string[] m_ResetTime = new string[3];

	public ArrayList m_NewEMItem = new ArrayList(0);

	public float m_Ptv;
	public int m_EMAllLv;

	void Awake() {
		instance = this;
		LoadJSON();
	}

	void LoadJSON() {
		JSONClass _Json = (JSONClass)JSON.Parse(((TextAsset)Resources.Load("Config/EquipmentForm")).text);
		int n = _Json["EMData"].Count;
		m_EMData = new string[n, 4];
		int[] _count = new int[6];
		for (int i = 0; i < n; i++) {
			for (int j = 0; j < 4; j++) {
				m_EMData[i, j] = _Json["EMData"][i][j];
			}
			_count[Kind(m_EMData[i, 0])]++;
		}
		for (int k = 1; k < 6; k++) {
			m_Offset[k] = m_Offset[k - 1] + _count[k - 1];
		}
		m_1xxShiRei = new string[_count[0], 5];
		m_2xxShiRei = new string[_count[1], 5];
		m_3xxShiRei = new string[_count[2], 5];
		m_4xxShiRei = new string[_count[3], 5];
		m_5xxShiRei = new string[_count[4], 5];
		m_6xxShiRei = new string[_count[5], 5];
		m_EMPoints = new safeInt[n];
		for (int i = 0; i < m_ResetTime.Length; i++) {
			m_ResetTime[i] = new System.DateTime().ToString();
		}
	}

	// The owned table of a number: its first digit 1-5 picks tables 0-4, any other the sixth.
	static int Kind(string i_Number) {
		int _kind = int.Parse(i_Number.Substring(0, 1)) - 1;
		return (_kind >= 0 && _kind < 5) ? _kind : 5;
	}

	string[,] Table(int i_Kind) {
		switch (i_Kind) {
		case 0: return m_1xxShiRei;
		case 1: return m_2xxShiRei;
		case 2: return m_3xxShiRei;
		case 3: return m_4xxShiRei;
		case 4: return m_5xxShiRei;
		default: return m_6xxShiRei;
		}
	}

	public static string GetEMData(int i_Row, int i_Content) {
		return instance.m_EMData[i_Row, i_Content];
	}

	public static string GetEMHave(int i_Kind, int i_Number, int i_Content) {
		return instance.Table(i_Kind)[i_Number, i_Content];
	}

	public static int GetEMQuantity(int i_Kind) {
		return instance.m_EquipmentQuantity[i_Kind];
	}

	/// <summary>
	/// Rebuilds the owned tables from the server's items (key = equipment name, value = copies),
	/// the default tree and fence first, then sums the levels. Also makes the map's placed-object
	/// slots (HeroForm.m_EMObj) for the slots the player has.
	/// </summary>
	public static void CheckInitEM() {
		for (int k = 0; k < 6; k++) {
			instance.m_EquipmentQuantity[k] = 0;
		}
		for (int i = 0; i < instance.m_EMData.GetLength(0); i++) {
			if (instance.m_EMData[i, 0].EndsWith("00")) {
				instance.AddEM(i, 1);
			}
		}
		for (int l = 0; l < ZallaDexLogin.GameServer.ItemList.Count; l++) {
			string _key = ZallaDexLogin.GameServer.ItemList.getKeyAt(l);
			int _amount = ZallaDexLogin.GameServer.ItemList[l].AsInt;
			for (int i = 0; i < instance.m_EMData.GetLength(0); i++) {
				if (instance.m_EMData[i, 1] == _key && _amount > 0) {
					instance.AddEM(i, _amount);
					break;
				}
			}
		}
		int _slots = Mathf.Max(HeroForm.m_EMMaxCount, HeroForm.m_EMCount);
		if (HeroForm.m_EMObj == null || HeroForm.m_EMObj.Length < _slots) {
			EquipmentMapEdit[] _obj = new EquipmentMapEdit[_slots];
			for (int i = 0; HeroForm.m_EMObj != null && i < HeroForm.m_EMObj.Length; i++) {
				_obj[i] = HeroForm.m_EMObj[i];
			}
			HeroForm.m_EMObj = _obj;
		}
		SetEMAby();
	}

	// Adds copies of table row i_Row: an owned one gains levels, a new one takes the next row.
	void AddEM(int i_Row, int i_Amount) {
		int _kind = Kind(m_EMData[i_Row, 0]);
		string[,] _table = Table(_kind);
		for (int i = 0; i < m_EquipmentQuantity[_kind]; i++) {
			if (_table[i, 1] == m_EMData[i_Row, 1]) {
				_table[i, 4] = (int.Parse(_table[i, 4]) + i_Amount).ToString();
				return;
			}
		}
		int _n = m_EquipmentQuantity[_kind];
		for (int j = 0; j < 4; j++) {
			_table[_n, j] = m_EMData[i_Row, j];
		}
		_table[_n, 4] = i_Amount.ToString();
		m_EquipmentQuantity[_kind]++;
	}

	/// <summary>
	/// The sum of the owned equipment's levels; the default tree and fence do not count.
	/// </summary>
	public static int GetAllLv() {
		int _all = 0;
		for (int k = 0; k < 6; k++) {
			string[,] _table = instance.Table(k);
			for (int i = 0; i < instance.m_EquipmentQuantity[k]; i++) {
				if (!_table[i, 0].EndsWith("00")) {
					_all += int.Parse(_table[i, 4]);
				}
			}
		}
		return _all;
	}

	/// <summary>
	/// Recounts the equipment level, the tier it reaches and the points for all artifacts and all
	/// skills that the tiers give; call it after the owned equipment changes.
	/// </summary>
	public static void SetEMAby() {
		instance.m_EMAllLv = GetAllLv();
		instance.m_Ptv = Mathf.Min(80, instance.m_EMAllLv / 50);
		instance.m_AllAFPoints = CountTiers(3);
		instance.m_AllSkillPoints = CountTiers(4);
	}

	// What tier i_Tier gives: every 10th a point for all skills, every 10th past 5 a point for all
	// artifacts, the others by turns a free point for artifacts (0), skills (1), equipment (2).
	static int TierKind(int i_Tier) {
		if (i_Tier % 10 == 5) return 3;
		if (i_Tier % 10 == 0) return 4;
		return (i_Tier - 1) % 3;
	}

	static int CountTiers(int i_Kind) {
		int _n = 0;
		for (int i = 1; i <= (int)instance.m_Ptv; i++) {
			if (TierKind(i) == i_Kind) _n++;
		}
		return _n;
	}

	/// <summary>
	/// What the tier after i_Ptv gives, as shown beside the next equipment level.
	/// </summary>
	public static string SetEMLevelAby(float i_Ptv) {
		string[] _key = { "EMtxt020", "EMtxt022", "EMtxt024", "EMtxt020", "EMtxt022" };
		int _kind = TierKind((int)i_Ptv + 1);
		return TextLocalization.Language.text(_key[_kind]) + (_kind >= 3 ? " " + TextLocalization.Language.text("EMtxt028") : string.Empty) + " +1";
	}

	static int Sum(safeInt[] i_Points) {
		int _all = 0;
		for (int i = 0; i < i_Points.Length; i++) {
			_all += i_Points[i];
		}
		return _all;
	}
	public static int GetRemainAFPoints() { return CountTiers(0) - Sum(instance.m_AFPoints); }
	public static int GetRemainSkillPoints() { return CountTiers(1) - Sum(instance.m_SkillPoints); }
	public static int GetRemainEMPoints() { return CountTiers(2) - Sum(instance.m_EMPoints); }

	// The bonus of one owned table: bonus per level times (level + points given), for the
	// equipment in use, times the hero's equipment buff.
	static float GetAby(int i_Kind) {
		string[,] _table = instance.Table(i_Kind);
		float _all = 0;
		for (int i = 0; i < instance.m_EquipmentQuantity[i_Kind]; i++) {
			bool _use = i_Kind == 2 ? _table[i, 0] == HeroForm.m_EM3xx
				: i_Kind == 3 ? _table[i, 0] == HeroForm.m_EM4xx
				: HeroForm.m_EMAxx.Contains(int.Parse(_table[i, 0]));
			if (_use) {
				_all += float.Parse(_table[i, 2]) * (int.Parse(_table[i, 4]) + instance.m_EMPoints[instance.m_Offset[i_Kind] + i]);
			}
		}
		return _all * HeroForm.instance.m_ChangeBuffEMAby;
	}
	public static float GetAllDamage() { return GetAby(0); }
	public static float GetCrityDamage() { return GetAby(1); }
	public static float GetAddCoin() { return GetAby(2); }
	public static float GetMoneyCoin() { return GetAby(3); }
	public static float GetCrity() { return GetAby(4); }
	public static float GetTouchDamage() { return GetAby(5); }
}
