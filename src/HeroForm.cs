/*
 * Keeps the hero's tap-attack figures on a MonoBehaviour that registers itself in a static
 * instance during Awake, so other code can reach it only after that runs. Tap damage multiplies
 * the base attack damage by two percentage buffs.
 */
using UnityEngine;
using System.Collections;
using GameSecurity;

public class HeroForm : MonoBehaviour {
	public static HeroForm instance;

	public double m_DamageBuff;//成就的加成
	public double m_DamageServerBuff;//服务器的加成

	public GameSecurity.safeDouble m_ChangeBuffPetDPS=(GameSecurity.safeDouble)0;

	public GameSecurity.safeInt m_ChangeBuffAFLeveUp=(GameSecurity.safeInt)0;//升級加成

	public GameSecurity.safeFloat m_ChangeBuffEMAby =(GameSecurity.safeFloat) 1f;//裝備加成

	public GameSecurity.safeInt m_ChangeBuffSkillLevel=(GameSecurity.safeInt)0;//技能升級加成

	public double m_AddCoinServerBuff;
	public int m_RewardServerBuff;

	public GameSecurity.safeInt m_CharacterLV;

	public int m_TouchAttackState;
	public int m_SlideAttackState;
	
	public static EquipmentMapEdit[] m_EMObj;
	public static int m_EMCount;
	public static string m_EM3xx="300";
	public static string m_EM4xx="400";
	public static ArrayList m_EMAxx=new ArrayList();
	public static ArrayList m_EMAxX=new ArrayList();
	public static ArrayList m_EMAxY=new ArrayList();
	
	public static int m_EMMaxCount=0;

	public double m_AttackDamage=1,m_SpendCoin=5;//默認1點傷害,5元
	
	public int m_LvUpxN=1;

	private void Awake(){
		// Each Awake overwrites the shared reference, so the last HeroForm to awake is the one
		// used.
		instance = this;
	}
	
	
	
	public double GetAllTouchDamage() {
		// The buffs compound rather than add: base 10 with buffs 50 and 20 gives 10 × 1.5 × 1.2 =
		// 18.
		return m_AttackDamage *  (1 + m_DamageBuff / 100.0) * (1 + m_DamageServerBuff / 100.0);
	}

	public double GetDMG() {
		
		
		
		// Returns the base damage with neither buff applied.
		return m_AttackDamage;
	}
	
	
	
	public double GetSpendCoin() {
		
		
		
		return m_SpendCoin;
	}
	
}
