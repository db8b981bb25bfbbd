/*
 * Drives the activity-boss panel. When it is enabled inside the event window, it asks the game
 * server for challenge-point and boss data, then fills six boss slots. Each slot is tied to one HP
 * item in GameServer.ItemList and kept in step by chained use and buy item queries. Update maps
 * the scroll view's horizontal offset to the selected slot and its reward, and two coroutines
 * count down the challenge-point refill and the event and per-tier timers. Persistent state lives
 * in PXSave.instance: the boss names, the event end seen last, and timers for the top three tiers.
 */
using DarkTonic.MasterAudio;
using ZallaDexLogin;
using GameSecurity;
using SimpleJSON;
using System;
using System.Collections;
using TextLocalization;
using UnityEngine;

public class ActivityBossPanel : MonoBehaviour
{
    /// <summary>
    /// Base attack shown in the attack label. Each server reply resets it to the larger of 50 and
    /// the player's MaxLevel, and it is shown multiplied by GetDmgMultiple.
    /// </summary>
    public safeDouble m_DMG = 50;
    /// <summary>
    /// Multiplier for the current challenge-point choice, as returned by GetDmgMultiple: 1, 5 or
    /// 10.
    /// </summary>
    public safeInt m_DmgMultiple = 1;
    /// <summary>
    /// Taken from cpInfo "lt" and used only to fill the challenge-time label.
    /// </summary>
    public safeFloat m_ChallengeBossTime = 30;

    /// <summary>
    /// Challenge points an attack spends: 1, 3 or 5. The three buttons set it, and each server
    /// reply resets it to 1.
    /// </summary>
    public int m_UseCP = 1;

    /// <summary>
    /// Current and maximum challenge points from the server. m_CPMax is also shown as the level
    /// "Lv." and decides which of the 3- and 5-point buttons are locked.
    /// </summary>
    public safeInt m_CP = 1;
    public safeInt m_CPMax = 1;

    /// <summary>
    /// Gem price of one "cpup" purchase, taken from GameServer.ExchangeRate. It stays 0 if no entry
    /// targets "cpup".
    /// </summary>
    public safeInt m_PayGem = 0;

    public UILabel m_CPLv;
    public UILabel m_CPValue;
    public UILabel m_CPCd;
    public UIProgressBar m_CPExpbar;

    public GameObject m_AddCPValue;
    public GameObject m_UseCP1Btn;
    public GameObject m_UseCP3Btn;
    public GameObject m_UseCP5Btn;

    public UISprite m_LockUseCP3Btn;
    public UISprite m_LockUseCP5Btn;

    /// <summary>
    /// Labels and icons for the selected slot and the timers. Update and ABChallengeTime rewrite
    /// them.
    /// </summary>
    public UILabel m_ABUptateTime;
    public UILabel m_ABChallengeTimeLeft;
    public UISprite m_ABLevel;
    public UITexture m_ABItemEquipmentIcon;
    public UISprite m_ABItemEquipmentForm;
    public UILabel m_ABItemTcCount;
    public UILabel m_ABAttack;
    public UILabel m_ABChallengeTime;

    /// <summary>
    /// One entry per boss slot in tier order N, R, SR, SSR, UR, LG. The code indexes entries 0 to 5
    /// directly, so the array needs at least six.
    /// </summary>
    public ABBossDate[] m_ABBossDate;
    /// <summary>
    /// Per-slot widgets, plus the boss name chosen in OnCheckServerWB and the HP last read from
    /// that tier's item.
    /// </summary>
    [Serializable]
    public struct ABBossDate
    {
        public UILabel Name;
        public UITexture BossIcon;
        public UILabel HPValue;
        public UISprite HPBar;
        public string BossName;
        public double BossHP;
    }

    public GameObject m_Panel;
    public GameObject m_AttackTip;
    public UIPanel m_BossScrollView;
    public UILabel m_PanelName;

    /// <summary>
    /// Slot index 0–5, chosen by Update from the scroll offset. ABChallengeTime and ResetBossHP
    /// read it to pick a tier.
    /// </summary>
    public int m_SelectBoss = 0;

    /// <summary>
    /// The server's "info" object with "wbInfo" rewritten per slot. It is null until the first
    /// successful reply, so Update does nothing before then.
    /// </summary>
    public JSONClass m_ABInfoJSON;

