/*
 * Drives one slot, chosen by m_CashNumber 0 to 6, that starts the matching skill. SetCashItem
 * fills in the name, the description and either a free-item count or a gem price, and it runs on
 * every enable and after each use. A click first checks that the skill is not already running,
 * then either spends a free item or buys one with gems and uses it, through chained
 * GameServer.itemQuery callbacks. The success callbacks decrement or pay locally, refresh the UI
 * and HUD, start the skill and redraw the slot. m_FreeMode, written only by SetCashItem, decides
 * which path a click takes.
 */
using UnityEngine;
using System;
using ZallaDexLogin;
using DarkTonic.MasterAudio;

public class CashItem : MonoBehaviour {

    /// <summary>
    /// Selects the case in both switch statements and forms the server item id "1" + number + "1".
    /// Values outside 0 to 6 leave the labels untouched and start no decrement.
    /// </summary>
    public int m_CashNumber;
    public UILabel m_CashName;
    public UILabel m_Txt;
    public GameObject m_Btn;
    public GameObject m_GemValue;
    public GameObject m_FreeValue;
    public UILabel m_FreeCountTxt;
    public UILabel m_GemTxt;
    /// <summary>
    /// Gem price shown and charged. SetCashItem overwrites it from GameServer.ExchangeRate, or from
    /// remaining skill time for item 4. It keeps its previous value when no rate entry matches.
    /// </summary>
    public int m_SpendGem;
    /// <summary>
    /// True when the matching free-item counter was positive at the last SetCashItem call, so a
    /// click acts on the state of the last refresh.
    /// </summary>
    bool m_FreeMode = false;

	// Use this for initialization
	void Start () {
        // The click handler is registered once here; labels and prices are refreshed separately in
        // OnEnable.
        UIEventListener.Get(m_Btn).onClick = OnCashSkill;
	}

    void OnEnable()
    {
        // Refreshing on every enable keeps counts and prices current each time the panel is shown
        // again.
        SetCashItem();
    }


