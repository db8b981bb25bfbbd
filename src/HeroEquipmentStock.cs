/*
 * Drives an equipment menu with six category pages, and lets the player place a chosen item on the
 * level map. OpenUI wires handlers once through Init, then calls ResetEMitems, which grows a pool
 * of list items cloned from one template and refills them through SetEMItem. Choosing an item in
 * OnEmClick fills the detail panel and records m_NowEMNumber. The editor button then starts map
 * editing, and either OnApplayClick or OnCancelClick must follow to restore the hidden UI and
 * skills. Placed items live in the parallel HeroForm lists m_EMAxx, m_EMAxX and m_EMAxY and the
 * array m_EMObj, all indexed the same way; every add, delete or purchase keeps them in step.
 */
using System.Collections;
using System.Text;
using UnityEngine;

public class HeroEquipmentStock : MonoBehaviour {
    public UILabel m_AllAby; //element type value
    public GameObject m_FBShareBtn; //share button
    public UIScrollView m_ScrollView; //scrollview
    /// <summary>
    /// Template item. It is also element 0 of the pool, and every other pool entry is cloned from
    /// it.
    /// </summary>
    public EquipmentItem m_EqItem; //single package item
    /// <summary>
    /// Item pool. It is created lazily, only ever grows, and may be longer than the current page's
    /// item count.
    /// </summary>
    EquipmentItem[] m_EqItems; //single package items
    public EmInfo m_EmInfo; //equipment detail
    public UIGrid m_Grid; //package grid
    public GameObject m_ListBtn; //list button
    public EmItemBtn[] m_EqBtn; //equipment element button
    public Transform m_ListT; //list position
    public UILabel m_ListTxt; //list txt
    public UISprite m_ListArr; //list arrow