    /// <summary>
    /// Handlers are wired once here, so they stay bound across later OnEnable and OnDisable cycles.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_UseCP1Btn).onClick = OnUseCP1;
        UIEventListener.Get(m_UseCP3Btn).onClick = OnUseCP3;
        UIEventListener.Get(m_UseCP5Btn).onClick = OnUseCP5;
        UIEventListener.Get(m_AddCPValue).onClick = OnAddCPvalue;
        UIEventListener.Get(m_AttackTip).onClick = OnAttackTip;
    }

    void Update()
    {
        if (m_ABInfoJSON == null)
        {
            return;
        }

        // Each slot takes a 700-unit band of clipOffset.x; the first band ends at 350 and the last
        // is open from 3150. For example, an offset of 1400 falls in [1050, 1750) and selects slot
        // 2, SR. The reward count and icon come from that slot's wbInfo entry, whose
        // reward01result OnCheckServerWB set, and all of this is redone every frame.
        if (m_BossScrollView.clipOffset.x < 350)
        {
            m_SelectBoss = 0;
            m_ABLevel.spriteName = "N";
            m_ABItemTcCount.text = "x" + m_ABInfoJSON["wbInfo"][0]["reward02qty"];
            m_ABItemEquipmentIcon.mainTexture = SetItemIconName(m_ABInfoJSON["wbInfo"][0]["reward01result"]);
            m_ABItemEquipmentForm.spriteName = "Level1";
        }
        else if (m_BossScrollView.clipOffset.x >= 350 && m_BossScrollView.clipOffset.x < 1050)
        {
            m_SelectBoss = 1;
            m_ABLevel.spriteName = "R";
            m_ABItemTcCount.text = "x" + m_ABInfoJSON["wbInfo"][1]["reward02qty"];
            m_ABItemEquipmentIcon.mainTexture = SetItemIconName(m_ABInfoJSON["wbInfo"][1]["reward01result"]);
            m_ABItemEquipmentForm.spriteName = "Level2";
        }
        else if (m_BossScrollView.clipOffset.x >= 1050 && m_BossScrollView.clipOffset.x < 1750)
        {
            m_SelectBoss = 2;
            m_ABLevel.spriteName = "SR";
            m_ABItemTcCount.text = "x" + m_ABInfoJSON["wbInfo"][2]["reward02qty"];
            m_ABItemEquipmentIcon.mainTexture = SetItemIconName(m_ABInfoJSON["wbInfo"][2]["reward01result"]);
            m_ABItemEquipmentForm.spriteName = "Level2";
        }
        else if (m_BossScrollView.clipOffset.x >= 1750 && m_BossScrollView.clipOffset.x < 2450)
        {
            m_SelectBoss = 3;
            m_ABLevel.spriteName = "SSR";
            m_ABItemTcCount.text = "x" + m_ABInfoJSON["wbInfo"][3]["reward02qty"];
            m_ABItemEquipmentIcon.mainTexture = SetItemIconName(m_ABInfoJSON["wbInfo"][3]["reward01result"]);
            m_ABItemEquipmentForm.spriteName = "Level3";
        }
        else if (m_BossScrollView.clipOffset.x >= 2450 && m_BossScrollView.clipOffset.x < 3150)
        {
            m_SelectBoss = 4;
            m_ABLevel.spriteName = "UR";
            m_ABItemTcCount.text = "x" + m_ABInfoJSON["wbInfo"][4]["reward02qty"];
            m_ABItemEquipmentIcon.mainTexture = SetItemIconName(m_ABInfoJSON["wbInfo"][4]["reward01result"]);
            m_ABItemEquipmentForm.spriteName = "Level3";
        }
        else
        {
            m_SelectBoss = 5;
            m_ABLevel.spriteName = "LG";
            m_ABItemTcCount.text = "x" + m_ABInfoJSON["wbInfo"][5]["reward02qty"];
            m_ABItemEquipmentIcon.mainTexture = SetItemIconName(m_ABInfoJSON["wbInfo"][5]["reward01result"]);
            m_ABItemEquipmentForm.spriteName = "Level3";
        }
    }

    void OnEnable()
    {
        m_PanelName.text = Language.text("activityboss");

        // The event window comes from two localized strings parsed as dates. The server is queried
        // only while server time lies strictly between them; otherwise a notice is shown and
        // m_Panel stays hidden.
        System.DateTime ActivityBossStart = Convert.ToDateTime(Language.text("ActivityBossStart"));
        System.DateTime ActivityBossEnd = Convert.ToDateTime(Language.text("ActivityBossEnd"));
        if (ActivityBossStart < GameServer.ServerTime && ActivityBossEnd > GameServer.ServerTime)
        {
            Loading.WaitShow();
            GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.wbcpCheck, null, 1), OnCheckServerWB);
        }
        else
        {
            TextEffect.Notice(Language.text("cohtap815"));
        }
    }

    /// <summary>
    /// Handles the wbcpCheck reply that OnEnable requests. First the slot names are settled and
    /// written into m_ABInfoJSON, then CP state and buttons are filled, then HP items are reset or
    /// rebought depending on whether the stored event end matches the current one. Only after that
    /// is the new end saved, the slots drawn, both coroutines started and the panel shown. On error
    /// the overlay is hidden and m_Panel stays inactive.
    /// </summary>
    void OnCheckServerWB(string err, string message)
    {
        if (err != null)
        {
            TextEffect.Notice(Language.text("reportFail"));
            Loading.Hide();
            return;
        }

        if (message != null)
        {
            JSONClass info = (JSONClass)JSONClass.Parse(message);

            JSONClass cpInfo = (JSONClass)JSONClass.Parse(info["info"]["cpInfo"].ToString());

            m_ABInfoJSON = (JSONClass)JSONClass.Parse(info["info"].ToString());

            // Each slot appends its 1-based index to a randomly picked prefix, so slot 0 gets a
            // name ending in "1" and slot 5 one ending in "6". GetActivityBossHP reads the
            // character at index 5, so for a prefix such as "ABCDE" the name "ABCDE3" maps to the
            // SR item.
            string[] BossformName = Language.text("ActivityBossNumber").Split(',');
            for (int i = 0; i < 6; i++)
            {
                string _BossName = BossformName[UnityEngine.Random.Range(0, BossformName.Length)] + (i + 1);

                // The stored name is replaced when it is empty or null, or when the stored event
                // end differs from the current one, so a new event starts with fresh names.
                if (PXSave.instance.AB_Number[i] == string.Empty || PXSave.instance.AB_Number[i] == null || PXSave.instance.ActivityBossOverTime != Convert.ToDateTime(Language.text("ActivityBossEnd")))
                {
                    PXSave.instance.AB_Number[i] = _BossName;
                }

                // The random and stored names end in the same digit, so this checks the tier's HP
                // item. While that item is above zero the stored name is kept and the boss stays
                // the same across openings; at zero a new random name is stored.
                if (GetActivityBossHP(_BossName) > 0)
                {
                    _BossName = PXSave.instance.AB_Number[i];
                }
                else
                {
                    PXSave.instance.AB_Number[i] = _BossName;
                }

                // bossNumber drives the slot's labels and icon. reward01result is the same name
                // with "WB" turned into "SOL", which Update uses for the reward icon.
                m_ABInfoJSON["wbInfo"][i]["bossNumber"] = _BossName;
                m_ABInfoJSON["wbInfo"][i]["reward01result"] = _BossName.Replace("WB", "SOL");
            }

            m_CP = cpInfo["cp"].AsInt;
            m_CPMax = cpInfo["cpmax"].AsInt;
            // For example, a MaxLevel of 80 gives 80, and a MaxLevel of 20 gives 50.
            m_DMG = Math.Max(50, (int)PXSave.instance.MaxLevel);
            m_DmgMultiple = 1;
            m_ChallengeBossTime = cpInfo["lt"].AsFloat;
            m_UseCP = 1;
            // The loop does not break, so if several entries target "cpup", the last one sets the
            // price.
            for (int i = 0; i < GameServer.ExchangeRate.Length; i++)
            {
                if (GameServer.ExchangeRate[i].to == "cpup")
                {
                    m_PayGem = GameServer.ExchangeRate[i].pay;
                }
            }

            // "da1b" marks the chosen button and "da1c" the others, so the one-point button shows
            // as selected, matching m_UseCP = 1.
            m_UseCP1Btn.GetComponent<UISprite>().spriteName = "da1b";
            m_UseCP3Btn.GetComponent<UISprite>().spriteName = "da1c";
            m_UseCP5Btn.GetComponent<UISprite>().spriteName = "da1c";

            // At m_CPMax 10 or more the bar is full. Below that it shows cpxp over cpnext; for
            // example, 30 of 120 gives 0.25.
            m_CPExpbar.value = m_CPMax >= 10 ? 1 : cpInfo["cpxp"].AsFloat / cpInfo["cpnext"].AsFloat;
            m_CPLv.SetText("Lv." + m_CPMax);
            m_CPValue.SetText(m_CP + " / " + m_CPMax);

            m_ABChallengeTime.text = Language.text("cohtap810").Replace("[time]", m_ChallengeBossTime.ToString());
            m_ABAttack.text = Language.text("cohtap811").Replace("[atk]", ACValue.instance.SetString(m_DMG * GetDmgMultiple(m_UseCP)));

            // The 3- and 5-point buttons stay greyed and locked until m_CPMax reaches 3 and 5.
            // OnUseCP3 and OnUseCP5 check the same limits.
            if (m_CPMax < 3)
            {
                m_UseCP3Btn.GetComponent<UISprite>().SetColor(new Color(0.5f, 0.5f, 0.5f));
                m_LockUseCP3Btn.SetActive(true);
                m_UseCP5Btn.GetComponent<UISprite>().SetColor(new Color(0.5f, 0.5f, 0.5f));
                m_LockUseCP5Btn.SetActive(true);
            }
            else if (m_CPMax < 5 && m_CPMax >= 3)
            {
                m_UseCP3Btn.GetComponent<UISprite>().SetColor(new Color(1f, 1f, 1f));
                m_LockUseCP3Btn.SetActive(false);
                m_UseCP5Btn.GetComponent<UISprite>().SetColor(new Color(0.5f, 0.5f, 0.5f));
                m_LockUseCP5Btn.SetActive(true);
            }
            else
            {
                m_UseCP3Btn.GetComponent<UISprite>().SetColor(new Color(1f, 1f, 1f));
                m_LockUseCP3Btn.SetActive(false);
                m_UseCP5Btn.GetComponent<UISprite>().SetColor(new Color(1f, 1f, 1f));
                m_LockUseCP5Btn.SetActive(false);
            }

            // A stored end that differs from the current one means this event is new here. The
            // three tier timers are cleared. Each tier's HP item is used with its whole count and
            // then rebought through its OnUseBoss and OnUpdateBoss pair, or bought directly when
            // the count is zero.
            if (PXSave.instance.ActivityBossOverTime != Convert.ToDateTime(Language.text("ActivityBossEnd")))
            {
                PXSave.instance.ActivityBoss_SSRTime = new System.DateTime();
                PXSave.instance.ActivityBoss_URTime = new System.DateTime();
                PXSave.instance.ActivityBoss_LGTime = new System.DateTime();

                if (GameServer.ItemList["ABNHP"].AsInt > 0)
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.use, "ABNHP", GameServer.ItemList["ABNHP"].AsInt), OnUseBossNHP);
                }
                else
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABNHP", 39000), OnUpdateBossNHP);
                }

                if (GameServer.ItemList["ABRHP"].AsInt > 0)
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.use, "ABRHP", GameServer.ItemList["ABRHP"].AsInt), OnUseBossRHP);
                }
                else
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABRHP", 420000), OnUpdateBossRHP);
                }

                if (GameServer.ItemList["ABSRHP"].AsInt > 0)
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.use, "ABSRHP", GameServer.ItemList["ABSRHP"].AsInt), OnUseBossSRHP);
                }
                else
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABSRHP", 1350000), OnUpdateBossSRHP);
                }

                if (GameServer.ItemList["ABSSRHP"].AsInt > 0)
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.use, "ABSSRHP", GameServer.ItemList["ABSSRHP"].AsInt), OnUseBossSSRHP);
                }
                else
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABSSRHP", 19200000), OnUpdateBossSSRHP);
                }

                if (GameServer.ItemList["ABURHP"].AsInt > 0)
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.use, "ABURHP", GameServer.ItemList["ABURHP"].AsInt), OnUseBossURHP);
                }
                else
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABURHP", 43200000), OnUpdateBossURHP);
                }

                if (GameServer.ItemList["ABLGHP"].AsInt > 0)
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.use, "ABLGHP", GameServer.ItemList["ABLGHP"].AsInt), OnUseBossLGHP);
                }
                else
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABLGHP", 120000000), OnUpdateBossLGHP);
                }
            }
            else
            {
                // Within the same event, the lower three tiers are rebought only when their HP
                // item is at zero or below.
                if (GameServer.ItemList["ABNHP"].AsInt <= 0)
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABNHP", 39000), OnUpdateBossNHP);
                }

                if (GameServer.ItemList["ABRHP"].AsInt <= 0)
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABRHP", 420000), OnUpdateBossRHP);
                }

                if (GameServer.ItemList["ABSRHP"].AsInt <= 0)
                {
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABSRHP", 1350000), OnUpdateBossSRHP);
                }

                // A timer in the past that is not DateTime's default value has run out, so it is
                // cleared and the SSR item is used and rebought, or just bought when empty. A
                // running or default timer leaves the item alone unless it is empty; in that case
                // the timer is cleared and the item rebought.
                if (PXSave.instance.ActivityBoss_SSRTime.Subtract(GameServer.ServerTime).TotalSeconds < 0 && PXSave.instance.ActivityBoss_SSRTime.Subtract(GameServer.ServerTime).TotalDays > -700000)
                {
                    PXSave.instance.ActivityBoss_SSRTime = new System.DateTime();
                    if (GameServer.ItemList["ABSSRHP"].AsInt > 0)
                    {
                        GameServer.itemQuery(new ItemQuery(ItemAction.use, "ABSSRHP", GameServer.ItemList["ABSSRHP"].AsInt), OnUseBossSSRHP);
                    }
                    else
                    {
                        GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABSSRHP", 19200000), OnUpdateBossSSRHP);
                    }
                }
                else
                {
                    if (GameServer.ItemList["ABSSRHP"].AsInt <= 0)
                    {
                        PXSave.instance.ActivityBoss_SSRTime = new System.DateTime();
                        GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABSSRHP", 19200000), OnUpdateBossSSRHP);
                    }
                }

                // Same rule as for SSR, applied to the UR item and its timer.
                if (PXSave.instance.ActivityBoss_URTime.Subtract(GameServer.ServerTime).TotalSeconds < 0 && PXSave.instance.ActivityBoss_URTime.Subtract(GameServer.ServerTime).TotalDays > -700000)
                {
                    PXSave.instance.ActivityBoss_URTime = new System.DateTime();
                    if (GameServer.ItemList["ABURHP"].AsInt > 0)
                    {
                        GameServer.itemQuery(new ItemQuery(ItemAction.use, "ABURHP", GameServer.ItemList["ABURHP"].AsInt), OnUseBossURHP);
                    }
                    else
                    {
                        GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABURHP", 43200000), OnUpdateBossURHP);
                    }
                }
                else
                {
                    if (GameServer.ItemList["ABURHP"].AsInt <= 0)
                    {
                        PXSave.instance.ActivityBoss_URTime = new System.DateTime();
                        GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABURHP", 43200000), OnUpdateBossURHP);
                    }
                }

                // Same rule again for the LG item and its timer.
                if (PXSave.instance.ActivityBoss_LGTime.Subtract(GameServer.ServerTime).TotalSeconds < 0 && PXSave.instance.ActivityBoss_LGTime.Subtract(GameServer.ServerTime).TotalDays > -700000)
                {
                    PXSave.instance.ActivityBoss_LGTime = new System.DateTime();
                    if (GameServer.ItemList["ABLGHP"].AsInt > 0)
                    {
                        GameServer.itemQuery(new ItemQuery(ItemAction.use, "ABLGHP", GameServer.ItemList["ABLGHP"].AsInt), OnUseBossLGHP);
                    }
                    else
                    {
                        GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABLGHP", 120000000), OnUpdateBossLGHP);
                    }
                }
                else
                {
                    if (GameServer.ItemList["ABLGHP"].AsInt <= 0)
                    {
                        PXSave.instance.ActivityBoss_LGTime = new System.DateTime();
                        GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABLGHP", 120000000), OnUpdateBossLGHP);
                    }
                }
            }

            // This is saved only after both comparisons with the previous end above. Later replies
            // within this event therefore take the same-event path.
            PXSave.instance.ActivityBossOverTime = Convert.ToDateTime(Language.text("ActivityBossEnd"));

            // Slots are drawn from ItemList as it stands now. The item queries sent above report
            // through their OnUpdateBoss callbacks, which redraw each slot when they succeed.
            for (int i = 0; i < 6; i++)
            {
                string _Name = m_ABInfoJSON["wbInfo"][i]["bossNumber"];

                m_ABBossDate[i].BossName = _Name;
                m_ABBossDate[i].BossHP = GetActivityBossHP(m_ABBossDate[i].BossName);

                m_ABBossDate[i].Name.text = Language.text(_Name.Replace("SP", "SOL"));
                // The icon comes from the first five characters of the name.
                m_ABBossDate[i].BossIcon.mainTexture = SetBakemonoIconName(m_ABInfoJSON["wbInfo"][i]["bossNumber"]);
                m_ABBossDate[i].HPValue.text = ACValue.instance.SetString(m_ABBossDate[i].BossHP) + " / " + ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][i]["bossHP"].AsDouble);
                // The fill is current HP over the tier's wbInfo bossHP; for example, 19500 of
                // 39000 gives 0.5.
                m_ABBossDate[i].HPBar.fillAmount = (float)(m_ABBossDate[i].BossHP / m_ABInfoJSON["wbInfo"][i]["bossHP"].AsDouble);
            }

            // cpt is multiplied by 60 before CPcdtime adds it as seconds to 1970-01-01, so it
            // counts minutes.
            StartCoroutine(CPcdtime(cpInfo["cpt"].AsInt * 60));
            StartCoroutine(ABChallengeTime());

            // The panel is shown only here, after a successful reply, and the save is then written
            // with PXSave.save(true).
            m_Panel.SetActive(true);
            PXSave.save(true);
            Loading.Hide();
        }
    }

    /// <summary>
    /// Asks the player to resume; yes sends the request again.
    /// </summary>
    void AskResend(ItemQuery i_Query, ZallaDexProfileCallback i_Callback)
    {
        ConfirmationWindow.Create(Language.text("confirmResumeGame"), delegate(bool value) { if (value) GameServer.itemQuery(i_Query, i_Callback); });
    }

    /// <summary>
    /// On error the player is asked to resume, which sends the same use request again. On success
    /// the tier's HP item is bought back.
    /// </summary>
    void OnUseBossLGHP(string err, string message)
    {
        if (err != null)
        {
            // The resend quantity is read from ItemList again at the time of the error.
            AskResend(new ItemQuery(ItemAction.use, "ABLGHP", GameServer.ItemList["ABLGHP"].AsInt), OnUseBossLGHP);
        }
        else
        {
            GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABLGHP", 120000000), OnUpdateBossLGHP);
        }
    }

    /// <summary>
    /// On error the player is asked to resume, which sends the buy again. On success slot 5's HP
    /// label and bar are refreshed from the item list.
    /// </summary>
    void OnUpdateBossLGHP(string err, string message)
    {
        if (err != null)
        {
            AskResend(new ItemQuery(ItemAction.buy, "ABLGHP", 120000000), OnUpdateBossLGHP);
        }
        else
        {
            m_ABBossDate[5].BossHP = GetActivityBossHP(m_ABBossDate[5].BossName);
            m_ABBossDate[5].HPValue.text = ACValue.instance.SetString(m_ABBossDate[5].BossHP) + " / " + ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][5]["bossHP"].AsDouble);
            m_ABBossDate[5].HPBar.fillAmount = (float)(m_ABBossDate[5].BossHP / m_ABInfoJSON["wbInfo"][5]["bossHP"].AsDouble);
        }
    }

    /// <summary>
    /// Uses the same use-then-rebuy flow as the LG handler, for the UR item. Success leads to
    /// OnUpdateBossURHP.
    /// </summary>
    void OnUseBossURHP(string err, string message)
    {
        if (err != null)
        {
            AskResend(new ItemQuery(ItemAction.use, "ABURHP", GameServer.ItemList["ABURHP"].AsInt), OnUseBossURHP);
        }
        else
        {
            GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABURHP", 43200000), OnUpdateBossURHP);
        }
    }

    /// <summary>
    /// On success it redraws slot 4 from the UR item; on error it offers to resend the same buy.
    /// </summary>
    void OnUpdateBossURHP(string err, string message)
    {
        if (err != null)
        {
            AskResend(new ItemQuery(ItemAction.buy, "ABURHP", 43200000), OnUpdateBossURHP);
        }
        else
        {
            m_ABBossDate[4].BossHP = GetActivityBossHP(m_ABBossDate[4].BossName);
            m_ABBossDate[4].HPValue.text = ACValue.instance.SetString(m_ABBossDate[4].BossHP) + " / " + ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][4]["bossHP"].AsDouble);
            m_ABBossDate[4].HPBar.fillAmount = (float)(m_ABBossDate[4].BossHP / m_ABInfoJSON["wbInfo"][4]["bossHP"].AsDouble);
        }
    }

    /// <summary>
    /// Runs the use-then-rebuy flow for the SSR item. Success leads to OnUpdateBossSSRHP.
    /// </summary>
    void OnUseBossSSRHP(string err, string message)
    {
        if (err != null)
        {
            AskResend(new ItemQuery(ItemAction.use, "ABSSRHP", GameServer.ItemList["ABSSRHP"].AsInt), OnUseBossSSRHP);
        }
        else
        {
            GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABSSRHP", 19200000), OnUpdateBossSSRHP);
        }
    }

    /// <summary>
    /// On success it redraws slot 3 from the SSR item; on error it offers to resend the buy.
    /// </summary>
    void OnUpdateBossSSRHP(string err, string message)
    {
        if (err != null)
        {
            AskResend(new ItemQuery(ItemAction.buy, "ABSSRHP", 19200000), OnUpdateBossSSRHP);
        }
        else
        {
            m_ABBossDate[3].BossHP = GetActivityBossHP(m_ABBossDate[3].BossName);
            m_ABBossDate[3].HPValue.text = ACValue.instance.SetString(m_ABBossDate[3].BossHP) + " / " + ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][3]["bossHP"].AsDouble);
            m_ABBossDate[3].HPBar.fillAmount = (float)(m_ABBossDate[3].BossHP / m_ABInfoJSON["wbInfo"][3]["bossHP"].AsDouble);
        }
    }

    /// <summary>
    /// Runs the use-then-rebuy flow for the SR item. Success leads to OnUpdateBossSRHP.
    /// </summary>
    void OnUseBossSRHP(string err, string message)
    {
        if (err != null)
        {
            AskResend(new ItemQuery(ItemAction.use, "ABSRHP", GameServer.ItemList["ABSRHP"].AsInt), OnUseBossSRHP);
        }
        else
        {
            GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABSRHP", 1350000), OnUpdateBossSRHP);
        }
    }

    /// <summary>
    /// On success it redraws slot 2 from the SR item; on error it offers to resend the buy.
    /// </summary>
    void OnUpdateBossSRHP(string err, string message)
    {
        if (err != null)
        {
            AskResend(new ItemQuery(ItemAction.buy, "ABSRHP", 1350000), OnUpdateBossSRHP);
        }
        else
        {
            m_ABBossDate[2].BossHP = GetActivityBossHP(m_ABBossDate[2].BossName);
            m_ABBossDate[2].HPValue.text = ACValue.instance.SetString(m_ABBossDate[2].BossHP) + " / " + ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][2]["bossHP"].AsDouble);
            m_ABBossDate[2].HPBar.fillAmount = (float)(m_ABBossDate[2].BossHP / m_ABInfoJSON["wbInfo"][2]["bossHP"].AsDouble);
        }
    }

    /// <summary>
    /// Runs the use-then-rebuy flow for the R item. Success leads to OnUpdateBossRHP.
    /// </summary>
    void OnUseBossRHP(string err, string message)
    {
        if (err != null)
        {
            AskResend(new ItemQuery(ItemAction.use, "ABRHP", GameServer.ItemList["ABRHP"].AsInt), OnUseBossRHP);
        }
        else
        {
            GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABRHP", 420000), OnUpdateBossRHP);
        }
    }

    /// <summary>
    /// On success it redraws slot 1 from the R item; on error it offers to resend the buy.
    /// </summary>
    void OnUpdateBossRHP(string err, string message)
    {
        if (err != null)
        {
            AskResend(new ItemQuery(ItemAction.buy, "ABRHP", 420000), OnUpdateBossRHP);
        }
        else
        {
            m_ABBossDate[1].BossHP = GetActivityBossHP(m_ABBossDate[1].BossName);
            m_ABBossDate[1].HPValue.text = ACValue.instance.SetString(m_ABBossDate[1].BossHP) + " / " + ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][1]["bossHP"].AsDouble);
            m_ABBossDate[1].HPBar.fillAmount = (float)(m_ABBossDate[1].BossHP / m_ABInfoJSON["wbInfo"][1]["bossHP"].AsDouble);
        }
    }

    /// <summary>
    /// Runs the use-then-rebuy flow for the N item. Success leads to OnUpdateBossNHP.
    /// </summary>
    void OnUseBossNHP(string err, string message)
    {
        if (err != null)
        {
            AskResend(new ItemQuery(ItemAction.use, "ABNHP", GameServer.ItemList["ABNHP"].AsInt), OnUseBossNHP);
        }
        else
        {
            GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABNHP", 39000), OnUpdateBossNHP);
        }
    }

    /// <summary>
    /// On success it redraws slot 0 from the N item; on error it offers to resend the buy.
    /// </summary>
    void OnUpdateBossNHP(string err, string message)
    {
        if (err != null)
        {
            AskResend(new ItemQuery(ItemAction.buy, "ABNHP", 39000), OnUpdateBossNHP);
        }
        else
        {
            m_ABBossDate[0].BossHP = GetActivityBossHP(m_ABBossDate[0].BossName);
            m_ABBossDate[0].HPValue.text = ACValue.instance.SetString(m_ABBossDate[0].BossHP) + " / " + ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][0]["bossHP"].AsDouble);
            m_ABBossDate[0].HPBar.fillAmount = (float)(m_ABBossDate[0].BossHP / m_ABInfoJSON["wbInfo"][0]["bossHP"].AsDouble);
        }
    }

    void OnDisable()
    {
        UITooltip.Hide();
        // Hiding m_Panel means the next OnEnable shows it again only after a successful server
        // reply.
        m_Panel.SetActive(false);
    }

    /// <summary>
    /// Selects one point and multiplier 1. Unlike the 3- and 5-point buttons, it has no m_CPMax
    /// check.
    /// </summary>
    void OnUseCP1(GameObject i_go)
    {
        MasterAudio.PlaySoundAndForget("Click");
        m_UseCP1Btn.GetComponent<UISprite>().spriteName = "da1b";
        m_UseCP3Btn.GetComponent<UISprite>().spriteName = "da1c";
        m_UseCP5Btn.GetComponent<UISprite>().spriteName = "da1c";

        m_UseCP = 1;
        m_DmgMultiple = GetDmgMultiple(m_UseCP);
        m_ABAttack.text = Language.text("cohtap811").Replace("[atk]", ACValue.instance.SetString(m_DMG * m_DmgMultiple));
    }

    /// <summary>
    /// Refused with a notice while m_CPMax is under 3. Otherwise it selects 3 points and multiplier
    /// 5, so an m_DMG of 80 shows 400.
    /// </summary>
    void OnUseCP3(GameObject i_go)
    {
        MasterAudio.PlaySoundAndForget("Click");

        if (m_CPMax < 3)
        {
            TextEffect.Notice(Language.text("cohtap808"));
            return;
        }

        m_UseCP1Btn.GetComponent<UISprite>().spriteName = "da1c";
        m_UseCP3Btn.GetComponent<UISprite>().spriteName = "da1b";
        m_UseCP5Btn.GetComponent<UISprite>().spriteName = "da1c";

        m_UseCP = 3;
        m_DmgMultiple = GetDmgMultiple(m_UseCP);
        m_ABAttack.text = Language.text("cohtap811").Replace("[atk]", ACValue.instance.SetString(m_DMG * m_DmgMultiple));
    }

    /// <summary>
    /// Needs m_CPMax of at least 5, and then selects multiplier 10, so an m_DMG of 80 shows 800.
    /// </summary>
    void OnUseCP5(GameObject i_go)
    {
        MasterAudio.PlaySoundAndForget("Click");

        if (m_CPMax < 5)
        {
            TextEffect.Notice(Language.text("cohtap808"));
            return;
        }

        m_UseCP1Btn.GetComponent<UISprite>().spriteName = "da1c";
        m_UseCP3Btn.GetComponent<UISprite>().spriteName = "da1c";
        m_UseCP5Btn.GetComponent<UISprite>().spriteName = "da1b";

        m_UseCP = 5;
        m_DmgMultiple = GetDmgMultiple(m_UseCP);
        m_ABAttack.text = Language.text("cohtap811").Replace("[atk]", ACValue.instance.SetString(m_DMG * m_DmgMultiple));
    }

    /// <summary>
    /// Does nothing when points are already at their maximum. Otherwise it asks for confirmation at
    /// m_PayGem gems, and CheckBuyCPItem continues the purchase.
    /// </summary>
    void OnAddCPvalue(GameObject i_go)
    {
        if (m_CP >= m_CPMax)
        {
            return;
        }

        ConfirmationWindow.Create(
        Language.text("cohtap809").Replace("[CP]", m_CPMax.ToString()),
        new ItemCost(InGameCurrency.gem, (float)m_PayGem),
        CheckBuyCPItem);
    }

    void OnAttackTip(GameObject go)
    {
        UITooltip.Show(Language.text("cohtap826"));
    }

    /// <summary>
    /// Opens the same confirmation as the add button, but without the full-points check.
    /// </summary>
    public void TipBuyCPItem()
    {
        ConfirmationWindow.Create(
        Language.text("cohtap809").Replace("[CP]", m_CPMax.ToString()),
        new ItemCost(InGameCurrency.gem, (float)m_PayGem),
        CheckBuyCPItem);
    }

    /// <summary>
    /// Runs the purchase chain: confirmation, then a local gem check, then the "cpup" item buy
    /// (OnBuyCPItem), then the weekly-boss cpup action (OnBuyCP). Whichever step ends the chain
    /// hides the loading overlay shown here.
    /// </summary>
    void CheckBuyCPItem(bool value)
    {
        if (!value) { return; }

        if (!PXSave.canAfford(new ItemCost(InGameCurrency.gem, (float)m_PayGem)))
        {
            TextEffect.Notice(Language.text("cannotAffordGem"));
            return;
        }

        Loading.WaitShow();
        GameServer.itemQuery(new ItemQuery(ItemAction.buy, "cpup", 1), OnBuyCPItem);
    }

    void OnBuyCPItem(string err, string message)
    {
        if (err != null)
        {
            Loading.Hide();
            TextEffect.Notice(Language.text("reportFail"));
            return;
        }

        // The item purchase does not refresh CP by itself; this second request returns the new
        // cpInfo.
        GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.cpup, null, 1), OnBuyCP);
    }

    void OnBuyCP(string err, string message)
    {
        Loading.Hide();
        if (err != null)
        {
            TextEffect.Notice(Language.text("reportFail"));
            return;
        }

        if (message != null)
        {
            // Gems are deducted locally only after both requests succeed and a message came back.
            PXSave.pay(new ItemCost(InGameCurrency.gem, (float)m_PayGem));
            JSONClass info = (JSONClass)JSONClass.Parse(message);
            JSONClass cpInfo = (JSONClass)JSONClass.Parse(info["info"]["cpInfo"].ToString());
            m_CP = cpInfo["cp"].AsInt;
            m_CPMax = cpInfo["cpmax"].AsInt;

            m_CPExpbar.value = m_CPMax >= 10 ? 1 : cpInfo["cpxp"].AsFloat / cpInfo["cpnext"].AsFloat;
            m_CPLv.SetText("Lv." + m_CPMax);
            m_CPValue.text = m_CP + " / " + m_CPMax;
            if (cpInfo != null)
            {
                // Starts a new refill countdown from the returned cpt.
                StartCoroutine(CPcdtime(cpInfo["cpt"].AsInt * 60));
            }
        }
    }

    /// <summary>
    /// Refreshes the event countdown and the selected tier's challenge timer every half second for
    /// as long as it runs. When either the event or a set tier timer has passed, it deactivates the
    /// parent object.
    /// </summary>
    IEnumerator ABChallengeTime()
    {
        var _ServerUpdateTime = new TimeSpan();
        var _ABChallengeTime = new TimeSpan();

        int _shownBoss;

        while (true)
        {
            // Slots 3–5 (SSR, UR, LG) use their own stored timers. Slots 0–2 use the event end, so
            // their challenge time equals the event countdown.
            if (m_SelectBoss == 3)
            {
                _ABChallengeTime = PXSave.instance.ActivityBoss_SSRTime.Subtract(GameServer.ServerTime);
            }
            else if (m_SelectBoss == 4)
            {
                _ABChallengeTime = PXSave.instance.ActivityBoss_URTime.Subtract(GameServer.ServerTime);
            }
            else if (m_SelectBoss == 5)
            {
                _ABChallengeTime = PXSave.instance.ActivityBoss_LGTime.Subtract(GameServer.ServerTime);
            }
            else
            {
                _ABChallengeTime = PXSave.instance.ActivityBossOverTime.Subtract(GameServer.ServerTime);
            }

            _ServerUpdateTime = PXSave.instance.ActivityBossOverTime.Subtract(GameServer.ServerTime);

            if (_ServerUpdateTime.TotalMilliseconds > 0)
            {
                m_ABUptateTime.text = Language.text("waitAction") + "\n"
                    + _ServerUpdateTime.Days + Language.text("day") + _ServerUpdateTime.Hours
                    + Language.text("hour") + _ServerUpdateTime.Minutes + Language.text("minute")
                    + _ServerUpdateTime.Seconds + Language.text("sec");
            }
            else
            {
                // Once the event end has passed, the parent is switched off.
                transform.parent.gameObject.SetActive(false);
            }

            if (_ABChallengeTime.TotalMilliseconds > 0)
            {
                // Slots 0–2 show no challenge timer.
                if (m_SelectBoss < 3)
                {
                    m_ABChallengeTimeLeft.text = string.Empty;
                }
                else
                {
                    // Whole days are folded into the hours; for example, 1 day 2 h 5 min 9 s shows
                    // as "26:05:09".
                    m_ABChallengeTimeLeft.text =
                        Language.text("cohtap814").Replace("[time]", ((_ABChallengeTime.Hours + _ABChallengeTime.Days * 24) + ":" + _ABChallengeTime.Minutes.ToString("00") + ":" + _ABChallengeTime.Seconds.ToString("00")));
                }
            }
            else
            {
                _shownBoss = m_SelectBoss;

                // A difference at or below -700000 days means the timer holds DateTime's default
                // value, so the panel shows a message and stays open. It then waits until the
                // player scrolls to another boss or the event countdown's second changes before
                // looping again, so the countdown above and its end check go on.
                if (_ABChallengeTime.TotalDays <= -700000)
                {
                    m_ABChallengeTimeLeft.text = Language.text("cohtap812");
                    yield return new WaitWhile(() => _shownBoss == m_SelectBoss && PXSave.instance.ActivityBossOverTime.Subtract(GameServer.ServerTime).Seconds == _ServerUpdateTime.Seconds);
                }
                else
                {
                    // A timer that has truly run out, rather than one at the default, closes the
                    // parent just as the event end does.
                    transform.parent.gameObject.SetActive(false);
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Counts down to the next challenge point, or only hides the label when points are full. The
    /// target is i_TimeINT seconds after 1970-01-01, moved back by three hours plus the DSTime
    /// hours. When it passes, the server is asked again, and a successful CheckServerCP starts a
    /// new countdown.
    /// </summary>
    IEnumerator CPcdtime(int i_TimeINT)
    {
        if (m_CP >= m_CPMax)
        {
            m_CPCd.SetActive(false);
            yield return null;
        }
        else
        {
            m_CPCd.SetActive(true);
            int _dstime = 0;
            // DSTime is parsed only when its localized text differs from its key. A failed parse
            // leaves 0, while "1" gives a total shift of -4 hours.
            if (Language.text("DSTime") != "DSTime")
            {
                int.TryParse(Language.text("DSTime"), out _dstime);
            }
            System.DateTime _cpnexttime = new System.DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(i_TimeINT).AddHours(-3 - _dstime);
            System.TimeSpan _cpcdtime = _cpnexttime.Subtract(GameServer.ServerTime);

            while (_cpcdtime.TotalMilliseconds > 0)
            {
                m_CPCd.text = _cpcdtime.Hours.ToString("00") + ":" + _cpcdtime.Minutes.ToString("00") + ":" + _cpcdtime.Seconds.ToString("00");
                _cpcdtime = _cpnexttime.Subtract(GameServer.ServerTime);
                yield return new WaitForSeconds(0.5f);
            }

            // Once the countdown reaches zero, fresh CP state is requested rather than adding a
            // point locally.
            GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.wbcpCheck, null, 1), CheckServerCP);
        }
    }

    /// <summary>
    /// Applies the same CP refresh as OnBuyCP, without paying. Each successful reply starts a new
    /// CPcdtime, so the cycle repeats until points reach the maximum. An error shows a notice and
    /// starts no countdown.
    /// </summary>
    void CheckServerCP(string err, string message)
    {
        if (err != null)
        {
            TextEffect.Notice(Language.text("confirmResumeGame"));
            return;
        }

        if (message != null)
        {
            JSONClass info = (JSONClass)JSONClass.Parse(message);

            JSONClass cpInfo = (JSONClass)JSONClass.Parse(info["info"]["cpInfo"].ToString());

            m_CP = cpInfo["cp"].AsInt;
            m_CPMax = cpInfo["cpmax"].AsInt;

            m_CPExpbar.value = m_CPMax >= 10 ? 1 : cpInfo["cpxp"].AsFloat / cpInfo["cpnext"].AsFloat;
            m_CPLv.SetText("Lv." + m_CPMax);
            m_CPValue.text = m_CP + " / " + m_CPMax;
            if (cpInfo != null)
            {
                StartCoroutine(CPcdtime(cpInfo["cpt"].AsInt * 60));
            }
        }
    }

    /// <summary>
    /// "SOL" becomes "SP", and the first five characters name a texture under SVN_Art_PNG in
    /// Resources. A result shorter than five characters makes Substring throw, and a texture that
    /// fails to load gives null.
    /// </summary>
    public Texture SetItemIconName(string i_name)
    {
        i_name = i_name.Replace("SOL", "SP").Substring(0, 5);
        Texture _icon = Resources.Load<Texture2D>("SVN_Art_PNG/" + i_name);
        return _icon != null ? _icon : null;
    }

    /// <summary>
    /// Does the same load as SetItemIconName, using the first five characters as they stand.
    /// </summary>
    public Texture SetBakemonoIconName(string i_name)
    {
        i_name = i_name.Substring(0, 5);
        Texture _icon = Resources.Load<Texture2D>("SVN_Art_PNG/" + i_name);
        return _icon != null ? _icon : null;
    }

    /// <summary>
    /// Maps 1 to 1 and 3 to 5; every other value, including 5 but also 0 or 2, gives 10.
    /// </summary>
    public int GetDmgMultiple(int i_UseCP)
    {
        switch (i_UseCP)
        {
            case 1:
                return 1;
            case 3:
                return 5;
            default:
                return 10;
        }
    }

    /// <summary>
    /// Maps the digit at index 5 to an HP item: 1 to 5 give N through UR, and any other digit, such
    /// as slot 5's 6, gives LG. A non-digit there makes int.Parse throw, and a name shorter than
    /// six characters makes Substring throw.
    /// </summary>
    public double GetActivityBossHP(string i_ABname)
    {
        int number = int.Parse(i_ABname.Substring(5, 1));

        switch (number)
        {
            case 1:
                return GameServer.ItemList["ABNHP"].AsDouble;
            case 2:
                return GameServer.ItemList["ABRHP"].AsDouble;
            case 3:
                return GameServer.ItemList["ABSRHP"].AsDouble;
            case 4:
                return GameServer.ItemList["ABSSRHP"].AsDouble;
            case 5:
                return GameServer.ItemList["ABURHP"].AsDouble;
            default:
                return GameServer.ItemList["ABLGHP"].AsDouble;
        }
    }

    /// <summary>
    /// Rebuys the selected tier's HP item only when it is at zero or below, and for SSR, UR and LG
    /// also clears the tier's timer. PxTapGameControl.instance.OnUpdateBossHP runs either way: as
    /// the buy callback, or called directly with null err and message when nothing is bought.
    /// </summary>
    public void ResetBossHP()
    {
        bool _buying = false;

        switch (m_SelectBoss)
        {
            case 0:
                if (GameServer.ItemList["ABNHP"].AsInt <= 0)
                {
                    _buying = true;
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABNHP", 39000), PxTapGameControl.instance.OnUpdateBossHP);
                }
                break;
            case 1:
                if (GameServer.ItemList["ABRHP"].AsInt <= 0)
                {
                    _buying = true;
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABRHP", 420000), PxTapGameControl.instance.OnUpdateBossHP);
                }
                break;
            case 2:
                if (GameServer.ItemList["ABSRHP"].AsInt <= 0)
                {
                    _buying = true;
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABSRHP", 1350000), PxTapGameControl.instance.OnUpdateBossHP);
                }
                break;
            case 3:
                if (GameServer.ItemList["ABSSRHP"].AsInt <= 0)
                {
                    _buying = true;
                    PXSave.instance.ActivityBoss_SSRTime = new System.DateTime();
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABSSRHP", 19200000), PxTapGameControl.instance.OnUpdateBossHP);
                }
                break;
            case 4:
                if (GameServer.ItemList["ABURHP"].AsInt <= 0)
                {
                    _buying = true;
                    PXSave.instance.ActivityBoss_URTime = new System.DateTime();
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABURHP", 43200000), PxTapGameControl.instance.OnUpdateBossHP);
                }
                break;
            default:
                if (GameServer.ItemList["ABLGHP"].AsInt <= 0)
                {
                    _buying = true;
                    PXSave.instance.ActivityBoss_LGTime = new System.DateTime();
                    GameServer.itemQuery(new ItemQuery(ItemAction.buy, "ABLGHP", 120000000), PxTapGameControl.instance.OnUpdateBossHP);
                }
                break;
        }

        if (_buying == false)
        {
            PxTapGameControl.instance.OnUpdateBossHP(null, null);
        }
    }
}