    /// <summary>
    /// Each case sets localized texts, then shows either the free count or the gem price and
    /// records the choice in m_FreeMode. Item 0 also shows a computed coin amount, and item 4
    /// derives its price from time left and disables the button when that price is 0.
    /// </summary>
    public void SetCashItem()
    {
            switch (m_CashNumber)
            {
                case 0:
                    // Level growth is split at 156. For NowLevel 199 the first power uses exponent
                    // min(200,156)=156 and the second uses max(0,200-156)=44. Below level 155 the
                    // second power is raised to 0 and equals 1.
                    double baseCoin = 18.5 * PxTapGameControl.instance.m_BakemonoMyX * Math.Pow(1.57 * PxTapGameControl.instance.m_BakemonoMyY, Mathf.Min((int)PXSave.instance.NowLevel + 1,156)) * Math.Pow(1.17 * PxTapGameControl.instance.m_BakemonoMyZ, Mathf.Max(0,(int)PXSave.instance.NowLevel + 1 - 156));
                    // The fraction taken grows with level up to 150. At NowLevel 199 it is
                    // .02+0.00045*150=.0875. The result is rounded up, times 5000, then raised by
                    // the server buff percentage, so a buff of 10 multiplies by 1.1.
                    double _value = Math.Ceiling(baseCoin * (.02 + 0.00045 * Mathf.Min((int)PXSave.instance.NowLevel + 1,150))) * 5000 * (1 + HeroForm.instance.m_AddCoinServerBuff / 100d);
                    m_CashName.text = TextLocalization.Language.text("cohtap200");
                    m_Txt.text = "[921C15FF]" + TextLocalization.Language.text("cohtap201") + "[-] [F6FF0FFF]" + ACValue.instance.SetString(_value) + "[-]";

                    if ((int)PxTapGameControl.instance.m_ItemCashItem01 > 0)
                    {
                        m_GemValue.SetActive(false);
                        m_FreeValue.SetActive(true);
                        m_FreeCountTxt.text = "x " + PxTapGameControl.instance.m_ItemCashItem01.ToString();
                        m_FreeMode = true;
                    }
                    else
                    {
                        m_GemValue.SetActive(true);
                        m_FreeValue.SetActive(false);
                        // Scans every rate entry, so the last entry whose readme equals the slot
                        // number as a string sets the price.
                        for (int i = 0; i < GameServer.ExchangeRate.Length; i++)
                        {
                            if (GameServer.ExchangeRate[i].readme == m_CashNumber.ToString())
                            {
                                m_SpendGem = GameServer.ExchangeRate[i].pay;
                            }
                        }
                        m_GemTxt.text = m_SpendGem.ToString();
                        m_FreeMode = false;
                    }
                    break;
                case 1:
                    m_CashName.text = TextLocalization.Language.text("cohtap202");
                    m_Txt.text = TextLocalization.Language.text("cohtap203");

                    if ((int)PxTapGameControl.instance.m_ItemCashItem02 > 0)
                    {
                        m_GemValue.SetActive(false);
                        m_FreeValue.SetActive(true);
                        m_FreeCountTxt.text = "x " + PxTapGameControl.instance.m_ItemCashItem02.ToString();
                        m_FreeMode = true;
                    }
                    else
                    {
                        m_GemValue.SetActive(true);
                        m_FreeValue.SetActive(false);
                        for (int i = 0; i < GameServer.ExchangeRate.Length; i++)
                        {
                            if (GameServer.ExchangeRate[i].readme == m_CashNumber.ToString())
                            {
                                m_SpendGem = GameServer.ExchangeRate[i].pay;
                            }
                        }
                        m_GemTxt.text = m_SpendGem.ToString();
                        m_FreeMode = false;
                    }
                    break;
                case 2:
                    m_CashName.text = TextLocalization.Language.text("cohtap204");
                    m_Txt.text = TextLocalization.Language.text("cohtap205");

                    if ((int)PxTapGameControl.instance.m_ItemCashItem03 > 0)
                    {
                        m_GemValue.SetActive(false);
                        m_FreeValue.SetActive(true);
                        m_FreeCountTxt.text = "x " + PxTapGameControl.instance.m_ItemCashItem03.ToString();
                        m_FreeMode = true;
                    }
                    else
                    {
                        m_GemValue.SetActive(true);
                        m_FreeValue.SetActive(false);
                        for (int i = 0; i < GameServer.ExchangeRate.Length; i++)
                        {
                            if (GameServer.ExchangeRate[i].readme == m_CashNumber.ToString())
                            {
                                m_SpendGem = GameServer.ExchangeRate[i].pay;
                            }
                        }
                        m_GemTxt.text = m_SpendGem.ToString();
                        m_FreeMode = false;
                    }
                    break;
                case 3:
                    m_CashName.text = TextLocalization.Language.text("cohtap206");
                    m_Txt.text = TextLocalization.Language.text("cohtap207");

                    if ((int)PxTapGameControl.instance.m_ItemCashItem04 > 0)
                    {
                        m_GemValue.SetActive(false);
                        m_FreeValue.SetActive(true);
                        m_FreeCountTxt.text = "x " + PxTapGameControl.instance.m_ItemCashItem04.ToString();
                        m_FreeMode = true;
                    }
                    else
                    {
                        m_GemValue.SetActive(true);
                        m_FreeValue.SetActive(false);
                        for (int i = 0; i < GameServer.ExchangeRate.Length; i++)
                        {
                            if (GameServer.ExchangeRate[i].readme == m_CashNumber.ToString())
                            {
                                m_SpendGem = GameServer.ExchangeRate[i].pay;
                            }
                        }
                        m_GemTxt.text = m_SpendGem.ToString();
                        m_FreeMode = false;
                    }
                    break;
                case 4:
                    m_CashName.text = TextLocalization.Language.text("cohtap208");
                    m_Txt.text = TextLocalization.Language.text("cohtap209");
                    // Adds the remaining minutes of every hero skill in state 3. A skill whose end
                    // time has passed contributes a negative amount.
                    double sumMinutesLeft = 0;
                    for (int i = 0; i < PxTapGameControl.instance.m_Clontrol.m_HeroSkill.Length; i++)
                    {
                        if (HeroSkillForm.GetSkillState(i) == 3)
                        {
                            DateTime usingEnd = Convert.ToDateTime(HeroSkillForm.GetUsageTime(i));
                            TimeSpan usingPass = usingEnd.Subtract(GameServer.ServerTime);
                            sumMinutesLeft += usingPass.TotalMinutes;
                        }
                    }
                    // Price is 20*log10 of the minutes, at least 1, and truncated to int. 100
                    // minutes gives 40 and 0.5 minutes gives 1. A total of 0 or less gives 0.
                    m_SpendGem = sumMinutesLeft > 0? (int)Math.Max(20 * Math.Log10(sumMinutesLeft), 1) : 0;
                    if ((int)PxTapGameControl.instance.m_ItemCashItem05 > 0)
                    {
                        m_GemValue.SetActive(false);
                        m_FreeValue.SetActive(true);
                        m_FreeCountTxt.text = "x " + PxTapGameControl.instance.m_ItemCashItem05.ToString();
                        m_FreeMode = true;
                    }
                    else
                    {
                        m_GemValue.SetActive(true);
                        m_FreeValue.SetActive(false);
                        m_GemTxt.text = m_SpendGem.ToString();
                        m_FreeMode = false;
                    }
                    // With nothing left to shorten, the price is 0 and the button's collider is
                    // turned off so it cannot be clicked.
                    m_Btn.GetComponent<BoxCollider>().enabled = m_SpendGem > 0;
                    break;
                case 5:
                    m_CashName.text = TextLocalization.Language.text("cohtap211");
                    m_Txt.text = TextLocalization.Language.text("cohtap212");

                    if ((int)PxTapGameControl.instance.m_ItemCashItem06 > 0)
                    {
                        m_GemValue.SetActive(false);
                        m_FreeValue.SetActive(true);
                        m_FreeCountTxt.text = "x " + PxTapGameControl.instance.m_ItemCashItem06.ToString();
                        m_FreeMode = true;
                    }
                    else
                    {
                        m_GemValue.SetActive(true);
                        m_FreeValue.SetActive(false);
                        for (int i = 0; i < GameServer.ExchangeRate.Length; i++)
                        {
                            if (GameServer.ExchangeRate[i].readme == m_CashNumber.ToString())
                            {
                                m_SpendGem = GameServer.ExchangeRate[i].pay;
                            }
                        }
                        m_GemTxt.text = m_SpendGem.ToString();
                        m_FreeMode = false;
                    }
                    break;
                case 6:
                    m_CashName.text = TextLocalization.Language.text("cohtap213");
                    m_Txt.text = TextLocalization.Language.text("cohtap214");

                    if ((int)PxTapGameControl.instance.m_ItemCashItem07 > 0)
                    {
                        m_GemValue.SetActive(false);
                        m_FreeValue.SetActive(true);
                        m_FreeCountTxt.text = "x " + PxTapGameControl.instance.m_ItemCashItem07.ToString();
                        m_FreeMode = true;
                    }
                    else
                    {
                        m_GemValue.SetActive(true);
                        m_FreeValue.SetActive(false);
                        for (int i = 0; i < GameServer.ExchangeRate.Length; i++)
                        {
                            if (GameServer.ExchangeRate[i].readme == m_CashNumber.ToString())
                            {
                                m_SpendGem = GameServer.ExchangeRate[i].pay;
                            }
                        }
                        m_GemTxt.text = m_SpendGem.ToString();
                        m_FreeMode = false;
                    }
                    break;
            }
    }

