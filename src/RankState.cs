/*
 * Opens m_IsGotoRankPanel when clicked while PxTapGameControl.instance.m_isRank is 0, and
 * m_RankPanel for any other value. Start assigns the handler, which replaces any earlier onClick.
 */
using ACT;
using UnityEngine;
using TextLocalization;
using BestHTTP;
using SimpleJSON;
using GameSecurity;
using DarkTonic.MasterAudio;
using ZallaDexAds;
using ZallaDexLogin;
using System.Xml.Serialization;


public class RankState : MonoBehaviour {

    public GameObject m_RankPanel;
    public GameObject m_IsGotoRankPanel;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(this.gameObject).onClick = OnRankBtn;
	}
    void OnRankBtn(GameObject go)
    { 
        if (PxTapGameControl.instance.m_isRank == 0)
        {
            m_IsGotoRankPanel.SetActive(true);
        }
        else
        { 
            m_RankPanel.SetActive(true);
        }
    }
}
