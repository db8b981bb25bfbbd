/*
 * Holds artifact configuration and owned-artifact state as a scene singleton, loading a fixed 30
 * by 10 string table from the ArtifactForm config resource in Awake. The owned table and the
 * per-artifact DPS array are only allocated here, with 30 rows each, and are filled elsewhere.
 * m_AFHaveCount says how many owned rows are valid. Other screens read the bonus fields and table
 * cells through instance.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using SimpleJSON;
using Com.Skill.LBSS;
using TextLocalization;

public class ArtifactForm : MonoBehaviour {
	public static ArtifactForm instance;
	
	public string[,] m_AFData;
	/// <summary>
	/// Owned rows: column 0 holds the artifact number and column 2 its level, both as strings.
	/// </summary>
	public string[,] m_AFHave;
	public int m_AFHaveCount;
	public float m_Skill1_CD;
	public float m_Skill2_HT;
	public float m_Skill2_CD;
	public float m_Skill3_HT;
	public float m_Skill3_CD;
	public float m_Skill4_HT;
	public float m_Skill4_CD;
	public float m_Skill5_HT;
	public float m_Skill5_CD;
	public float m_Skill6_HT;
	public float m_Skill6_CD;
	public float m_Crit;         //暴擊機率
	public float m_CritDamage;   //暴擊倍數
	public float m_TouchDamage;  //點擊傷害
	public int[] m_DPS;
	public int m_AFDPS;
	public float m_AFAddDPS_On;
	public float m_AFAddDPS_Off;
	public float m_Upgrade_SD;
	public float m_AFAddCoin_Off;
	public float m_AFAddCoin_On;
	public float m_AFAddCoin_Ordinary;
	public float m_AFAddCoin_Boss;
	public float m_AFAddCoin_Money;
	public float m_MoneyShow;
	public float m_AF10Coin_Ordinary;

	public float m_PetDeathPossibility;
	public float m_PetDeathTime;

	public float m_Holy_AD;
	
	public float m_Level_SD;
	public float m_BossHP_SD;
	public float m_BossTime_AD;
	
	void Awake() {
		instance = this;
		LoadJSON();
	}
	
	private void LoadJSON() {
		var json = (JSONClass)JSON.Parse(((TextAsset)Resources.Load("Config/ArtifactForm")).text);
		m_AFData = new string[30, 10];
		for (int i = 0; i < 30; i++) {
			for (int j = 0; j < 10; j++) {
				m_AFData[i, j] = json["AFData"][i][j];
			}
		}
		m_AFHave = new string[30, 3];
		m_DPS = new int[30];
	}
	
	public int GetAFHaveCount() {
		return m_AFHaveCount;
	}
	
	public string GetAFData(int i_AFNumber, int i_AFData) {
		return m_AFData[i_AFNumber, i_AFData];
	}
	
	public string GetAFHave(int i_ItemNumber, int i_AFData) {
		return m_AFHave[i_ItemNumber, i_AFData];
	}
	
	public int GetAllAFDPS() {
		return m_AFDPS;
	}
	
	/// <summary>
	/// Returns the highest level among the valid owned rows, or 0 when none are owned; each level
	/// cell must parse as an int.
	/// </summary>
	public int GetMaxAFLevel() {
		int n = 0;
		for (int i = 0; i < GetAFHaveCount(); i++) {
			if (n < int.Parse(GetAFHave(i, 2))) {
				n = int.Parse(GetAFHave(i, 2));
			}
		}
		return n;
	}
}
