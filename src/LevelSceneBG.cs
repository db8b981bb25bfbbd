/*
 * Holds the battle background: Init publishes this component as the static instance, LoadLevel
 * spawns the map prefab under m_MapList and opens it, and ExitLevel destroys it.
 */
using UnityEngine;

public class LevelSceneBG : MonoBehaviour
{
	public static LevelSceneBG instance;
	public BattleMapItem m_NowBGT;
	public Transform m_MapList;
	public UISprite m_Reflective;
	public UISprite m_LevelMassageFrom;
	public UILabel m_LevelMassageTxt;
	public GameObject m_Warning;
	public SpriteRenderer m_SkillMask;
	public void Init()
	{
		LevelSceneBG.instance = this;
	}
	//初始化地圖

	public void LoadLevel()
	{
		this.m_NowBGT = (Instantiate(Resources.Load<BattleMapItem>("Map/SheepMap"), 
		   Vector3.zero, UnityEngine.Quaternion.identity,m_MapList));
		this.m_NowBGT.transform.localScale = Vector3.one;
		this.m_NowBGT.OpenMap();
    }
	//產生地圖元件

	public void ExitLevel()
	{
		// The guard makes ExitLevel do nothing if no map is loaded.
		if (this.m_NowBGT != null)
		{
			UnityEngine.Object.Destroy(this.m_NowBGT.gameObject);
		}
	}
	//摧毀地圖元件
}
