/*
 * Shows the server buff window when the ServerBuffStart and ServerBuffEnd text entries parse to a
 * range that contains GameServer.ServerTime. Inside it, each positive HeroForm buff is listed with
 * a countdown to the end; otherwise m_NotServerBuff is shown. The countdown coroutine hides
 * everything again once the window has passed.
 */
using UnityEngine;
using System.Collections;
using TextLocalization;
using GameSecurity;
using ACT;
using System;
public class ServerBuffActivity : MonoBehaviour {
    public GameObject[] m_Item;
    public UILabel[] m_BuffTxt;
    public UIGrid m_Grid;
    public UILabel m_Txt;
    public GameObject m_NotServerBuff;

    void OnEnable()
    {
        GoUtil.SetActive(m_Item, false);
        // A lookup that returns its own key counts as no configured window.
        if (Language.text("ServerBuffStart") != "ServerBuffStart")
        {
            DateTime _start = Convert.ToDateTime(Language.text("ServerBuffStart"));
            DateTime _end = Convert.ToDateTime(Language.text("ServerBuffEnd"));
            if (ZallaDexLogin.GameServer.ServerTime > _start && ZallaDexLogin.GameServer.ServerTime < _end)
            {
                m_NotServerBuff.SetActive(false);
                m_Txt.SetActive(true);
                // Shows 00:00:00 until the coroutine's first update.
                m_Txt.text = Language.text("cohtap806").Replace("[HH]", "00").Replace("[MM]", "00").Replace("[SS]", "00");
                // Slots 0, 1 and 2 are the damage, coin and reward buffs, each shown only above 0.
                if (HeroForm.instance.m_DamageServerBuff > 0)
                {
                    m_Item[0].SetActive(true);
                    m_BuffTxt[0].text = Language.text("cohtap803").Replace("[sb]", HeroForm.instance.m_DamageServerBuff + "%");
                }
                if (HeroForm.instance.m_AddCoinServerBuff > 0)
                {
                    m_Item[1].SetActive(true);
                    m_BuffTxt[1].text = Language.text("cohtap804").Replace("[sb]", HeroForm.instance.m_AddCoinServerBuff + "%");
                }
                if (HeroForm.instance.m_RewardServerBuff > 0)
                {
                    m_Item[2].SetActive(true);
                    m_BuffTxt[2].text = Language.text("cohtap805").Replace("[sb]", HeroForm.instance.m_RewardServerBuff + "%");
                }
                m_Grid.enabled = true;
                // Deactivating the object stops this coroutine, so each OnEnable starts a fresh
                // one.
                StartCoroutine(ServerBuffTime());
            }
            else
            {
                m_NotServerBuff.SetActive(true);
                m_Txt.SetActive(false);
            }
        }
        else
        {
            m_NotServerBuff.SetActive(true);
            m_Txt.SetActive(false);
        }
    }

    IEnumerator ServerBuffTime()
    {
        if (Language.text("ServerBuffStart") != "ServerBuffStart")
        {
            DateTime _start = Convert.ToDateTime(Language.text("ServerBuffStart"));
            DateTime _end = Convert.ToDateTime(Language.text("ServerBuffEnd"));
            while (ZallaDexLogin.GameServer.ServerTime > _start && ZallaDexLogin.GameServer.ServerTime < _end)
            {
                TimeSpan _allsec = _end.Subtract(ZallaDexLogin.GameServer.ServerTime);
                // Hours include whole days, so 1 day 2 h 5 m left shows HH as 26.
                m_Txt.text = Language.text("cohtap806").Replace("[HH]", (_allsec.Hours + _allsec.Days * 24).ToString()).Replace("[MM]", _allsec.Minutes.ToString()).Replace("[SS]", _allsec.Seconds.ToString());
                yield return new WaitForSeconds(0.5f);
                if (_allsec.TotalMilliseconds <= 0)
                    break;
            }
            m_NotServerBuff.SetActive(true);
            m_Txt.SetActive(false);
            GoUtil.SetActive(m_Item, false);
        }
    }
}
