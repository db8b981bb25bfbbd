/*
 * Drives an NGUI panel with four tabs. Tab A shows overall collection progress and a grid of items
 * earned today, while tabs B, C and D list one category's items at the rarity chosen in a popup
 * list. OpenUI wires the handlers once through Init and then calls SetPage, which grows each grid
 * by cloning its prototype cell, closes surplus cells, fills cells from SoulEquipmentForm's static
 * lookups and selects the first item. Selecting an item stores its name in m_Name, and the call
 * and call-back buttons use that name to spawn or remove a map object in shared static arrays and
 * counters on SoulEquipmentForm. At the placement limit, calling offers one more slot for gems
 * through a confirmation window and a server query instead.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using ZallaDexLogin;

public class HeroSoulEquipmentStock : MonoBehaviour
{
    /// <summary>
    /// Selected tab. PageA is the earned-today view under m_Page1, and the other three share
    /// m_Page234, differing only in which category array SetPage reads.
    /// </summary>
    private enum NowPage
    {
        PageA=0,
        PageB=1,
        PageC=2,
        PageD=3,
    }//루크 페지이번호

    /// <summary>
    /// Rarity tiers numbered 0 to 5, in the same order as the strings SetLevel returns for those
    /// integers.
    /// </summary>
    private enum BrowseLevel
    {
        N = 0,
        R = 1,
        SR = 2,
        SSR = 3,
        UR = 4,
        LG = 5,
    }

    /// <summary>
    /// Set by Init so that OpenUI attaches the listeners only on its first call.
    /// </summary>
    private bool m_isInit = false;

    public GameObject m_Page1;
    public GameObject m_Page234;
    /// <summary>
    /// Buttons must be named Btn1 to Btn4 and carry a UISprite, because OnPageSwitchClick picks the
    /// tab from the name and swaps the sprite.
    /// </summary>
    public GameObject[] m_PageSwitchBtn;//루크 페지이번호

    /// <summary>
    /// Prototype cell for the earned-today grid. It is always reused as slot 0, and further slots
    /// are cloned from it.
    /// </summary>
    public SoulEquipmentItem m_DailyNewSolEmItem;//루크 오늘 획득한 루크
    /// <summary>
    /// SetPage replaces this pool with an array at least as long as before, so clones are kept and
    /// reused rather than destroyed.
    /// </summary>
    public SoulEquipmentItem[] m_DailyNewSolEmItems;//루크 오늘 획득한 루크
    public UIProgressBar m_AllSolEmProgress;
    public GameObject m_DailyEarnSolEmObject;
    public UIScrollView m_DailyEarnSolEmScrollView;
    public UIGrid m_DailyEarnItemGrid;
    public UILabel m_DailyEranTxt;
    public UILabel m_InfoTxt;
    public GameObject m_CallBtn;
    public GameObject m_CallBackBtn;

    private BrowseLevel m_NowBrowseLevel = BrowseLevel.N;//루크 보유 루크 탭
    /// <summary>
    /// Defaults to PageA, so the first OpenUI shows the earned-today view.
    /// </summary>
    private NowPage m_NowPage;

    public SoulEquipmentItem m_SolEmItem;//루크 복제
    /// <summary>
    /// Pool of category cells with m_SolEmItem at index 0. It only grows, and cells past the
    /// current count are closed but kept.
    /// </summary>
    public SoulEquipmentItem[] m_SolEmItems;//루크 복제
    /// <summary>
    /// Its value string picks the rarity digit that SetPage appends to item keys.
    /// </summary>
    public UIPopupList m_LevelSwitchBtn;

    public GameObject m_SolEmObject;
    public UIScrollView m_ScrollView;
    public UIGrid m_ItemGrid;
    public UIGrid m_InfoGrid;
    public UILabel m_SolEmNameTxt;
    public UITexture m_SolEmIcon;
    public UISprite m_SolEmForm;
    public UISprite m_SolEmLevel;
    public UILabel m_SolEmLvTxt;
    public UILabel m_AllDamageTxt;
    public UILabel m_TouchDamageTxt;
    public UILabel m_CrityDamageTxt;
    public UILabel m_CrityTxt;
    public UILabel m_addCoinTxt;
    public UILabel m_MoneyCoinTxt;

    /// <summary>
    /// Key of the item last selected by OnSolEmClick. The call and call-back handlers act on it.
    /// </summary>
    private string m_Name;
    /// <summary>
    /// Gem price of one extra slot, stored by OnCallSheepClick so the confirmation and purchase
    /// callbacks charge the same amount.
    /// </summary>
    private int m_Amount;

    private void OnDisable()
    {
        // Hides any tooltip left open by OnEarnSwitchClick once the panel is disabled.
        UITooltip.Hide();
    }

    public void Init()
    {
        // Listeners here go only on the two prototypes and the fixed buttons. SetPage attaches the
        // same handlers to each clone it makes.
        UIEventListener.Get(m_SolEmItem.gameObject).onClick = OnSolEmClick;
        UIEventListener.Get(m_SolEmItem.gameObject).onDrag = OnSolEmDrag;
        UIEventListener.Get(m_SolEmItem.gameObject).onScroll = OnSolEmScroll;
        UIEventListener.Get(m_SolEmItem.gameObject).onPress = OnSolEmPress;

        foreach (GameObject tmpSwitchBtn in m_PageSwitchBtn)
        {
            UIEventListener.Get(tmpSwitchBtn).onClick = OnPageSwitchClick;
        }//오늘 페이지 바꾸기

        UIEventListener.Get(m_DailyNewSolEmItem.gameObject).onClick = OnEarnSwitchClick;
        UIEventListener.Get(m_CallBtn).onClick = OnCallSheepClick;
        UIEventListener.Get(m_CallBackBtn).onClick = OnCallBackSheepClick;

        m_isInit = true;
    }//루크 버튼 이벤트 초기화

    public void OpenUI()
    {
        if (!m_isInit) Init();
        // SetPage runs before the panel is activated, so the grids are filled for the tab that was
        // last open. The visibility toggling mirrors OnPageSwitchClick.
        SetPage();
        m_Page1.SetActive(m_NowPage == NowPage.PageA);
        m_Page234.SetActive(!(m_NowPage == NowPage.PageA));
        this.gameObject.SetActive(true);
    }//루크 창 열기

    //오늘 획득한 루크 창 설정
    public void SetPage()
    {
        // The loading indicator stays up until the single Loading.Hide after the switch, which
        // every branch reaches, including the empty-category break.
        Loading.WaitShow();

        switch (m_NowPage)
        {//페이지 설정
            case NowPage.PageA://오늘 획득한 루크
                // Owned count over the rows of m_SolEmData. For example, 12 owned out of 48 rows
                // gives a progress value of 0.25.
                float mProgress = (float)SoulEquipmentForm.instance.m_SolEmCount/(float)SoulEquipmentForm.instance.m_SolEmData.GetLength(0);//루크(EM)수치 갯수, 처음 루크까지 포함한 수치를 전체 루크(EM)수치로 나눠준다.
                m_AllSolEmProgress.value = mProgress;

                if (SoulEquipmentForm.instance.m_DailyNewEranSolEmItem.Count > 0)
                {//오늘 획득한 루크
                    m_DailyEranTxt.text = TextLocalization.Language.text("EMtxt050").Replace("[EC]", SoulEquipmentForm.instance.m_DailyNewEranSolEmItem.Count.ToString());
                    // Sized to the larger of today's count and the current pool. For example, 5
                    // earned with a pool of 3 gives 5 slots, and 2 earned with a pool of 4 gives
                    // 4.
                    SoulEquipmentItem[] tmpSetDailySolEmItems = new SoulEquipmentItem[Mathf.Max(SoulEquipmentForm.instance.m_DailyNewEranSolEmItem.Count, m_DailyNewSolEmItems.Length)];
                    // The prototype item always fills slot 0, so the template is reused rather than
                    // cloned.
                    tmpSetDailySolEmItems[0] = m_DailyNewSolEmItem;
                    // Pooled cells are reused where they exist, and the prototype is cloned beyond
                    // that. With a pool of 3 and 5 earned, slots 1 and 2 are reused and slots 3
                    // and 4 are new clones.
                    for (int i = 1; i < SoulEquipmentForm.instance.m_DailyNewEranSolEmItem.Count; i++)
                    {//루크 복제(원판 하나가 있으므로 +1)
                        if (m_DailyNewSolEmItems.Length <= i)
                        {//루크 가지고 있는 칸보다 오늘 획득한 루크가 많아지면 생성
                            tmpSetDailySolEmItems[i] = Instantiate(m_DailyNewSolEmItem);
                            tmpSetDailySolEmItems[i].transform.parent = m_DailyEarnSolEmObject.transform;
                            // Setting transform.parent keeps the world scale, so the local scale
                            // is reset to one to match the other cells.
                            tmpSetDailySolEmItems[i].transform.localScale = Vector3.one;
                            // Each clone gets the tooltip handler, because Init attached it only
                            // to the prototype.
                            UIEventListener.Get(tmpSetDailySolEmItems[i].gameObject).onClick = OnEarnSwitchClick;
                        }
                        else {
                            tmpSetDailySolEmItems[i] = m_DailyNewSolEmItems[i];
                        }
                    }//루크 복제(원판 하나가 있으므로 +1)

                    // Pooled cells past today's count are closed and carried into the new array,
                    // so they are available again on a later, larger day.
                    for (int i = SoulEquipmentForm.instance.m_DailyNewEranSolEmItem.Count; i < m_DailyNewSolEmItems.Length; i++)
                    {
                        m_DailyNewSolEmItems[i].CloseItem();
                        tmpSetDailySolEmItems[i] = m_DailyNewSolEmItems[i];
                    }//원래 가지고 있는 수보다 오늘 획득한 루크가 적으면 가지고 있는 루크 닫기

                    // The pool is replaced by the new array, which keeps the hidden clones too.
                    m_DailyNewSolEmItems = tmpSetDailySolEmItems;

                    for (int i = 0; i < SoulEquipmentForm.instance.m_DailyNewEranSolEmItem.Count; i++)
                    {
                        string tmpNoSol = SoulEquipmentForm.instance.m_DailyNewEranSolEmItem[i].ToString();
                        // Each earned entry becomes a string key, and GetSolEmHave columns 2 and 1
                        // for that key are parsed as integers for OpenItem.
                        m_DailyNewSolEmItems[i].OpenItem(tmpNoSol, int.Parse(SoulEquipmentForm.GetSolEmHave(tmpNoSol, 2)), int.Parse(SoulEquipmentForm.GetSolEmHave(tmpNoSol, 1)));
                        m_DailyNewSolEmItems[i].SetColor(Color.white);
                    }//루크 수치 설정
                    // Enabling the UIGrid makes it lay out its children again after cells were
                    // opened or closed.
                    m_DailyEarnItemGrid.enabled = true;
                }
                else
                {//오늘 획득한 루크가 없으면
                    // With nothing earned today, the prototype and every pooled cell are closed
                    // and a fixed message replaces the count text.
                    m_DailyNewSolEmItem.CloseItem();
                    if (m_DailyNewSolEmItems != null) {
                        foreach (SoulEquipmentItem tmpItem in m_DailyNewSolEmItems)
                        {
                            tmpItem.gameObject.GetComponent<SoulEquipmentItem>().CloseItem();
                        }
                    }//만들어진 루크도 도 모두 닫아준다.
                    m_DailyEranTxt.text = TextLocalization.Language.text("EMtxt049");
                }
                break;
            default://보유 루크
                // The category's item count is the length of that tab's array on
                // SoulEquipmentForm.
                int tmpSetSolEmCount = 0;//루크 갯수
                if (m_NowPage == NowPage.PageB) {
                    tmpSetSolEmCount = SoulEquipmentForm.instance.m_SolEmLSP.Length;
                } else if(m_NowPage == NowPage.PageC) {
                    tmpSetSolEmCount = SoulEquipmentForm.instance.m_SolEmWSP.Length;
                } else if (m_NowPage == NowPage.PageD)
                {
                    tmpSetSolEmCount = SoulEquipmentForm.instance.m_SolEmASP.Length;
                }

                // An empty category shows no item.
                if (tmpSetSolEmCount == 0) {
                    m_SolEmItem.CloseItem();
                    foreach (SoulEquipmentItem tmpItem in m_SolEmItems) tmpItem.CloseItem();
                    break;
                }
                // Same growth scheme as the earned-today grid. Slot 0 is m_SolEmItem, pooled cells
                // are reused, extra cells are cloned under m_SolEmObject with all four listeners,
                // and surplus cells are closed but kept.
                SoulEquipmentItem[] tmpSetSolEmItems = new SoulEquipmentItem[Mathf.Max(tmpSetSolEmCount, m_SolEmItems.Length)];
                tmpSetSolEmItems[0] = m_SolEmItem;
                for (int i = 1; i < tmpSetSolEmCount; i++) {
                    if (m_SolEmItems.Length <= i)
                    {//루크 갯수가 보유루크보다 적으면 추가로 그린다.
                        tmpSetSolEmItems[i] = Instantiate(m_SolEmItem);
                        tmpSetSolEmItems[i].transform.parent = m_SolEmObject.transform;
                        tmpSetSolEmItems[i].transform.localScale = Vector3.one;
                        UIEventListener.Get(tmpSetSolEmItems[i].gameObject).onClick = OnSolEmClick;
                        UIEventListener.Get(tmpSetSolEmItems[i].gameObject).onDrag = OnSolEmDrag;
                        UIEventListener.Get(tmpSetSolEmItems[i].gameObject).onScroll = OnSolEmScroll;
                        UIEventListener.Get(tmpSetSolEmItems[i].gameObject).onPress = OnSolEmPress;
                    }
                    else { tmpSetSolEmItems[i] = m_SolEmItems[i]; }
                }//루크 반복문

                for (int i = tmpSetSolEmCount; i < m_SolEmItems.Length; i++) {
                    m_SolEmItems[i].CloseItem();
                    tmpSetSolEmItems[i] = m_SolEmItems[i];
                }//보유루크보다 적게 그렸으므로 원래 그렸던 루크를 닫아준다.

                m_SolEmItems = tmpSetSolEmItems;

                // This starting value is replaced for every cell, because this branch only runs on
                // pages B, C and D.
                string tmpNoName = "SOL0000";//루크정보배열명
                string tmpLevel = "1";
                // The rarity label maps to a digit from 1 to 5, and any other popup value maps to
                // 6. For example, SR gives 3.
                switch (m_LevelSwitchBtn.value) {
                    case "N": tmpLevel = "1"; break;
                    case "R": tmpLevel = "2"; break;
                    case "SR": tmpLevel = "3"; break;
                    case "SSR": tmpLevel = "4"; break;
                    case "UR": tmpLevel = "5"; break;
                    default: tmpLevel = "6"; break;
                }

                for (int i = 0; i < tmpSetSolEmCount; i++) {
                    if (m_NowPage == NowPage.PageB) {
                        // The key is the category type at index i plus the rarity digit. Column 1
                        // of the item data for that key gives the name used for the ownership and
                        // value lookups below.
                        tmpNoName = SoulEquipmentForm.GetSolEmData(SoulEquipmentForm.GetSolType(SoulEquipmentForm.SolSheepType.LSP, i) + tmpLevel, 1);
                    } else if(m_NowPage == NowPage.PageC) {
                        tmpNoName = SoulEquipmentForm.GetSolEmData(SoulEquipmentForm.GetSolType(SoulEquipmentForm.SolSheepType.WSP, i) + tmpLevel, 1);
                    } else if (m_NowPage == NowPage.PageD)
                    {
                        tmpNoName = SoulEquipmentForm.GetSolEmData(SoulEquipmentForm.GetSolType(SoulEquipmentForm.SolSheepType.ASP, i) + tmpLevel, 1);
                    }

                    // A non-null column 0 from GetSolEmHave means the item is held. Held cells get
                    // the held values in white; the rest take column 2 of the item data, a last
                    // argument of 0, and a translucent black tint.
                    if (SoulEquipmentForm.GetSolEmHave(tmpNoName, 0) != null)
                    {
                        m_SolEmItems[i].OpenItem(tmpNoName, int.Parse(SoulEquipmentForm.GetSolEmHave(tmpNoName, 2)), int.Parse(SoulEquipmentForm.GetSolEmHave(tmpNoName, 1)));//루크 수치설정
                        m_SolEmItems[i].SetColor(Color.white);
                    }
                    else {
                        m_SolEmItems[i].OpenItem(tmpNoName, int.Parse(SoulEquipmentForm.GetSolEmData(tmpNoName, 2)), 0);//루크 수치설정
                        m_SolEmItems[i].SetColor(new Color(0, 0, 0, 0.59f));
                    }
                }//루크 반복문
                m_ItemGrid.enabled = true;
                // Selecting the first cell keeps the detail panel in step with the tab. This needs
                // at least one item, which the early break above guarantees.
                OnSolEmClick(m_SolEmItems[0].gameObject);
                break;//보유 루크
        }
        Loading.Hide();
    }

    //페이지 변경
    private void OnPageSwitchClick(GameObject go)
    {
        MasterAudio.PlaySoundAndForget("Click", 1, null, 0, null);
        // Names Btn1 to Btn4 select the tab. Any other name leaves the tab unchanged but still
        // refreshes the page.
        switch (go.name)
        {
            case "Btn1": m_NowPage = NowPage.PageA; break;
            case "Btn2": m_NowPage = NowPage.PageB; break;
            case "Btn3": m_NowPage = NowPage.PageC; break;
            case "Btn4": m_NowPage = NowPage.PageD; break;
        }

        foreach (GameObject tmpSwitchBtn in m_PageSwitchBtn)
        {
            // Every tab button gets the da1c sprite and then the clicked one alone gets da1b, so
            // only it stands out.
            tmpSwitchBtn.GetComponent<UISprite>().spriteName = "da1c";
        }
        go.GetComponent<UISprite>().spriteName = "da1b";

        m_Page1.SetActive(m_NowPage == NowPage.PageA);
        m_Page234.SetActive(!(m_NowPage == NowPage.PageA));
        SetPage();
        // Closes a tooltip that may belong to the page just hidden.
        UITooltip.Hide();
    }

    // 루크 호출
    private void OnCallSheepClick(GameObject go)
    {
        MasterAudio.PlaySoundAndForget("Click", 1, null, 0, null);
        // At or over the placement limit, nothing is spawned. The handler prices one more slot
        // instead and returns.
        if (SoulEquipmentForm.m_SolEmMapCount >= SoulEquipmentForm.m_SolEmMapMaxCount)
        {
            // 증설 비용 지불 확인
            m_Amount = 0;
            // The next slot's price is read from the localisation table under BuyItemAmount plus
            // the bought count plus one; for example, SolItemAmount 2 reads BuyItemAmount3.
            // Getting the key itself back means the entry is absent.
            if (TextLocalization.Language.text("BuyItemAmount" + (GameServer.ItemList["SolItemAmount"].AsInt + 1)) != "BuyItemAmount" + (GameServer.ItemList["SolItemAmount"].AsInt + 1))
            {
                m_Amount = int.Parse(TextLocalization.Language.text("BuyItemAmount" + (GameServer.ItemList["SolItemAmount"].AsInt + 1)));//증설 비용 저장
            }
            else
            {
                // Without a price entry, a limit already at BuyItemAmountMax gets the no-slot
                // notice, anything else gets a generic error, and nothing is bought.
                if (SoulEquipmentForm.m_SolEmMapMaxCount >= int.Parse(TextLocalization.Language.text("BuyItemAmountMax")))
                {
                    TextEffect.Notice(TextLocalization.Language.text("EMtxt060"));//증설할 칸이 없을 경우
                }
                else
                {
                    TextEffect.Notice(TextLocalization.Language.text("offline"));//알수없는 오류
                }
                return;
            }

            // Even when a price exists, no confirmation is offered once the limit has reached
            // BuyItemAmountMax.
            if (SoulEquipmentForm.m_SolEmMapMaxCount >= int.Parse(TextLocalization.Language.text("BuyItemAmountMax")))
            {
                TextEffect.Notice(TextLocalization.Language.text("EMtxt060"));//증설할 칸이 없을 경우
                return;
            }

            // The purchase happens only in OnCheckAddItemAmount, after the player answers.
            ConfirmationWindow.Create(TextLocalization.Language.text("EMtxt055"), new ItemCost(InGameCurrency.gem, m_Amount)
                    , OnCheckAddItemAmount);
            return;
        }

        // The prefab path uses the first six characters of m_Name, which OnSolEmClick sets. That
        // method shows the call button only for items whose level is above zero.
        SoulEquipmentMapEdit tempSol = Instantiate(Resources.Load<SoulEquipmentMapEdit>("Parfeb/SolItem/" + m_Name.Substring(0, 6))
            , Vector3.one, Quaternion.identity);

        // Random.Range with int bounds excludes the upper bound, so the spawn point index runs
        // from 0 to SheepMoveLength minus one.
        tempSol.transform.position = MovePath.GetSheepMovePoint(Random.Range(0, MovePath.SheepMoveLength));
        tempSol.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        tempSol.OpenSheep();

        // The object goes into the slot at the current count and its name is appended to
        // m_SolEMAxx, keeping both in the same order; OnCallBackSheepClick relies on that order to
        // match a name to an object.
        SoulEquipmentForm.m_SolEMObj[SoulEquipmentForm.m_SolEmMapCount] = tempSol;//루크(EM)루크 배열에 넣기
        SoulEquipmentForm.m_SolEMAxx.Add(m_Name);
        SoulEquipmentForm.m_SolEmMapCount++;

        // The name was just added, so this branch shows the call-back button.
        if (SoulEquipmentForm.m_SolEMAxx.Contains(m_Name))
        {
            m_CallBackBtn.SetActive(true);
        }
        else
        {
            m_CallBackBtn.SetActive(false);
        }
        // The notice shows the placed count over the limit, for example 3/5.
        TextEffect.Notice(TextLocalization.Language.text("EMtxt056").Replace("[SOL]",TextLocalization.Language.text(m_Name))
            .Replace("[QT]", SoulEquipmentForm.m_SolEmMapCount + "/" + SoulEquipmentForm.m_SolEmMapMaxCount));
    }

    /// <summary>
    /// Receives the confirmation answer. A refusal does nothing, and an approval checks the gems
    /// locally before querying the server.
    /// </summary>
    private void OnCheckAddItemAmount(bool value)
    {
        // 지불 할 수 있는 경우
        if (value)
        {
            if (PXSave.canAfford(new ItemCost(InGameCurrency.gem, m_Amount)))
                GameServer.itemQuery(new ItemQuery(ItemAction.buy, "SolItemAmount", 1), BuyItemAmountBack);
            else // 지불 할 수 없는 경우
                TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
        }
    }

    /// <summary>
    /// Server reply to the slot purchase. On success, the gems are spent on the server and locally,
    /// the limit rises by one, and m_SolEMObj is rebuilt one longer with its old entries copied in
    /// order; a limit of 5 becomes 6, with indices 0 to 4 kept.
    /// </summary>
    private void BuyItemAmountBack(string err, string message)
    {
        if (err == null)
        {
            GameServer.statsQuery(new StatsQuery(StatsAction.spend, "gem", m_Amount), PxTapGameControl.instance.NowUpdateUI);
            PXSave.pay(new ItemCost(InGameCurrency.gem, m_Amount));
            SoulEquipmentMapEdit[] tmpSolEmobj = new SoulEquipmentMapEdit[SoulEquipmentForm.m_SolEmMapCount];
            tmpSolEmobj = SoulEquipmentForm.m_SolEMObj;
            SoulEquipmentForm.m_SolEmMapMaxCount++;
            SoulEquipmentForm.m_SolEMObj = new SoulEquipmentMapEdit[SoulEquipmentForm.m_SolEmMapMaxCount];
            for (int i = 0; i < tmpSolEmobj.Length; i++)
            {
                SoulEquipmentForm.m_SolEMObj[i] = tmpSolEmobj[i];
            }//루크(EM) 설치수만큼 배열 크기 재조정

            TextEffect.Notice(TextLocalization.Language.text("EMtxt059").Replace("[QT]", SoulEquipmentForm.m_SolEmMapMaxCount.ToString()));
        }
        else
        {
            // Any error string produces a single failure notice, and this branch charges nothing.
            TextEffect.Notice(TextLocalization.Language.text("EMtxt013"));
        }
    }

    // 루크 회수
    private void OnCallBackSheepClick(GameObject go)
    {
        MasterAudio.PlaySoundAndForget("Click", 1, null, 0, null);
        Loading.WaitShow();
        // The name's index in m_SolEMAxx is also used as the object index. Remove deletes the
        // first matching name, which is the one IndexOf found.
        int tmpRow = SoulEquipmentForm.m_SolEMAxx.IndexOf(m_Name);
        SoulEquipmentForm.m_SolEMAxx.Remove(m_Name);
        Destroy(SoulEquipmentForm.m_SolEMObj[tmpRow].gameObject);
        // Later objects shift down one place to close the gap. Removing index 1 of [a, b, c] gives
        // [a, c, c], and the last slot is the one the next call writes to after the count drops.
        for (int i = tmpRow; i < SoulEquipmentForm.m_SolEMObj.Length - 1; i++)
        {
            SoulEquipmentForm.m_SolEMObj[i] = SoulEquipmentForm.m_SolEMObj[i + 1];
        }
        SoulEquipmentForm.m_SolEmMapCount--;

        // The button stays visible only if another object with the same name is still placed.
        if (SoulEquipmentForm.m_SolEMAxx.Contains(m_Name))
        {
            m_CallBackBtn.SetActive(true);
        }
        else
        {
            m_CallBackBtn.SetActive(false);
        }
        Loading.Hide();

        TextEffect.Notice(TextLocalization.Language.text("EMtxt057").Replace("[SOL]", TextLocalization.Language.text(m_Name))
            .Replace("[QT]", SoulEquipmentForm.m_SolEmMapCount + "/" + SoulEquipmentForm.m_SolEmMapMaxCount));
    }

    private void OnEarnSwitchClick(GameObject go)
    {
        // Shows the localised name of the clicked earned-today cell as a tooltip. OnDisable and
        // tab switches hide it.
        UITooltip.Show(TextLocalization.Language.text(go.GetComponent<SoulEquipmentItem>().Name));
    }

    private static Dictionary<string, int> _posValue;
    private static Dictionary<string, int> _nagValue;

    private void OnSolEmClick(GameObject go)
    {
        MasterAudio.PlaySoundAndForget("Click", 1, null, 0, null);
        // SetPage also calls this handler on the first cell. It fills the detail panel and records
        // the name for the call buttons.
        SoulEquipmentItem tempSol = go.GetComponent<SoulEquipmentItem>();

        m_Name = tempSol.Name;
        m_SolEmNameTxt.text = TextLocalization.Language.text(tempSol.Name);
        m_SolEmIcon.mainTexture = tempSol.Icon.mainTexture;
        m_SolEmForm.spriteName = tempSol.Form.spriteName;
        m_SolEmLevel.spriteName = tempSol.LevelSp.spriteName;
        m_SolEmLvTxt.text = "Lv." + tempSol.Lv;

        // For items above level zero, six bonuses come from GetSolEmHave columns 3 to 8, each
        // floored to a whole percent (12.7 shows as 12%). Each label is hidden unless its value is
        // above zero.
        if (tempSol.Lv > 0)
        {
            m_SolEmIcon.SetColor(Color.white);
            m_AllDamageTxt.text = TextLocalization.Language.text("cohtap032") + ": " + Mathf.Floor(float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 3))) + "%";
            m_TouchDamageTxt.text = TextLocalization.Language.text("cohtap037") + ": " + Mathf.Floor(float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 4))) + "%";
            m_CrityDamageTxt.text = TextLocalization.Language.text("cohtap033") + ": " + Mathf.Floor(float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 5))) + "%";
            m_CrityTxt.text = TextLocalization.Language.text("cohtap036") + ": " + Mathf.Floor(float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 6))) + "%";
            m_addCoinTxt.text = TextLocalization.Language.text("cohtap034") + ": " + Mathf.Floor(float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 7))) + "%";
            m_MoneyCoinTxt.text = TextLocalization.Language.text("cohtap035") + ": " + Mathf.Floor(float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 8))) + "%";

            if (float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 3)) > 0)
            {
                m_AllDamageTxt.SetActive(true);
            }
            else
            {
                m_AllDamageTxt.SetActive(false);
            }
            if (float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 4)) > 0)
            {
                m_TouchDamageTxt.SetActive(true);
            }
            else
            {
                m_TouchDamageTxt.SetActive(false);
            }
            if (float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 5)) > 0)
            {
                m_CrityDamageTxt.SetActive(true);
            }
            else
            {
                m_CrityDamageTxt.SetActive(false);
            }
            if (float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 6)) > 0)
            {
                m_CrityTxt.SetActive(true);
            }
            else
            {
                m_CrityTxt.SetActive(false);
            }
            if (float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 7)) > 0)
            {
                m_addCoinTxt.SetActive(true);
            }
            else
            {
                m_addCoinTxt.SetActive(false);
            }
            if (float.Parse(SoulEquipmentForm.GetSolEmHave(tempSol.Name, 8)) > 0)
            {
                m_MoneyCoinTxt.SetActive(true);
            }
            else
            {
                m_MoneyCoinTxt.SetActive(false);
            }

            m_CallBtn.SetActive(true);

            if (SoulEquipmentForm.m_SolEMAxx.Contains(tempSol.Name))
            {
                m_CallBackBtn.SetActive(true);
            }
            else
            {
                m_CallBackBtn.SetActive(false);
            }
        }
        else {
            // Level-zero items get a dark translucent icon, empty and hidden stat labels, and no
            // call buttons.
            m_SolEmIcon.SetColor(new Color(0, 0, 0, 0.43f));
            m_AllDamageTxt.text = string.Empty;
            m_TouchDamageTxt.text = string.Empty;
            m_CrityDamageTxt.text = string.Empty;
            m_CrityTxt.text = string.Empty;
            m_addCoinTxt.text = string.Empty;
            m_MoneyCoinTxt.text = string.Empty;

            m_AllDamageTxt.SetActive(false);
            m_TouchDamageTxt.SetActive(false);
            m_CrityDamageTxt.SetActive(false);
            m_CrityTxt.SetActive(false);
            m_addCoinTxt.SetActive(false);
            m_MoneyCoinTxt.SetActive(false);

            m_CallBtn.SetActive(false);
            m_CallBackBtn.SetActive(false);
        }

        // Selecting an item flagged as new clears its mask and removes its name from the new-item
        // list, so the flag shows only until the first selection.
        if (tempSol.NewMask.activeInHierarchy)
        {
            tempSol.NewMask.SetActive(false);
            SoulEquipmentForm.instance.m_NewSolEmItem.Remove(tempSol.Name);
        }
        // Re-enables the info grid so it lays out again with the labels that are now shown or
        // hidden.
        m_InfoGrid.enabled = true;
    }

    /// <summary>
    /// Press, scroll and drag on a cell are forwarded to the scroll view, so the list still scrolls
    /// when a gesture starts on an item. Scroll and drag are ignored while this panel is inactive.
    /// </summary>
    private void OnSolEmPress(GameObject go, bool state) { m_ScrollView.Press(state); }
    private void OnSolEmScroll(GameObject go, float delta)
    {
        if (m_ScrollView && NGUITools.GetActive(this)) { m_ScrollView.Scroll(delta); }
    }
    private void OnSolEmDrag(GameObject go, Vector2 delta)
    {
        if (m_ScrollView && NGUITools.GetActive(this)) { m_ScrollView.Drag(); }
    }
    public string SetIcon(string i_Name)
    {
        // Keeps the first four characters and appends 1, so ABCD23 gives ABCD1. Names shorter than
        // four characters make Substring throw.
        return i_Name.Substring(0, 4) + "1";
    }
    public string SetForm(int _level)
    {
        // Maps 0 to Level1, 1 and 2 to Level2, and 3, 4 or any other value, negatives included, to
        // Level3.
        switch (_level)
        {
            case 0: return "Level1";
            case 1: return "Level2";
            case 2: return "Level2";
            case 3: return "Level3";
            case 4: return "Level3";
            default: return "Level3";
        }
    }
    public string SetLevel(int _level)
    {
        // Maps 0 to 5 onto N, R, SR, SSR, UR and LG, and any other value, negatives included, to
        // LG. This matches BrowseLevel's numbering.
        switch (_level)
        {
            case 0: return "N";
            case 1: return "R";
            case 2: return "SR";
            case 3: return "SSR";
            case 4: return "UR";
            default: return "LG";
        }
    }
}
