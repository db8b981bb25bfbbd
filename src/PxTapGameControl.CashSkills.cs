/*
 * Runs the numbered cash skills for the game controller. StartSkill picks a case by number. Cases
 * 0 and 1 set m_isCashSkill1 or m_isCashSkill2 and start a coroutine that clears its flag when it
 * ends. The other cases set expiry times from GameServer.ServerTime or reset hero skill usage
 * times. Every call then saves. CashSkill1 reports a computed coin reward to the server and
 * animates it, and CashSkill2 darkens the scene, zooms in through SetCameraZoom and hits the
 * current enemy twice.
 */
using ACT;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using UnityEngine;
using TextLocalization;
using GameSecurity;
using System.Collections;
using ZallaDexLogin;
using ZallaDexAds;
using DarkTonic.MasterAudio;
using BestHTTP;
using SimpleJSON;


public partial class PxTapGameControl : MonoBehaviour
{
    public enum ScreenRatio
    { 
        Mobile,
        NewMobile1,
        NewMobile2,
        Table
    }

    /// <summary>
    /// Static fields rather than constants, so code can change them at run time; SetCameraZoom
    /// assigns Close as the camera target.
    /// </summary>
    private struct CamZoom
    {
        public static float Normal = 25f;
        public static float Close = 6.5f;

    }

    private struct HpBarZoom
    {
        public static float Normal = 0.5f;
        public static float Close = 1.2f;
     }

    /// <summary>
    /// A number outside 0–6 changes nothing, but the game is still saved.
    /// </summary>
    public void StartSkill(int i_CashNumber)
    { 
        switch(i_CashNumber)
        { 
            case 0:

                m_isCashSkill1 = true;
                StartCoroutine(CashSkill1());

                break;
            case 1:
                {
                    m_isCashSkill2 = true;
                    StartCoroutine(CashSkill2());
                }
                break;
            case 2:
                {
                    // Stores an absolute expiry two minutes after server time; calling again
                    // restarts from now rather than adding to the time left.
                    m_CashSkillTouchOverTime = GameServer.ServerTime.AddMinutes(2);
                    m_Clontrol.m_OtherItemField.OpenUI();
                }
                break;
            case 3:
                {
                    m_CashSkillPetNotDeathOverTime = GameServer.ServerTime.AddDays(1);
                    m_Clontrol.m_OtherItemField.OpenUI();
                }
                break;
            case 4:
                {
                    // Loops over m_Clontrol.m_HeroSkill but writes
                    // HeroSkillForm.instance.m_UsageTime, so that array needs at least as many
                    // entries.
                    for (int i = 0; i < m_Clontrol.m_HeroSkill.Length; i++)
                    {
                        // Each stored usage time is set to one second before now.
                        HeroSkillForm.instance.m_UsageTime[i] = GameServer.ServerTime.AddSeconds(-1).ToString();
                    }
                }
                break;
            case 5:
                {
                    m_CashSkillBakemonoTonTonOverTime = GameServer.ServerTime.AddDays(1);
                    m_Clontrol.m_OtherItemField.OpenUI();
                }
                break;
            case 6:
                {
                    m_CashSkillAutoClearanceTime = GameServer.ServerTime.AddDays(1);
                    m_Clontrol.m_OtherItemField.OpenUI();
                }
                break;
        }
        PXSave.save(true);
    }