    /// <summary>
    /// Cast to int for every EquipmentForm call, so Em1xx is 0 and Em6xx is 5.
    /// </summary>
    NowEmPage m_nowPage = NowEmPage.Em1xx; //element type
    /// <summary>
    /// Move blocks further list toggles until the current animation has finished.
    /// </summary>
    EmListState m_nowListState = EmListState.Close; //list state
    /// <summary>
    /// Set by Init, so handlers are attached only once however often OpenUI runs.
    /// </summary>
    bool m_isInit; //audit initialization
    /// <summary>
    /// String from field 0 of GetEMHave. It serves as sprite name, resource path suffix and
    /// localization suffix, and is parsed to int for m_EMAxx.
    /// </summary>
    string m_NowEMNumber; //the number now of equipment
    /// <summary>
    /// Gem price, stored by OnEditorClick and read later by the purchase confirmation and server
    /// callbacks.
    /// </summary>
    int m_Amount; //unlock quantity
    /// <summary>
    /// Preview object being placed. OnCancelClick destroys it, and OnApplayClick hands it to
    /// HeroForm.m_EMObj.
    /// </summary>
    EquipmentMapEdit m_NowEMObj; //equipment edit location
    /// <summary>
    /// Local positions of the list panel. ListUIMove animates between them, and OpenUI snaps to
    /// Close.
    /// </summary>
    struct ListTargetPoint {
        public static Vector3 Open = new Vector3(0, 131.5f, 0);
        public static Vector3 Close = new Vector3(0, 487f, 0);
    }
    /// <summary>
    /// Initialization
    /// </summary>
    void Init() {
        // Assumes m_EqBtn is already filled. Any button not matching entries 0 to 4 by name is
        // treated as the sixth page in OnEqClick.
        for (int i = 0; i < m_EqBtn.Length; i++) {
            //the element button click event
            UIEventListener.Get(m_EqBtn[i].Btn).onClick = OnEqClick;
        }

        //equipment select click event
        UIEventListener.Get(m_EqItem.gameObject).onClick = OnEmClick;
        //equipment slide with toufa
        UIEventListener.Get(m_EqItem.gameObject).onDrag = OnEmDrag;
        //scroll wheel
        UIEventListener.Get(m_EqItem.gameObject).onScroll = OnEmScroll;
        //finger sliding from trigger and bag
        UIEventListener.Get(m_EqItem.gameObject).onPress = OnEmPress;
        //facebook share button listener
        if (m_FBShareBtn != null) {
            // The share button is optional, so the null check lets the UI run without it.
            UIEventListener.Get(m_FBShareBtn).onClick = OnFBShare;
        }
        //list button click event
        UIEventListener.Get(m_ListBtn).onClick = OnListClick;
        //editor button click event
        UIEventListener.Get(m_EmInfo.EditorBtn).onClick = OnEditorClick;
        //delete button click event
        UIEventListener.Get(m_EmInfo.DeleteBtn).onClick = OnDeleteClick;
        // Matches the label OnEqClick sets for Em1xx, the default page in m_nowPage.
        m_ListTxt.text = TextLocalization.Language.text("EMtxt034");
        m_isInit = true;
    }
    /// <summary>
    /// Open the equipment UI
    /// </summary>
    public void OpenUI() {
        // The wait screen is hidden by SetEMItem at the end of ResetEMitems, so each show is
        // paired with that hide.
        Loading.WaitShow();
        if (!m_isInit) {
            // Handlers must be attached before ResetEMitems, because new clones copy the
            // template's setup and get their own listeners there.
            Init();
        }
        //reset equipment informations
        ResetEMitems(m_nowPage);
        //set equipment list position
        m_ListT.localPosition = ListTargetPoint.Close;
        //set equipment list arrow
        m_ListArr.transform.localScale = new Vector3(1, 1, 1);
        //set list state
        m_nowListState = EmListState.Close;
        //the UI into the active state
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Reset equipment items
    /// </summary>
    /// <param name="i_nowEmPage">Element type</param>
    void ResetEMitems(NowEmPage i_nowEmPage) {
        // Clears the detail panel and hides both action buttons, so nothing stays selected from a
        // previous page or from a deleted item.
        m_EmInfo.Icon.spriteName = string.Empty;
        m_EmInfo.AbyTxt.text = string.Empty;
        m_EmInfo.LvTxt.text = "Lv.";
        m_EmInfo.NameTxt.text = string.Empty;
        m_EmInfo.EditorBtn.SetActive(false);
        m_EmInfo.DeleteBtn.SetActive(false);

        // On first use the pool holds only the template, so the length check below has a real
        // starting size.
        if (m_EqItems == null) {
            m_EqItems = new EquipmentItem[1];
            m_EqItems[0] = m_EqItem;
        }

        // Grows the pool only when the page needs more items than it holds. Switching to a smaller
        // page keeps the extra items, and SetEMItem leaves them closed.
        if (m_EqItems.Length < EquipmentForm.GetEMQuantity((int)i_nowEmPage)) {
            EquipmentItem[] temporaryItems = null;
            // Remains true only when the pool is empty. Otherwise the existing items are kept and
            // only the new slots are cloned.
            bool isEquals = true;
            if (m_EqItems.Length > 0) {
                // temporaryItems refers to the old pool array. The copy loop below still works
                // because m_EqItems is reassigned to a new array before copying.
                temporaryItems = m_EqItems;
                isEquals = false;
            }
            // The array is resized to the page count. For example, a pool of 1 and a page count of
            // 8 gives slots 0 to 7, with slots 1 to 7 cloned.
            m_EqItems = new EquipmentItem[EquipmentForm.GetEMQuantity((int)i_nowEmPage)];
            if (isEquals) {
                m_EqItems[0] = m_EqItem;
                for (int i = 1; i < m_EqItems.Length; i++) {
                    //creating a single Object
                    m_EqItems[i] = Instantiate(m_EqItem, m_EqItem.transform.position, Quaternion.identity, m_EqItem.transform.parent);
                    //the equipment select click event
                    UIEventListener.Get(m_EqItems[i].gameObject).onClick = OnEmClick;
                    //equipment slide with toufa
                    UIEventListener.Get(m_EqItems[i].gameObject).onDrag = OnEmDrag;
                    //scroll wheel
                    UIEventListener.Get(m_EqItems[i].gameObject).onScroll = OnEmScroll;
                    //finger sliding from trigger and bag
                    UIEventListener.Get(m_EqItems[i].gameObject).onPress = OnEmPress;
                }
            }
            else {
                // Existing items keep their slots and listeners. Only indexes from the old length
                // onward get new clones and handlers.
                for (int i = 0; i < temporaryItems.Length; i++) {
                    m_EqItems[i] = temporaryItems[i];
                }
                for (int i = temporaryItems.Length; i < m_EqItems.Length; i++) {
                    //creating a single Object
                    m_EqItems[i] = Instantiate(m_EqItem, m_EqItem.transform.position, Quaternion.identity, m_EqItem.transform.parent);
                    //the equipment select click event
                    UIEventListener.Get(m_EqItems[i].gameObject).onClick = OnEmClick;
                    //equipment slide with toufa
                    UIEventListener.Get(m_EqItems[i].gameObject).onDrag = OnEmDrag;
                    //scroll wheel
                    UIEventListener.Get(m_EqItems[i].gameObject).onScroll = OnEmScroll;
                    //finger sliding from trigger and bag
                    UIEventListener.Get(m_EqItems[i].gameObject).onPress = OnEmPress;
                }
            }
            // Selects the first item after a growth, which fills the detail panel and shows the
            // editor button. With no growth, the panel stays cleared.
            OnEmClick(m_EqItems[0].gameObject);
        }
        // The grid component is switched on before the items are refilled below.
        m_Grid.enabled = true;
        //set equipment item
        SetEMItem();
    }
    /// <summary>
    /// Open and close the element list here
    /// </summary>
    void OnListClick(GameObject go) {
        // Ignored while the list is animating. Otherwise a second coroutine would fight over the
        // panel's position.
        if (m_nowListState == EmListState.Move) {
            return;
        }
        // Refreshes the six page buttons' new markers before the list opens. The fixed indexes 0
        // to 5 require at least six entries in m_EqBtn.
        m_EqBtn[0].NewMask.SetActive(HasNew("WP1"));
        m_EqBtn[1].NewMask.SetActive(HasNew("WP2"));
        m_EqBtn[2].NewMask.SetActive(HasNew("WP3"));
        m_EqBtn[3].NewMask.SetActive(HasNew("WP4"));
        m_EqBtn[4].NewMask.SetActive(HasNew("WP5"));
        m_EqBtn[5].NewMask.SetActive(HasNew("WP6"));
        StartCoroutine(ListUIMove());
    }
    /// <summary>
    /// Returns true on the first entry in m_NewEMItem that starts with the given prefix, and false
    /// when none does or the list is empty.
    /// </summary>
    bool HasNew(string i_kind) {
        foreach (string name in EquipmentForm.instance.m_NewEMItem) {
            if (name.StartsWith(i_kind)) return true;
        }
        return false;
    }
    /// <summary>
    /// Toggles the list between closed and open. When called during Move it does nothing, which
    /// lets OnEqClick call it without checking the state.
    /// </summary>
    IEnumerator ListUIMove() {
        if (m_nowListState == EmListState.Close) {
            m_nowListState = EmListState.Move;
            // The step grows by deltaTime times 5, so the loop lasts about 0.2 seconds. Because
            // the current position is fed back into Lerp, the panel eases toward the target.
            for (float i = 0; i < 1; ) {
                m_ListT.localPosition = Vector3.Lerp(m_ListT.localPosition, ListTargetPoint.Open, i);
                // The arrow's y scale goes from 1 to -1, flipping it. At i = 0.5 it is 1 - 1 = 0,
                // and Min keeps it from passing -1.
                m_ListArr.transform.localScale = new Vector3(1, 1 - Mathf.Min(1, i) * 2f, 1);
                yield return new WaitForFixedUpdate();
                i += Time.deltaTime * 5;
            }
            // Snaps to the exact target, because the loop may stop short of it.
            m_ListT.localPosition = ListTargetPoint.Open;
            m_ListArr.transform.localScale = new Vector3(1, -1, 1);
            m_nowListState = EmListState.Open;
        }
        else if (m_nowListState == EmListState.Open) {
            m_nowListState = EmListState.Move;
            for (float i = 0; i < 1; ) {
                m_ListT.localPosition = Vector3.Lerp(m_ListT.localPosition, ListTargetPoint.Close, i);
                // This is the reverse flip, taking the scale from -1 back to 1 as i rises to 1.
                m_ListArr.transform.localScale = new Vector3(1, -1 + Mathf.Min(1, i) * 2f, 1);
                yield return new WaitForFixedUpdate();
                i += Time.deltaTime * 5;
            }
            m_ListT.localPosition = ListTargetPoint.Close;
            m_ListArr.transform.localScale = new Vector3(1, 1, 1);
            m_nowListState = EmListState.Close;
        }
    }
    /// <summary>
    /// Set scrollview sliding
    /// </summary>
    void OnEmPress(GameObject go, bool state) {
        // Passes press and release from any pool item to the scroll view, so dragging on an item
        // scrolls the list.
        m_ScrollView.Press(state);
    }
    /// <summary>
    /// Set scrollview toufa sliding
    /// </summary>
    void OnEmDrag(GameObject go, Vector2 delta) {
        // Skipped when there is no scroll view or this UI is inactive, so events arriving on a
        // hidden panel do not move the list.
        if (m_ScrollView && NGUITools.GetActive(this)) {
            m_ScrollView.Drag();
        }
    }
    /// <summary>
    /// Set scrollview roulette slide
    /// </summary>
    void OnEmScroll(GameObject go, float delta) {
        if (m_ScrollView && NGUITools.GetActive(this)) {
            m_ScrollView.Scroll(delta);
        }
    }
    /// <summary>
    /// Go to editor mode equipment by clicking here
    /// </summary>
    void OnEditorClick(GameObject go) {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        // Pages Em3xx and Em4xx each hold a single map choice that is previewed in place on the
        // background. Other pages spawn a separate placeable object.
        if (m_nowPage == NowEmPage.Em3xx) {
            PxTapGameControl.instance.m_LevelSceneBG.m_NowBGT.ResetTree(m_NowEMNumber);
        }
        else if (m_nowPage == NowEmPage.Em4xx) {
            PxTapGameControl.instance.m_LevelSceneBG.m_NowBGT.ResetFence(m_NowEMNumber);
        }
        else {
            // With every slot in use, the player is offered a slot purchase instead of editing,
            // and the method returns before edit mode starts.
            if (HeroForm.m_EMCount >= HeroForm.m_EMMaxCount) {
                #region buy the element number of the slots
                m_Amount = 0;
                // The price key is built from the purchase count plus one; for example, a count of
                // 2 gives BuyItemAmount3. A lookup equal to the key itself is treated as no price,
                // which means no further purchase.
                if (TextLocalization.Language.text("BuyItemAmount" + (ZallaDexLogin.GameServer.ItemList["EmItemAmount"].AsInt + 1)) != "BuyItemAmount" + (ZallaDexLogin.GameServer.ItemList["EmItemAmount"].AsInt + 1)) {
                    m_Amount = int.Parse(TextLocalization.Language.text("BuyItemAmount" + (ZallaDexLogin.GameServer.ItemList["EmItemAmount"].AsInt + 1)));
                }
                else {
                    //message does not meet the condition to purchase
                    if (HeroForm.m_EMMaxCount >= int.Parse(TextLocalization.Language.text("BuyItemAmountMax"))) {
                        TextEffect.Notice(TextLocalization.Language.text("EMtxt060"));
                    }
                    else {
                        TextEffect.Notice(TextLocalization.Language.text("offline"));
                    }
                    return;
                }
                // The maximum is checked again even when a price exists, so a cap lower than the
                // price table still blocks buying.
                if (HeroForm.m_EMMaxCount >= int.Parse(TextLocalization.Language.text("BuyItemAmountMax"))) {
                    //message does not meet the condition to purchase
                    TextEffect.Notice(TextLocalization.Language.text("EMtxt060"));
                    return;
                }
                //start to buy element quantity
                ConfirmationWindow.Create(TextLocalization.Language.text("EMtxt041"), new ItemCost(InGameCurrency.gem, m_Amount), OnCheckAddItemAmount);
                #endregion
                return;
            }
            // Loads the prefab named by the selected number and spawns a preview. OnApplayClick
            // later stores it at index m_EMCount, which this branch has already checked is below
            // m_EMMaxCount.
            m_NowEMObj = Instantiate(Resources.Load<EquipmentMapEdit>("Parfeb/Item/" + m_NowEMNumber), Vector3.one, Quaternion.identity);
            m_NowEMObj.transform.position = new Vector3(0, 5, 1);
        }

        // Entering edit mode closes the slide attack effect, hides touch and top and bottom UI,
        // and pauses all skills. OnApplayClick and OnCancelClick reverse exactly these steps.
        NewAttackSlideEffect newAttackEffect = ObjectPool.instance.GetObj<NewAttackSlideEffect>("SlideAttack1");
        newAttackEffect.Close();
        PxTapGameControl.instance.m_NewAttackSlideEffectMax = 0;
        PxTapGameControl.instance.m_isEditEM = true;
        PxTapGameControl.instance.m_TouchPanel.SetActive(false);
        PxTapGameControl.instance.m_Clontrol.m_MapEditPanel.SetActive(true);
        PxTapGameControl.instance.m_Clontrol.m_TopUI.gameObject.SetActive(false);
        PxTapGameControl.instance.m_Clontrol.m_BotUI.gameObject.SetActive(false);
        foreach (HeroSkill skill in PxTapGameControl.instance.m_Clontrol.m_HeroSkill) {
            skill.SkillOrBuffStop(false);
        }
        PxTapGameControl.instance.m_Clontrol.m_FriendSkill.SkillOrBuffStop(false);
        PxTapGameControl.instance.m_Clontrol.m_GuildSkill.SkillOrBuffStop(false);
    }
    /// <summary>
    /// Runs after the confirmation dialog. The server purchase is sent only if the player accepts
    /// and can pay m_Amount gems locally.
    /// </summary>
    void OnCheckAddItemAmount(bool value) {
        if (value) {
            if (PXSave.canAfford(new ItemCost(InGameCurrency.gem, m_Amount))) {
                ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.buy, "EmItemAmount", 1), BuyItemAmountBack);
            }
            else {
                TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
            }
        }
    }
    /// <summary>
    /// A null error means the server accepted the slot purchase. The gem spend is then reported to
    /// the server and paid locally.
    /// </summary>
    void BuyItemAmountBack(string err, string message) {
        if (err == null) {
            ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.spend, "gem", m_Amount), PxTapGameControl.instance.NowUpdateUI);
            PXSave.pay(new ItemCost(InGameCurrency.gem, m_Amount));
            EquipmentMapEdit[] EMTp = new EquipmentMapEdit[HeroForm.m_EMMaxCount];
            EMTp = HeroForm.m_EMObj;
            // Grows the slot array by one and copies the old entries over. For example, going from
            // 5 to 6 copies indexes 0 to 4 and leaves index 5 empty for the next placement.
            HeroForm.m_EMMaxCount++;
            HeroForm.m_EMObj = new EquipmentMapEdit[HeroForm.m_EMMaxCount];
            for (int i = 0; i < EMTp.Length; i++) {
                HeroForm.m_EMObj[i] = EMTp[i];
            }
            TextEffect.Notice(TextLocalization.Language.text("EMtxt059").Replace("[QT]", HeroForm.m_EMMaxCount.ToString()));
        }
        else {
            TextEffect.Notice(TextLocalization.Language.text("EMtxt013"));
        }
    }
    /// <summary>
    /// Click the remove equipment by this
    /// </summary>
    void OnDeleteClick(GameObject go) {
        // Uses a number that is in m_EMAxx, because the delete button is shown only in that case
        // (see OnEmClick).
        Loading.WaitShow();
        // Looks up the index before removing, because the same index is needed to drop the
        // matching X, Y and object entries from the parallel lists.
        int i = HeroForm.m_EMAxx.IndexOf(int.Parse(m_NowEMNumber));
        HeroForm.m_EMAxx.Remove(int.Parse(m_NowEMNumber));
        HeroForm.m_EMAxX.RemoveAt(i);
        HeroForm.m_EMAxY.RemoveAt(i);
        //Destroy the target
        Destroy(HeroForm.m_EMObj[i].gameObject);
        // Shifts the later objects left by one, so the first m_EMCount entries stay in step with
        // m_EMAxx after the count drops.
        for (int j = i; j < HeroForm.m_EMObj.Length - 1; j++) {
            HeroForm.m_EMObj[j] = HeroForm.m_EMObj[j + 1];
        }
        HeroForm.m_EMCount -= 1;
        //reset equipment list
        ResetEMitems(m_nowPage);
        //local wait screen is turned off
        Loading.Hide();
    }
    /// <summary>
    /// Apply the edited equipment here
    /// </summary>
    public void OnApplayClick() {
        // Pages Em3xx and Em4xx store just the chosen number. Other pages append the preview
        // object and its position to the parallel lists at index m_EMCount.
        if (m_nowPage == NowEmPage.Em3xx) {
            HeroForm.m_EM3xx = m_NowEMNumber;
        }
        else if (m_nowPage == NowEmPage.Em4xx) {
            HeroForm.m_EM4xx = m_NowEMNumber;
        }
        else {
            HeroForm.m_EMObj[HeroForm.m_EMCount] = m_NowEMObj;
            HeroForm.m_EMAxx.Add(int.Parse(m_NowEMNumber));
            HeroForm.m_EMAxX.Add(m_NowEMObj.transform.position.x);
            HeroForm.m_EMAxY.Add(m_NowEMObj.transform.position.y);
            HeroForm.m_EMCount++;
        }
        //reset equipment list
        ResetEMitems(m_nowPage);

        PxTapGameControl.instance.m_isEditEM = false;
        PxTapGameControl.instance.m_TouchPanel.SetActive(true);
        PxTapGameControl.instance.m_Clontrol.m_MapEditPanel.SetActive(false);
        PxTapGameControl.instance.m_Clontrol.m_TopUI.gameObject.SetActive(true);
        PxTapGameControl.instance.m_Clontrol.m_BotUI.gameObject.SetActive(true);
        foreach (HeroSkill skill in PxTapGameControl.instance.m_Clontrol.m_HeroSkill) {
            skill.SkillOrBuffStop(true);
        }
        PxTapGameControl.instance.m_Clontrol.m_FriendSkill.SkillOrBuffStop(true);
        PxTapGameControl.instance.m_Clontrol.m_GuildSkill.SkillOrBuffStop(true);
        // Fills the [EM] placeholder with the item's localized name and [QT] with used and total
        // slots, for example 3/5.
        TextEffect.Notice(TextLocalization.Language.text("EMtxt058").Replace("[EM]", TextLocalization.Language.text("WP" + m_NowEMNumber)).Replace("[QT]", HeroForm.m_EMCount + "/" + HeroForm.m_EMMaxCount));
    }
    /// <summary>
    /// Click the cancel button here
    /// </summary>
    public void OnCancelClick() {
        // Pages Em3xx and Em4xx are restored to the stored HeroForm choice, undoing the preview.
        // Other pages discard the unplaced object.
        if (m_nowPage == NowEmPage.Em3xx) {
            PxTapGameControl.instance.m_LevelSceneBG.m_NowBGT.ResetTree(HeroForm.m_EM3xx);
        }
        else if (m_nowPage == NowEmPage.Em4xx) {
            PxTapGameControl.instance.m_LevelSceneBG.m_NowBGT.ResetFence(HeroForm.m_EM4xx);
        }
        else {
            Destroy(m_NowEMObj.gameObject);
        }
        PxTapGameControl.instance.m_isEditEM = false;
        PxTapGameControl.instance.m_TouchPanel.SetActive(true);
        PxTapGameControl.instance.m_Clontrol.m_MapEditPanel.SetActive(false);
        PxTapGameControl.instance.m_Clontrol.m_TopUI.gameObject.SetActive(true);
        PxTapGameControl.instance.m_Clontrol.m_BotUI.gameObject.SetActive(true);
        foreach (HeroSkill skill in PxTapGameControl.instance.m_Clontrol.m_HeroSkill) {
            skill.SkillOrBuffStop(true);
        }
        PxTapGameControl.instance.m_Clontrol.m_FriendSkill.SkillOrBuffStop(true);
        PxTapGameControl.instance.m_Clontrol.m_GuildSkill.SkillOrBuffStop(true);
    }
    /// <summary>
    /// equipment select
    /// </summary>
    /// <param name="i_go">click target</param>
    void OnEmClick(GameObject i_go) {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        // The first selection of an item marked new clears its marker and removes its field-1 name
        // from the shared new list, so HasNew stops reporting it.
        if (i_go.GetComponent<EquipmentItem>().m_NewMask.activeInHierarchy) {
            i_go.GetComponent<EquipmentItem>().m_NewMask.SetActive(false);
            EquipmentForm.instance.m_NewEMItem.Remove(EquipmentForm.GetEMHave((int)m_nowPage, (int)i_go.GetComponent<EquipmentItem>().m_EMNumber, 1));
        }
        int ind = (int)i_go.GetComponent<EquipmentItem>().m_EMNumber;
        // Field 0 of GetEMHave is the number used for the icon, map placement and delete checks,
        // and field 1 is the name key.
        m_NowEMNumber = EquipmentForm.GetEMHave((int)m_nowPage, ind, 0);
        m_EmInfo.Icon.spriteName = m_NowEMNumber;
        m_EmInfo.NameTxt.text = TextLocalization.Language.text(EquipmentForm.GetEMHave((int)m_nowPage, ind, 1));
        m_EmInfo.AbyTxt.text = i_go.GetComponent<EquipmentItem>().SetAby((int)m_nowPage);
        m_EmInfo.EditorBtn.SetActive(true);
        // The delete button is shown only when this number is among the placed items in m_EMAxx.
        m_EmInfo.DeleteBtn.SetActive(HeroForm.m_EMAxx.Contains(int.Parse(EquipmentForm.GetEMHave((int)m_nowPage, (int)i_go.GetComponent<EquipmentItem>().m_EMNumber, 0))));

        // m_EMPoints is one flat array across all pages, and each page adds its own offset to the
        // item index. For example, Em2xx item 3 reads entry 29, and a value of 2 shows Lv.
        // followed by field 4 and (+2).
        switch (m_nowPage) {
            case NowEmPage.Em1xx:
                m_EmInfo.LvTxt.text = (int)EquipmentForm.instance.m_EMPoints[ind] > 0 ? "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4) + "(+" + EquipmentForm.instance.m_EMPoints[ind] + ")" : "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4);
                break;
            case NowEmPage.Em2xx:
                m_EmInfo.LvTxt.text = (int)EquipmentForm.instance.m_EMPoints[ind + 26] > 0 ? "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4) + "(+" + EquipmentForm.instance.m_EMPoints[ind + 26] + ")" : "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4);
                break;
            case NowEmPage.Em3xx:
                m_EmInfo.LvTxt.text = (int)EquipmentForm.instance.m_EMPoints[ind + 34] > 0 ? "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4) + "(+" + EquipmentForm.instance.m_EMPoints[ind + 34] + ")" : "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4);
                break;
            case NowEmPage.Em4xx:
                m_EmInfo.LvTxt.text = (int)EquipmentForm.instance.m_EMPoints[ind + 43] > 0 ? "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4) + "(+" + EquipmentForm.instance.m_EMPoints[ind + 43] + ")" : "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4);
                break;
            case NowEmPage.Em5xx:
                m_EmInfo.LvTxt.text = (int)EquipmentForm.instance.m_EMPoints[ind + 50] > 0 ? "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4) + "(+" + EquipmentForm.instance.m_EMPoints[ind + 50] + ")" : "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4);
                break;
            case NowEmPage.Em6xx:
                m_EmInfo.LvTxt.text = (int)EquipmentForm.instance.m_EMPoints[ind + 54] > 0 ? "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4) + "(+" + EquipmentForm.instance.m_EMPoints[ind + 54] + ")" : "Lv." + EquipmentForm.GetEMHave((int)m_nowPage, ind, 4);
                break;
        }
        // Refreshes the list so the selection and placed marks match the current state.
        SetEMItem();
    }
    /// <summary>
    /// Element button click here
    /// </summary>
    void OnEqClick(GameObject i_go) {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        Loading.WaitShow();
        // Toggles the list, which closes it after a page is picked from the open list.
        StartCoroutine(ListUIMove());
        // Pages are matched by button name, so each of the six page buttons needs a distinct name.
        if (i_go.name == m_EqBtn[0].Btn.name) {
            if (m_nowPage == NowEmPage.Em1xx) {
                // Picking the current page only hides the wait screen, because no rebuild follows
                // to hide it.
                Loading.Hide();
                return;
            }
            m_nowPage = NowEmPage.Em1xx;
            m_ListTxt.text = TextLocalization.Language.text("EMtxt034");
        }
        else if (i_go.name == m_EqBtn[1].Btn.name) {
            if (m_nowPage == NowEmPage.Em2xx) {
                Loading.Hide();
                return;
            }
            m_nowPage = NowEmPage.Em2xx;
            m_ListTxt.text = TextLocalization.Language.text("EMtxt035");
        }
        else if (i_go.name == m_EqBtn[2].Btn.name) {
            if (m_nowPage == NowEmPage.Em3xx) {
                Loading.Hide();
                return;
            }
            m_nowPage = NowEmPage.Em3xx;
            m_ListTxt.text = TextLocalization.Language.text("EMtxt036");
        }
        else if (i_go.name == m_EqBtn[3].Btn.name) {
            if (m_nowPage == NowEmPage.Em4xx) {
                Loading.Hide();
                return;
            }
            m_nowPage = NowEmPage.Em4xx;
            m_ListTxt.text = TextLocalization.Language.text("EMtxt037");
        }
        else if (i_go.name == m_EqBtn[4].Btn.name) {
            if (m_nowPage == NowEmPage.Em5xx) {
                Loading.Hide();
                return;
            }
            m_nowPage = NowEmPage.Em5xx;
            m_ListTxt.text = TextLocalization.Language.text("EMtxt038");
        }
        else {
            if (m_nowPage == NowEmPage.Em6xx) {
                Loading.Hide();
                return;
            }
            m_nowPage = NowEmPage.Em6xx;
            m_ListTxt.text = TextLocalization.Language.text("EMtxt039");
        }
        // The scroll position is reset before rebuilding, so the new page starts at its top.
        m_ScrollView.ResetPosition();
        ResetEMitems(m_nowPage);
    }
    /// <summary>
    /// Set list item
    /// </summary>
    public void SetEMItem() {
        if (m_EqItems != null) {
            for (int i = 0; i < m_EqItems.Length; i++) {
                // Every pool item is closed first. Only the first GetEMQuantity entries are filled
                // again, so extras left from a larger page stay hidden.
                m_EqItems[i].CloseUI();
            }
        }
        if (m_nowPage == NowEmPage.Em1xx) {
            if (m_EqItems != null) {
                for (int i = 0; i < EquipmentForm.GetEMQuantity((int)m_nowPage); i++) {
                    // On this page, and on Em2xx, Em5xx and Em6xx, an item is marked when its
                    // parsed number is in m_EMAxx.
                    m_EqItems[i].SetEMList((int)m_nowPage, i, HeroForm.m_EMAxx.Contains(int.Parse(EquipmentForm.GetEMHave((int)m_nowPage, i, 0))));
                }
            }
            // Each page shows a summary label with its own localized prefix and EquipmentForm
            // total. Only this page adds a plus sign before the value.
            m_AllAby.text = TextLocalization.Language.text("cohtap032") + "+" + EquipmentForm.GetAllDamage() + "%";
        }
        else if (m_nowPage == NowEmPage.Em2xx) {
            if (m_EqItems != null) {
                for (int i = 0; i < EquipmentForm.GetEMQuantity((int)m_nowPage); i++) {
                    m_EqItems[i].SetEMList((int)m_nowPage, i, HeroForm.m_EMAxx.Contains(int.Parse(EquipmentForm.GetEMHave((int)m_nowPage, i, 0))));
                }
            }
            m_AllAby.text = TextLocalization.Language.text("cohtap127") + EquipmentForm.GetCrityDamage() + "%";
        }
        else if (m_nowPage == NowEmPage.Em3xx) {
            if (m_EqItems != null) {
                for (int i = 0; i < EquipmentForm.GetEMQuantity((int)m_nowPage); i++) {
                    // Em3xx and Em4xx hold a single choice, so the mark is a string match against
                    // the stored HeroForm value.
                    m_EqItems[i].SetEMList((int)m_nowPage, i, EquipmentForm.GetEMHave((int)m_nowPage, i, 0) == HeroForm.m_EM3xx);
                }
            }
            m_AllAby.text = TextLocalization.Language.text("cohtap126") + EquipmentForm.GetAddCoin() + "%";
        }
        else if (m_nowPage == NowEmPage.Em4xx) {
            if (m_EqItems != null) {
                for (int i = 0; i < EquipmentForm.GetEMQuantity((int)m_nowPage); i++) {
                    m_EqItems[i].SetEMList((int)m_nowPage, i, EquipmentForm.GetEMHave((int)m_nowPage, i, 0) == HeroForm.m_EM4xx);
                }
            }
            m_AllAby.text = TextLocalization.Language.text("cohtap118") + EquipmentForm.GetMoneyCoin() + "%";
        }
        else if (m_nowPage == NowEmPage.Em5xx) {
            if (m_EqItems != null) {
                for (int i = 0; i < EquipmentForm.GetEMQuantity((int)m_nowPage); i++) {
                    m_EqItems[i].SetEMList((int)m_nowPage, i, HeroForm.m_EMAxx.Contains(int.Parse(EquipmentForm.GetEMHave((int)m_nowPage, i, 0))));
                }
            }
            m_AllAby.text = TextLocalization.Language.text("cohtap123") + EquipmentForm.GetCrity() + "%";
        }
        else if (m_nowPage == NowEmPage.Em6xx) {
            if (m_EqItems != null) {
                for (int i = 0; i < EquipmentForm.GetEMQuantity((int)m_nowPage); i++) {
                    m_EqItems[i].SetEMList((int)m_nowPage, i, HeroForm.m_EMAxx.Contains(int.Parse(EquipmentForm.GetEMHave((int)m_nowPage, i, 0))));
                }
            }
            m_AllAby.text = TextLocalization.Language.text("cohtap125") + EquipmentForm.GetTouchDamage() + "%";
        }
        // This hides the wait screen shown by OpenUI, OnEqClick or OnDeleteClick.
        Loading.Hide();
    }
    /// <summary>
    /// Share fb
    /// </summary>
    void OnFBShare(GameObject i_go) {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        // Builds the share text as three label:count pairs joined by commas, using three player
        // stat counts.
        StringBuilder msg = new StringBuilder("");
        msg.Append(TextLocalization.Language.text("EMtxt002") + ":" + ZallaDexLogin.GameServer.playerStats["NormalWP"].AsInt);
        msg.Append(",");
        msg.Append(TextLocalization.Language.text("EMtxt003") + ":" + ZallaDexLogin.GameServer.playerStats["RareWP"].AsInt);
        msg.Append(",");
        msg.Append(TextLocalization.Language.text("EMtxt004") + ":" + ZallaDexLogin.GameServer.playerStats["LegendWP"].AsInt);
        ZallaDexLogin.GameServer.shareToFB("http://www.game-studio.example/Qrcode/ShepherdSaga3.php", TextLocalization.Language.text("shareTitle"), TextLocalization.Language.text("shareCaption"), msg.ToString(), "http://www.game-studio.example/ShepherdSaga3/LOLGA5_128x128.png");
    }
    /// <summary>
    /// Equipment quality
    /// </summary>
    public string SetForm(int i_EMlevel) {
        // Maps a level to one of three sprite names. Levels 0 and 1 share one, 2 has its own, and
        // any other value, including negative ones, falls through to the last.
        if (i_EMlevel == 0 || i_EMlevel == 1) {
            return "PICCmn53";
        }
        else if (i_EMlevel == 2) {
            return "PICCmn52";
        }
        return "PICCmn51";
    }

    /// <summary>
    /// Detail panel widgets, filled by OnEmClick and cleared by ResetEMitems.
    /// </summary>
    [System.Serializable]
    public struct EmInfo {
        public UISprite Icon; //equipment icon
        public UILabel NameTxt; //equipment name
        public UILabel LvTxt; //current level equipment
        public UILabel AbyTxt; //equipment points
        public GameObject EditorBtn; //equipment editor mode button
        public GameObject DeleteBtn; //delete equipment button
    }
    /// <summary>
    /// Page button plus its new marker, refreshed by OnListClick.
    /// </summary>
    [System.Serializable]
    public struct EmItemBtn {
        public GameObject Btn; //the element type button
        public UISprite NewMask; //new marks
    }
    /// <summary>
    /// List state
    /// </summary>
    public enum EmListState {
        /// <summary>
        /// Move is set only while ListUIMove runs, and Close and Open mark where the panel rests.
        /// </summary>
        Close, Move, Open
    }
    /// <summary>
    /// Equipment element elements
    /// </summary>
    public enum NowEmPage {
        /// <summary>
        /// The order matters, because the int value of each page is passed to EquipmentForm and
        /// selects the m_EMPoints offset in OnEmClick.
        /// </summary>
        Em1xx, Em2xx, Em3xx, Em4xx, Em5xx,Em6xx
    }
}
