/*
 * Runs a gem-priced item shop. Init picks out the shop's daily records and exchange entries,
 * places each entry on a slot by the number in its remarks, and wires the clicks. Selecting a slot
 * copies that entry into the shared _now fields and m_NowData, and every later step reads them, so
 * a purchase always applies to the last slot selected. A purchase runs in order: OnClickBuy checks
 * the gems and asks the server to exchange, OnBuyisOK optionally sends a daily query, and
 * OnCollect pays, grants the reward, refreshes and saves. OnEnable also starts a countdown to the
 * refresh hour.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using GameSecurity;
using SimpleJSON;
using ZallaDexLogin;

public class EquipmentShop : MonoBehaviour {
    /// <summary>
    /// Buffer shared between the item lookups (OnClickBuyInfo, the box loop in OnCollect) and
    /// EarnEM, which reads it. Index 4 is the count that EarnEM adds to the inventory.
    /// </summary>
    private string [] m_NowData                         = new string[5];
    public UILabel m_UpdateTimeTxt;
    public GameObject m_UpdateUI;
    public GameObject m_UpdateBtn;
    public UILabel m_Gem;
    public UILabel m_NameAbyTxt;
    public UILabel m_SpGemTxt;
    public UILabel m_BtnTxt;
    public GameObject m_Btn;
    public GameObject m_BuyMask;
    public EarnEquipment m_BoxEM;
    public EquipmentItem[] m_Item;
    /// <summary>
    /// Static daily records whose TrophyName starts with "DSH". It is indexed with the slot index
    /// (_nowSPos), so the code relies on its order matching the slot numbering.
    /// </summary>
    public static ZallaDexLogin.DailyMission[] ShopDaily;
    /// <summary>
    /// Static exchange entries whose remarks start with "sto", sorted by remarks. checkShopDailyBuy
    /// and readmeBuyLimit index it with the slot index.
    /// </summary>
    public static ZallaDexLogin.ExchangeRate[] excStore;
    
    /// <summary>
    /// Fields copied from the selected exchange entry by OnClickBuyInfo. They stay in place until
    /// the next selection and feed the server call and the reward.
    /// </summary>
    private string                                          _nowID                              = string.Empty;
    private string                                          _nowName                            = string.Empty;
    private string                                          _nowAby                             = string.Empty;
    private string _nowFrom = string.Empty;
    private string _nowRemarks = string.Empty;
    private string _nowReadme = string.Empty;
    /// <summary>
    /// Price taken from the entry's pay value. It is shown in m_SpGemTxt and truncated to an int
    /// when sent to the server.
    /// </summary>
    private safeDouble _nowBuy                                                                  = 0d;
    /// <summary>
    /// Index into GameServer.ExchangeRate of the selected entry, read from the slot's m_EMNumber.
    /// </summary>
    private safeInt _nowMPos = 0;
    /// <summary>
    /// Slot index, equal to the shop number minus one. It indexes m_Item, ShopDaily and excStore.
    /// </summary>
    private safeInt _nowSPos = 0;
    /// <summary>
    /// Hour offset added to the refresh hour. It stays 0 when the DSTime text is missing or not an
    /// integer.
    /// </summary>
    private int                                             m_DStime                            = 0;
    /// <summary>
    /// Makes Init run only once, on the first OnEnable.
    /// </summary>
    private bool                                            m_isInit                            = false;
    /// <summary>
    /// Box reply kept from OnBuyisOK so that OnCollect can hand out its contents.
    /// </summary>
    private JSONClass _BoxContent;

    /// <summary>
    /// Each exchange entry index i is handed to its slot, and OnClickBuyInfo later uses the slot's
    /// m_EMNumber as the ExchangeRate index. Example: remarks "store3" or "sale3" gives 3, which
    /// places the entry on m_Item[2].
    /// </summary>
    public void Init() {
        // Every daily TrophyName must have at least three characters, or the indexing throws.
        ShopDaily = GameServer.Daily.Where(x => x.TrophyName[0] == 'D' && x.TrophyName[1] == 'S' && x.TrophyName[2] == 'H').ToArray();
        // Null or empty remarks are filtered out before the character checks. All other remarks
        // need at least three characters.
        excStore = GameServer.ExchangeRate.Where(x => !string.IsNullOrEmpty(x.remarks) && x.remarks[0] == 's' && x.remarks[1] == 't' && x.remarks[2] == 'o').ToArray();
        excStore = excStore.OrderBy(e => e.remarks).ToArray();
        // Slots from 6 on take their bought count from DailyDone, under the key made of readme
        // plus DailyDoneBuyLimit.
        for (int i = 6; i < excStore.Length; i++) {
            ShopDaily[i].count = GameServer.DailyDone[excStore[i].readme + DailyDoneBuyLimit].AsInt;
        }
        for (int i = 0; i < GameServer.ExchangeRate.Length; i++) {
            // Entries with empty, null or literal "null" remarks belong to no slot.
            if (GameServer.ExchangeRate[i].remarks == string.Empty || GameServer.ExchangeRate[i].remarks == "null" || GameServer.ExchangeRate[i].remarks == null)
                continue;
            // After "store" and "sale" are removed, only digits may remain; anything else makes
            // int.Parse throw.
            int shopNum = int.Parse(GameServer.ExchangeRate[i].remarks.Replace("store", string.Empty).Replace("sale", string.Empty));
            m_Item[shopNum - 1].SetEMShop(GameServer.ExchangeRate[i].to, i, GameServer.ExchangeRate[i].readme, GameServer.ExchangeRate[i].from, false);
        }
        m_NameAbyTxt.text = TextLocalization.Language.text("EMtxt010");
        UIEventListener.Get(m_Btn).onClick = OnClickBuy;
        UIEventListener.Get(m_UpdateBtn).onClick = OnClickReturn;
        for (int i = 0; i < m_Item.Length; i++) {
            UIEventListener.Get(m_Item[i].gameObject).onClick = OnClickBuyInfo;
        }
        m_isInit = true;
    }
    /// <summary>
    /// Suffix appended to readme to form both the DailyDone key and the localization key that holds
    /// the buy limit.
    /// </summary>
    public static string DailyDoneBuyLimit = "BuyLimit"; 
    /// <summary>
    /// Returns true when the slot can no longer be bought. Slots below 6 go by the collected flag.
    /// From slot 6 on, the limit comes from a localization entry, treated as absent when text
    /// returns the key unchanged. Example: limit "3" with count 3 gives true. With no entry, one
    /// purchase sells the slot out.
    /// </summary>
    private bool checkShopDailyBuy(int _index) {
        if (_index < 6) {
            return ShopDaily[_index].collected;
        } else {
            if (TextLocalization.Language.text(excStore[_index].readme + DailyDoneBuyLimit) != excStore[_index].readme + DailyDoneBuyLimit) {
                if (ShopDaily[_index].count >= int.Parse(TextLocalization.Language.text(excStore[_index].readme + DailyDoneBuyLimit))) {
                    return true;
                }
                return false;
            } else {
                return (ShopDaily[_index].count > 0);
            }
        }  
    }
    /// <summary>
    /// Limit used for the counter text. It is 1 for slots below 6 and for slots with no
    /// localization entry, otherwise the parsed entry.
    /// </summary>
    private int checkShopDailyBuyLimit(int _index) {
        if (_index < 6) {
            return 1;
        } else {
            return (TextLocalization.Language.text(excStore[_index].readme + DailyDoneBuyLimit) != excStore[_index].readme + DailyDoneBuyLimit) ? int.Parse(TextLocalization.Language.text(excStore[_index].readme + DailyDoneBuyLimit)) : 1;
        }
    }
    /// <summary>
    /// Suffix for the buy button, e.g. count 1 and limit 3 give "( 1 / 3 )". It is empty for slots
    /// below 6 and for single-limit slots not yet bought.
    /// </summary>
    public string readmeBuyLimit(int _index)
    {
        if (_index < 6)
        {
            return string.Empty;
        }
        if (ShopDaily[_index].count == 0 && checkShopDailyBuyLimit(_index) == 1)
        {
            return string.Empty;
        }
        return "( " + ShopDaily[_index].count + " / " + checkShopDailyBuyLimit(_index) + " )";
    }

    /// <summary>
    /// Fills the _now fields, then sets the button state and builds the name and ability text.
    /// Boxes, Peeling and PetRandomUP take their text from localization keys id and id+"Aby". Any
    /// other id is looked up by name in EquipmentForm's table, and the first match wins. With no
    /// match, _nowName, _nowAby and m_NowData keep whatever the previous selection left.
    /// </summary>
    void OnClickBuyInfo(GameObject i_go) {
        MasterAudio.PlaySoundAndForget("Click");
        _nowMPos = i_go.GetComponent<EquipmentItem>().m_EMNumber;
        _nowFrom = GameServer.ExchangeRate[_nowMPos].from;
        _nowID = GameServer.ExchangeRate[_nowMPos].to;
        _nowBuy = GameServer.ExchangeRate[_nowMPos].pay;
        _nowRemarks = GameServer.ExchangeRate[_nowMPos].remarks;
        _nowReadme = GameServer.ExchangeRate[_nowMPos].readme;
        // Example: remarks "sale7" gives 7 - 1 = 6.
        _nowSPos = int.Parse(_nowRemarks.Replace("store", string.Empty).Replace("sale", string.Empty)) - 1;
        m_SpGemTxt.text = _nowBuy.ToString();
        // A sold-out slot gets a gray button with its collider off, so OnClickBuy cannot fire for
        // it.
        if (checkShopDailyBuy(_nowSPos)) {
            NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.gray);
            m_Btn.GetComponent<BoxCollider>().enabled = false;
            m_BtnTxt.text = TextLocalization.Language.text("21119");
            NguiUtil.SetColor(m_BtnTxt, Color.gray);
        } else {
            NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.white);
            m_Btn.GetComponent<BoxCollider>().enabled = true;
            m_BtnTxt.text = TextLocalization.Language.text("buy") + readmeBuyLimit(_nowSPos);
            NguiUtil.SetColor(m_BtnTxt, Color.white);
        }
        if (_nowID == "SmallBox" || _nowID == "MiddleBox" || _nowID == "BigBox") {
            _nowName = TextLocalization.Language.text(_nowID);
            _nowAby = TextLocalization.Language.text(_nowID + "Aby");
        } else if (_nowID == "Peeling" || _nowID == "PetRandomUP") {
            _nowName = TextLocalization.Language.text(_nowID);
            _nowAby = TextLocalization.Language.text(_nowID + "Aby");
        } else {
            for (int i = 0; i < EquipmentForm.instance.m_EMData.GetLength(0); i++) {
                if (EquipmentForm.GetEMData(i, 1) == _nowID) {
                    m_NowData[0] = EquipmentForm.GetEMData(i, 0);     //0 裝備類型
                    m_NowData[1] = EquipmentForm.GetEMData(i, 1);     //1 名稱
                    m_NowData[2] = EquipmentForm.GetEMData(i, 2);     //2 對應能力
                    m_NowData[3] = EquipmentForm.GetEMData(i, 3);     //3 裝備稀有度
                    // Quantity granted comes from the receive value of the same exchange entry.
                    m_NowData[4] = GameServer.ExchangeRate[i_go.GetComponent<EquipmentItem>().m_EMNumber].receive.ToString();
                    _nowName = TextLocalization.Language.text(m_NowData[1]);
                    // The first digit of the type code picks the label prefix. Example: type "305"
                    // with ability "12" gives the cohtap126 text + "12%". Digits other than 1–5
                    // fall to the default label.
                    switch (int.Parse(m_NowData[0].Substring(0, 1))) {
                        case 1:
                            _nowAby = TextLocalization.Language.text("cohtap032") + m_NowData[2] + "%";
                            break;
                        case 2:
                            _nowAby = TextLocalization.Language.text("cohtap127") + m_NowData[2] + "%";
                            break;
                        case 3:
                            _nowAby = TextLocalization.Language.text("cohtap126") + m_NowData[2] + "%";
                            break;
                        case 4:
                            _nowAby = TextLocalization.Language.text("cohtap118") + m_NowData[2] + "%";
                            break;
                        case 5:
                            _nowAby = TextLocalization.Language.text("cohtap123") + m_NowData[2] + "%";
                            break;
                        default:
                            _nowAby = TextLocalization.Language.text("cohtap125") + m_NowData[2] + "%";
                            break;
                    }
                    break;
                }
            }
        }
        m_NameAbyTxt.text = TextLocalization.Language.text("EMtxt011") + ": " + _nowName + "\n" + TextLocalization.Language.text("EMtxt012") + ": " + _nowAby;
    }

    /// <summary>
    /// The price is read back from m_SpGemTxt, set by OnClickBuyInfo, for the affordability check.
    /// Gems are not taken here; OnCollect deducts them only after the server succeeds. The loading
    /// overlay stays up until OnBuyisOK fails or OnCollect runs.
    /// </summary>
    void OnClickBuy(GameObject i_go) {
        MasterAudio.PlaySoundAndForget("Click");
        if(PXSave.canAfford(new ItemCost(InGameCurrency.gem, double.Parse(m_SpGemTxt.text)))) {
            Loading.WaitShow();
            // The double cast to int drops any fraction, so 12.9 is sent as 12.
            ZallaDexLogin.GameServer.currencyExchangeTap(_nowFrom, _nowID, (int)(double)_nowBuy, _nowRemarks, _nowReadme, OnBuyisOK);
        }
        else{
            TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
        }
    }
    
    /// <summary>
    /// On success a box reply is reparsed into a JSONClass and kept for OnCollect. Slots below 6
    /// are then marked through dailyQuery; others go straight to OnCollect with a null error. On
    /// failure nothing is changed and only the overlay is hidden.
    /// </summary>
    private void OnBuyisOK(string err, SimpleJSON.JSONClass message) {
        if (err == null) {
            MasterAudio.PlaySoundAndForget("Get");
            if (_nowID == "SmallBox" || _nowID == "MiddleBox" || _nowID == "BigBox") {
                _BoxContent = (JSONClass)JSON.Parse(message.ToString());
            }
            // The count rises before the mark is sent. checkShopDailyBuy and readmeBuyLimit read
            // it for slots from 6 on.
            ShopDaily[_nowSPos].count++;
            if (_nowSPos < 6) {
                GameServer.dailyQuery(ShopDaily[_nowSPos].TrophyName, OnCollect);
            } else {
                OnCollect(null, null);
            }
        } else {
            TextEffect.Notice(TextLocalization.Language.text("EMtxt013"));
            Loading.Hide();
        }
    }

    /// <summary>
    /// Final step, reached from OnBuyisOK and OnResendCollect. On success it marks the slot,
    /// deducts the gems locally, grants the reward and updates the button. The refresh and save at
    /// the end run on both branches.
    /// </summary>
    void OnCollect(string err, string message) {
        Loading.Hide();
        if (err == null) {
            // Set for every slot. checkShopDailyBuy reads it only for slots below 6, and
            // CheckisBuy reads it for box slots.
            ShopDaily[_nowSPos].collected = true;
            TextEffect.Notice(TextLocalization.Language.text("earn") + "【" + TextLocalization.Language.text(_nowID) + "】");
            PXSave.pay(InGameCurrency.gem, (double)_nowBuy);
            PxTapGameControl.instance.UIUpdateNOW();
            if (_nowID == "SmallBox" || _nowID == "MiddleBox" || _nowID == "BigBox") {
                // Each wpInfo entry fills box display slot j and adds one unit of its toCur item
                // through EarnEM. Entries with no matching row in the table are only displayed.
                // m_BoxEM.m_Item needs at least Count slots.
                for (int j = 0; j < _BoxContent["wpInfo"].Count; j++) {
                    m_BoxEM.m_Item[j].SetEMShop((string)_BoxContent["wpInfo"][j]["toCur"], j, (string)_BoxContent["wpInfo"][j]["readme"], "gem", true);
                    for (int i = 0; i < EquipmentForm.instance.m_EMData.GetLength(0); i++) {
                        string _ItemID = (string)_BoxContent["wpInfo"][j]["toCur"];
                        if (EquipmentForm.GetEMData(i, 1) == _ItemID) {
                            m_NowData[0] = EquipmentForm.GetEMData(i, 0);     //0 裝備類型
                            m_NowData[1] = EquipmentForm.GetEMData(i, 1);     //1 名稱
                            m_NowData[2] = EquipmentForm.GetEMData(i, 2);     //2 對應能力
                            m_NowData[3] = EquipmentForm.GetEMData(i, 3);     //3 稀有度
                            m_NowData[4] = "1";  //4 數量
                            EarnEM();
                            break;
                        }
                    }
                }
                // Passes the number of contents received to the box display.
                m_BoxEM.SetBoxEM(_BoxContent["wpInfo"].Count);
            } else if (_nowID == "Peeling" || _nowID == "PetRandomUP") {
                if (_nowID == "Peeling") {
                    PXSave.instance.Peeling += 1;
                } else {
                    PxTapGameControl.instance.ShowPetUP(1);
                }
            } else {
                // Uses the m_NowData that OnClickBuyInfo filled, so the selected id must have
                // matched a row in the table.
                EarnEM();
                GFX gfx = null;
                // Rarity 0 or 1 gives the BuyItem effect, 2 gives EMEranA, and anything else gives
                // EMEranS. The effect is placed at the bought slot.
                if (int.Parse(m_NowData[3]) == 0 || int.Parse(m_NowData[3]) == 1) {
                    gfx = ObjectPool.instance.GetObj<GFX>("BuyItem");
                } else if (int.Parse(m_NowData[3]) == 2) {
                    gfx = ObjectPool.instance.GetObj<GFX>("EMEranA");
                } else {
                    gfx = ObjectPool.instance.GetObj<GFX>("EMEranS");
                }
                gfx.Setup(m_Item[_nowSPos].transform.position);
            }
            // Slots below 6 allow one purchase, so they always turn gray here. Other slots are
            // rechecked: limit 3 with count 1 keeps the button enabled with "( 1 / 3 )".
            if (_nowSPos < 6 || checkShopDailyBuy(_nowSPos)) {
                NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.gray);
                m_Btn.GetComponent<BoxCollider>().enabled = false;
                m_BtnTxt.text = TextLocalization.Language.text("21119");
                NguiUtil.SetColor(m_BtnTxt, Color.gray);
            } else {
                NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.white);
                m_Btn.GetComponent<BoxCollider>().enabled = true;
                m_BtnTxt.text = TextLocalization.Language.text("buy") + readmeBuyLimit(_nowSPos);
                NguiUtil.SetColor(m_BtnTxt, Color.white);
            }
            // Shows the gem total after PXSave.pay, formatted with group separators.
            m_Gem.text = PXSave.instance.gem.ToString("N0");
        } else {
            TextEffect.Notice(TextLocalization.Language.text("EMtxt013"));
            // The server has already made the exchange, so only the daily mark failed: the player
            // is asked to send it again rather than offered the slot to buy a second time.
            ConfirmationWindow.Create(TextLocalization.Language.text("confirmResumeGame"), OnResendCollect);
        }
        // Runs on the failure branch too, so the game is saved even when the mark failed.
        EquipmentForm.SetEMAby();
        PxTapGameControl.instance.m_Clontrol.m_EquipmentField.SetValue();
        PXSave.save(true);
    }

    /// <summary>
    /// Resends the daily mark of the exchange just made; on a refusal the bought item is handed
    /// out without it, as the server already gave it.
    /// </summary>
    void OnResendCollect(bool value) {
        // Accepting retries the same slot's daily query. Declining passes a null error, so
        // OnCollect grants the reward without a mark.
        if (value) {
            // The overlay is shown again because OnCollect hid it on entry.
            Loading.WaitShow();
            GameServer.dailyQuery(ShopDaily[_nowSPos].TrophyName, OnCollect);
        } else {
            OnCollect(null, null);
        }
    }

    /// <summary>
    /// Saves first, then loads the "loading" scene asynchronously.
    /// </summary>
    void OnClickReturn(GameObject i_go) {
        PXSave.save(true);
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("loading");
    }

    #region push UI
    /// <summary>
    /// Resets the panel to a no-selection state, with the button gray and disabled until a slot is
    /// picked. It then chooses between the update notice and a countdown. Example: DSTime "2" gives
    /// a refresh hour of 16. Login at 17:00 and server time 18:00 on the same day gives a
    /// countdown. A login before 16:00 on that day shows the notice.
    /// </summary>
    void OnEnable() {
        if (!m_isInit)
            Init();
        m_Gem.text = PXSave.instance.gem.ToString("N0");
        m_NameAbyTxt.text = TextLocalization.Language.text("EMtxt010");
        m_SpGemTxt.text = string.Empty;
        NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.gray);
        m_Btn.GetComponent<BoxCollider>().enabled = false;
        m_BtnTxt.text = TextLocalization.Language.text("buy");
        NguiUtil.SetColor(m_BtnTxt, Color.gray);
        // Language.text returns the key when no entry exists, so the offset stays 0.
        if (TextLocalization.Language.text("DSTime") != "DSTime")
            int.TryParse(TextLocalization.Language.text("DSTime"), out m_DStime);
        int ServerUpdate = 14 + m_DStime;
        // Hours are compared in 24-hour "HH" form.
        if (int.Parse(GameServer.ServerTime.ToString("HH")) >= ServerUpdate) {
            // More than 23 hours since login always shows the update notice.
            if (GameServer.ServerTime.Subtract(GameServer.loginTime).TotalHours > 23) {
                m_UpdateUI.SetActive(true);
                m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt009");
            } else if (int.Parse(GameServer.loginTime.ToString("HH")) >= ServerUpdate && GameServer.ServerTime.ToString("dd") == GameServer.loginTime.ToString("dd")) {
                m_UpdateUI.SetActive(false);
                m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt005") + " 23:59:59";
                StartCoroutine(ShopOverTime(ServerUpdate));
            } else {
                m_UpdateUI.SetActive(true);
                m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt009");
            }
        } else {
            m_UpdateUI.SetActive(false);
            m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt005") + " 23:59:59";
            StartCoroutine(ShopOverTime(ServerUpdate));
        }
    }
    /// <summary>
    /// Shows m_BuyMask when any box slot's mission is achieved but not collected.
    /// </summary>
    void OnDisable()
    {
        m_BuyMask.SetActive(CheckisBuy());
    }
    #endregion

    #region ShopTime

    /// <summary>
    /// Targets the next occurrence of the refresh hour: today if the current hour is before it,
    /// otherwise tomorrow. The string is parsed by Convert.ToDateTime with the current culture.
    /// Example: refresh hour 14 at 20:30 targets tomorrow 14:00 and shows "17:30:0".
    /// </summary>
    IEnumerator ShopOverTime(int i_ServerUpdate) {
        int _hour = int.Parse(GameServer.ServerTime.ToString("HH"));
        int _day;
        int _month;
        int _year;
        if (_hour >= i_ServerUpdate) {
            DateTime _NewTime = GameServer.ServerTime.AddDays(1);
            _day = _NewTime.Day;
            _month = _NewTime.Month;
            _year = _NewTime.Year;
        } else {
            _day = GameServer.ServerTime.Day;
            _month = GameServer.ServerTime.Month;
            _year = GameServer.ServerTime.Year;
        }
        string _OverTime = _year + "-" + _month + "-" + _day + " " + i_ServerUpdate + ":00:00";
        DateTime _UpdateTime = Convert.ToDateTime(_OverTime);
        // Ticks every second with no exit. It stops only when the GameObject is deactivated or
        // destroyed.
        while (true) {
            TimeSpan _TimeLeftT = _UpdateTime.Subtract(GameServer.ServerTime);
            // Parts are not zero-padded: 3 h 5 m 7 s shows as "3:5:7".
            m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt005") + " " + _TimeLeftT.Hours + ":" + _TimeLeftT.Minutes + ":" + _TimeLeftT.Seconds;
            // Once the time is up, every tick writes the countdown and then overwrites it with the
            // update notice.
            if (_TimeLeftT.TotalMilliseconds <= 0) {
                m_UpdateUI.SetActive(true);
                m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt009");
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Scans only the exchange entries whose readme names a box. It maps each to its slot the same
    /// way OnClickBuyInfo does.
    /// </summary>
    public bool CheckisBuy() {
        for (int i = 0; i < GameServer.ExchangeRate.Length; i++)
        {
            if (
                GameServer.ExchangeRate[i].readme == "SmallBox" 
                || GameServer.ExchangeRate[i].readme == "MiddleBox"
                || GameServer.ExchangeRate[i].readme == "BigBox")
            {
                int _ShopNum = int.Parse(GameServer.ExchangeRate[i].remarks.Replace("store", string.Empty).Replace("sale", string.Empty)) - 1;
                if (ShopDaily[_ShopNum].achieved && !ShopDaily[_ShopNum].collected)
                    return true;

            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Adds one stack of m_NowData to the inventory table chosen by the first digit of the type;
    /// m_NowData must be filled first.
    /// </summary>
    void EarnEM() {
        // The name is added to the new-item list once, with no duplicates.
        if (!EquipmentForm.instance.m_NewEMItem.Contains(m_NowData[1]))
            EquipmentForm.instance.m_NewEMItem.Add(m_NowData[1]);
        // The first digit of the type picks the table: "3xx" gives _kind 2 and m_3xxShiRei. Kinds
        // outside 0–4 use m_6xxShiRei.
        int _kind = int.Parse(m_NowData[0].Substring(0, 1)) - 1;
        bool _EMhave = false;
        // If the name is already owned, the count in column 4 is added to, e.g. "4" + "1" gives
        // "5".
        for (int i = 0; i < EquipmentForm.GetEMQuantity(_kind); i++) {
            if (EquipmentForm.GetEMHave(_kind, i, 1) == m_NowData[1]) {
                _EMhave = true;
                switch (_kind) {
                    case 0:
                        EquipmentForm.instance.m_1xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_1xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
                        break;
                    case 1:
                        EquipmentForm.instance.m_2xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_2xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
                        break;
                    case 2:
                        EquipmentForm.instance.m_3xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_3xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
                        break;
                    case 3:
                        EquipmentForm.instance.m_4xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_4xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
                        break;
                    case 4:
                        EquipmentForm.instance.m_5xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_5xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
                        break;
                    default:
                        EquipmentForm.instance.m_6xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_6xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
                        break;
                }
                break;
            }
        }
        // Otherwise a new row is written at index GetEMQuantity(_kind). The quantity rises only
        // after all five columns are written, so they all land in the same row.
        if (!_EMhave) {
            switch (_kind) {
                case 0:
                    EquipmentForm.instance.m_1xxShiRei[EquipmentForm.GetEMQuantity(_kind), 0] = m_NowData[0];
                    EquipmentForm.instance.m_1xxShiRei[EquipmentForm.GetEMQuantity(_kind), 1] = m_NowData[1];
                    EquipmentForm.instance.m_1xxShiRei[EquipmentForm.GetEMQuantity(_kind), 2] = m_NowData[2];
                    EquipmentForm.instance.m_1xxShiRei[EquipmentForm.GetEMQuantity(_kind), 3] = m_NowData[3];
                    EquipmentForm.instance.m_1xxShiRei[EquipmentForm.GetEMQuantity(_kind), 4] = m_NowData[4];
                    break;
                case 1:
                    EquipmentForm.instance.m_2xxShiRei[EquipmentForm.GetEMQuantity(_kind), 0] = m_NowData[0];
                    EquipmentForm.instance.m_2xxShiRei[EquipmentForm.GetEMQuantity(_kind), 1] = m_NowData[1];
                    EquipmentForm.instance.m_2xxShiRei[EquipmentForm.GetEMQuantity(_kind), 2] = m_NowData[2];
                    EquipmentForm.instance.m_2xxShiRei[EquipmentForm.GetEMQuantity(_kind), 3] = m_NowData[3];
                    EquipmentForm.instance.m_2xxShiRei[EquipmentForm.GetEMQuantity(_kind), 4] = m_NowData[4];
                    break;
                case 2:
                    EquipmentForm.instance.m_3xxShiRei[EquipmentForm.GetEMQuantity(_kind), 0] = m_NowData[0];
                    EquipmentForm.instance.m_3xxShiRei[EquipmentForm.GetEMQuantity(_kind), 1] = m_NowData[1];
                    EquipmentForm.instance.m_3xxShiRei[EquipmentForm.GetEMQuantity(_kind), 2] = m_NowData[2];
                    EquipmentForm.instance.m_3xxShiRei[EquipmentForm.GetEMQuantity(_kind), 3] = m_NowData[3];
                    EquipmentForm.instance.m_3xxShiRei[EquipmentForm.GetEMQuantity(_kind), 4] = m_NowData[4];
                    break;
                case 3:
                    EquipmentForm.instance.m_4xxShiRei[EquipmentForm.GetEMQuantity(_kind), 0] = m_NowData[0];
                    EquipmentForm.instance.m_4xxShiRei[EquipmentForm.GetEMQuantity(_kind), 1] = m_NowData[1];
                    EquipmentForm.instance.m_4xxShiRei[EquipmentForm.GetEMQuantity(_kind), 2] = m_NowData[2];
                    EquipmentForm.instance.m_4xxShiRei[EquipmentForm.GetEMQuantity(_kind), 3] = m_NowData[3];
                    EquipmentForm.instance.m_4xxShiRei[EquipmentForm.GetEMQuantity(_kind), 4] = m_NowData[4];
                    break;
                case 4:
                    EquipmentForm.instance.m_5xxShiRei[EquipmentForm.GetEMQuantity(_kind), 0] = m_NowData[0];
                    EquipmentForm.instance.m_5xxShiRei[EquipmentForm.GetEMQuantity(_kind), 1] = m_NowData[1];
                    EquipmentForm.instance.m_5xxShiRei[EquipmentForm.GetEMQuantity(_kind), 2] = m_NowData[2];
                    EquipmentForm.instance.m_5xxShiRei[EquipmentForm.GetEMQuantity(_kind), 3] = m_NowData[3];
                    EquipmentForm.instance.m_5xxShiRei[EquipmentForm.GetEMQuantity(_kind), 4] = m_NowData[4];
                    break;
                default:
                    EquipmentForm.instance.m_6xxShiRei[EquipmentForm.GetEMQuantity(_kind), 0] = m_NowData[0];
                    EquipmentForm.instance.m_6xxShiRei[EquipmentForm.GetEMQuantity(_kind), 1] = m_NowData[1];
                    EquipmentForm.instance.m_6xxShiRei[EquipmentForm.GetEMQuantity(_kind), 2] = m_NowData[2];
                    EquipmentForm.instance.m_6xxShiRei[EquipmentForm.GetEMQuantity(_kind), 3] = m_NowData[3];
                    EquipmentForm.instance.m_6xxShiRei[EquipmentForm.GetEMQuantity(_kind), 4] = m_NowData[4];
                    break;
            }
            EquipmentForm.instance.m_EquipmentQuantity[_kind] ++;
        }
    }

}