    IEnumerator CashSkill1()
    {
        // With n = NowLevel + 1, the base 18.5*X is multiplied by (1.57*Y)^min(n,156) and then by
        // (1.17*Z)^max(0,n-156), so past 156 the smaller factor applies; NowLevel 159 gives n =
        // 160 and exponents 156 and 4.
        double _HP = 18.5 * m_BakemonoMyX * Math.Pow(1.57 * m_BakemonoMyY, Mathf.Min((int)PXSave.instance.NowLevel + 1, 156)) * Math.Pow(1.17 * m_BakemonoMyZ, Mathf.Max(0, (int)PXSave.instance.NowLevel + 1 - 156));
        // ceil(_HP * (0.02 + 0.00045*min(n,150))) * 5000, scaled by the coin buff percent; from n
        // = 150 on the rate stays 0.0875, and a buff of 20 multiplies by 1.2.
        double _addCoin = Math.Ceiling(_HP * (0.02 + 0.00045 * Mathf.Min((int)PXSave.instance.NowLevel + 1, 150))) * 5000 * (1 + HeroForm.instance.m_AddCoinServerBuff / 100d);
        // AddCoin ignores the reply, and nothing below waits for it.
        GameServer.statsQuery(new StatsQuery(StatsAction.earn, "coin", _addCoin), AddCoin);

     
         GFXS _ef = ObjectPool.instance.GetObj<GFXS>("CashSkill1");
        if (_ef != null)
        {
            _ef.SetOpen(Vector3.zero);
        }
        // Ramps WoolControl from 0 toward 1 over five seconds of accumulated frame time; the loop
        // ends below 1, so 1 is set afterwards.
        for (float i = 0; i < 5f; i += Time.deltaTime)
        {

            WoolControl.Set(i / 5);
            yield return new WaitForEndOfFrame();
        }
        WoolControl.Set(1);


        GFX _ef1 = ObjectPool.instance.GetObj<GFX>("CashSkill11");
        if (_ef1 != null)
        {
            _ef1.Setup(Vector3.zero);
        }
       MasterAudio.PlaySoundAndForget("CashSkill0");
       SprayCGValue.instance.SetCoin(20, _addCoin, WoolControl.Position);

        yield return new WaitForSeconds(0.5f);
        _ef.SetClose();

        // With the five-second ramp and the 0.5 s above, m_isCashSkill1 stays set for about nine
        // seconds.
        yield return new WaitForSeconds(3.5f);

        m_isCashSkill1 = false;


    }

    void AddCoin(string error, string message) { 
    }

    IEnumerator CashSkill2()
    {
        SetCameraZoom();
        GFX _effect = ObjectPool.instance.GetObj<GFX>("CashSkill2");
        float _color = Mathf.Min(m_LevelSceneBG.m_SkillMask.color.a + Time.deltaTime * 0.3f, 0.5f);
        // The Min cap makes exactly 0.5 reachable, so this loop ends.
        while (_color != 0.5f)
        {
            _color = Mathf.Min(Mathf.Lerp(m_LevelSceneBG.m_SkillMask.color.a + Time.deltaTime * 0.3f, 1f, 0.1f), 0.5f);
            m_LevelSceneBG.m_SkillMask.color = new Color(0f, 0f, 0f, _color);
            yield return new WaitForFixedUpdate();
        }
        Wobble();
        _effect.Setup(m_NowBakemono.transform.position);

        yield return new WaitForSeconds(0.2f);

        // Both hits use health at the start plus 1, not the health left after the first hit.
        double _AllHP = (m_NowBakemono.m_HP + 1);
        for (int i = 0; i < 2; i++)
        {
            // A hidden touch panel skips the remaining hits, but the fade-out still runs.
            if (m_TouchPanel.activeSelf)
            {
                double _Damage = (_AllHP) / 2;

                // Each hit is 0.6*(HP+1): HP 1000 gives 600.6 per hit and 1201.2 for both, above
                // the starting health.
                _Damage += _Damage * 0.2f;

                m_NowBakemono.Damage(2, _Damage, 1, false);
                m_BossHP = m_NowBakemono.m_HP;

                BakemonoisDeath(m_NowBakemono.m_HP);

                FloatTextPanel.FloatShow(ACValue.instance.SetString(_Damage), 60, 0, new Vector3(0f, 500f, 0f), 1.2f, 0.7f);
                // Bar = 0.999 minus the remaining share of m_AllBossHP; half health left gives
                // 0.499.
                WoolControl.Set(0.999f - (float)(m_NowBakemono.m_HP / m_AllBossHP));

                yield return new WaitForSeconds(0.2f);
            }
            else
            { 
                break;
            }
        }

        // Lowers the mask's current alpha by 0.3 per second; Max clamps at exactly 0 so the loop
        // ends.
        while (_color != 0f)
        {
            _color = Mathf.Max(m_LevelSceneBG.m_SkillMask.color.a - Time.deltaTime * 0.3f, 0);
            m_LevelSceneBG.m_SkillMask.color = new Color(0f, 0f, 0f, _color);
            yield return new WaitForFixedUpdate();
        }
        m_isCashSkill2 = false;
    }

    /// <summary>
    /// Only sets the targets and m_ZoomOutTimer; it moves nothing itself.
    /// </summary>
    public void SetCameraZoom()
    {
        m_CamZoomTarget = CamZoom.Close;
        m_HpbarZoomTarget = HpBarZoom.Close;
        m_ZoomOutTimer = 1f;
    }



}