    void OnCashSkill(GameObject i_go)
    {
        // Items 0 and 1 are blocked by on/off flags, and items 2, 3, 5 and 6 are blocked while
        // server time is before their end times. Item 4 has no guard here.
        if (m_CashNumber == 0 && PxTapGameControl.instance.m_isCashSkill1)
        {
            TextEffect.Notice(TextLocalization.Language.text("og"));
            return;
        }
        if (m_CashNumber == 1 && PxTapGameControl.instance.m_isCashSkill2)
        {
            TextEffect.Notice(TextLocalization.Language.text("og"));
            return;
        }
        if (m_CashNumber == 2 && GameServer.ServerTime < PxTapGameControl.instance.m_CashSkillTouchOverTime)
        {
            TextEffect.Notice(TextLocalization.Language.text("og"));
            return;
        }
        if (m_CashNumber == 3 && GameServer.ServerTime < PxTapGameControl.instance.m_CashSkillPetNotDeathOverTime)
        {
            TextEffect.Notice(TextLocalization.Language.text("og"));
            return;
        }
        if (m_CashNumber == 5 && GameServer.ServerTime < PxTapGameControl.instance.m_CashSkillBakemonoTonTonOverTime)
        {
            TextEffect.Notice(TextLocalization.Language.text("og"));
            return;
        }
        if (m_CashNumber == 6 && GameServer.ServerTime < PxTapGameControl.instance.m_CashSkillAutoClearanceTime)
        {
            TextEffect.Notice(TextLocalization.Language.text("og"));
            return;
        }
        // From here every path must end in Loading.Hide: directly when gems are short, otherwise
        // in a server callback.
        Loading.WaitShow();
        if (m_FreeMode)
        {
            // For m_CashNumber 2 the id is "121". When GameServer.ItemList holds none under that
            // id, the "s"-suffixed id "121s" is used instead.
            string itemId = "1" + m_CashNumber + "1";
            if (GameServer.ItemList[itemId].AsInt > 0)
            {
                GameServer.itemQuery(new ItemQuery(ItemAction.use, itemId, 1), CheckFreeItemServer);
            }
            else
            {
                GameServer.itemQuery(new ItemQuery(ItemAction.use, itemId + "s", 1), CheckFreeItemServer);
            }
        }
        else
        {
            // The gem check is local. The buy is sent only when the player can afford m_SpendGem,
            // and gems are deducted later in CheckGemItemServer.
            if (PXSave.canAfford(new ItemCost(InGameCurrency.gem, m_SpendGem)))
            {
                string itemId = "1" + m_CashNumber + "1";
                GameServer.itemQuery(new ItemQuery(ItemAction.buy, itemId, 1), BuyCashItem);
            }
            else
            {
                TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
                Loading.Hide();
            }
        }
    }

    void BuyCashItem(string err, string message)
    {
        if (err != null)
        {
            // This one exact error string gets its own notice, and every other error gets a
            // generic notice. Either way loading is hidden and nothing is used.
            if (err == "Invalid result length0")
            {
                TextEffect.Notice(TextLocalization.Language.text("cohtap800"));
            }
            else
            {
                TextEffect.Notice(TextLocalization.Language.text("EMtxt013"));
            }
            Loading.Hide();
            return;
        }
        // A successful buy is followed by a use of the same id. Loading stays visible until
        // CheckGemItemServer answers.
        string itemId = "1" + m_CashNumber + "1";
        GameServer.itemQuery(new ItemQuery(ItemAction.use, itemId, 1), CheckGemItemServer);
    }

    void CheckGemItemServer(string err, string message)
    {
        // Loading is hidden before the error check, so a failed use still clears the indicator.
        // Gems are not deducted on that path.
        Loading.Hide();
        if (err != null)
        {
            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
            return;
        }

        // Item 4 also reports its gem spend to server stats. That query is sent but its answer is
        // ignored, and the steps below do not wait for it.
        if (m_CashNumber == 4)
        {
            GameServer.statsQuery(new StatsQuery(StatsAction.spend, "gem", m_SpendGem), Cashskill4);
        }

        // Gems are deducted locally only after the server accepted both buy and use, and only then
        // is the skill started.
        PXSave.pay(InGameCurrency.gem, m_SpendGem);
        PxTapGameControl.instance.UIUpdateNOW();
        PXHUD.instance.AllUpdateHUD();
        PxTapGameControl.instance.StartSkill(m_CashNumber);
        // Redrawing recomputes the price, since item 4's cost drops as skill time is removed.
        SetCashItem();
    }

    /// <summary>
    /// Callback for the item 4 stats query; it takes no action on success or error.
    /// </summary>
    void Cashskill4(string err, string message)
    { }

    void CheckFreeItemServer(string err, string message)
    {
        Loading.Hide();
        if (err != null)
        {
            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
            return;
        }
        // Mirrors the server-side use by decrementing the local counter that SetCashItem reads for
        // this item.
        switch (m_CashNumber)
        {
            case 0:
                PxTapGameControl.instance.m_ItemCashItem01--;
                break;
            case 1:
                PxTapGameControl.instance.m_ItemCashItem02--;
                break;
            case 2:
                PxTapGameControl.instance.m_ItemCashItem03--;
                break;
            case 3:
                PxTapGameControl.instance.m_ItemCashItem04--;
                break;
            case 4:
                PxTapGameControl.instance.m_ItemCashItem05--;
                break;
            case 5:
                PxTapGameControl.instance.m_ItemCashItem06--;
                break;
            case 6:
                PxTapGameControl.instance.m_ItemCashItem07--;
                break;
        }
        PxTapGameControl.instance.UIUpdateNOW();
        PXHUD.instance.AllUpdateHUD();
        PxTapGameControl.instance.StartSkill(m_CashNumber);
        // With the counter at 0, this refresh switches the slot back to gem mode for the next
        // click.
        SetCashItem();
    }
}
