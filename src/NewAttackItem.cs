/*
 * Lets the player pick which of three tiers of either the touch attack or the slide attack is
 * active, storing the pick in HeroForm.instance.m_TouchAttackState or m_SlideAttackState and
 * saving it with PXSave.save. OnEnable reads the unlock flags in PXSave.instance.NewAttack
 * (indices 0–2 for touch, 3–5 for slide). From those flags it sets the lock overlays, the
 * highlighted button and the localized name and description labels. The tier buttons and the list
 * header all start the ListOpenUI coroutine, which expands or collapses the dropdown by animating
 * its vertical scale. m_MoveState ignores clicks while that animation runs.
 */
using UnityEngine;
using System.Collections;
using TextLocalization;

public class NewAttackItem : MonoBehaviour {

    /// <summary>
    /// Set per instance; it selects which attack family is edited, which save flags are read and
    /// whether "Touch…" or "Slide…" localization keys are used.
    /// </summary>
    public enum ItemType
    {
        Slide,
        Touch,
    }

    public ItemType      m_ItemType;
    public UILabel    m_ItemName;
    public UILabel    m_ItemMsg;
    public GameObject m_ItemListBtn;
    public GameObject m_ItemListBtnNot;
    public GameObject m_ItemList;
    /// <summary>
    /// m_ItemBtns and m_ItemBtnLock are parallel and indexed by tier minus one; the handlers index
    /// 0 to 2 directly, and OnEnable indexes m_ItemBtnLock with m_ItemBtns.Length, so the lock
    /// array must be at least as long as the button array.
    /// </summary>
    public GameObject[] m_ItemBtns;
    public GameObject[] m_ItemBtnLock;

    /// <summary>
    /// Off is a plain white tint for unselected buttons; On is a pale yellow tint marking the
    /// selected tier.
    /// </summary>
    private Color Off = new Color(1f, 1f, 1f, 1f);
    private Color On = new Color(1f, 1f, 0.67f, 1f);

    /// <summary>
    /// Close means collapsed to zero height, Open means full height, Move means an animation is in
    /// progress; only ListOpenUI changes this state after OnEnable.
    /// </summary>
    private enum UIMove
    {
        Open,
        Move,
        Close,
    };

    private UIMove m_MoveState = UIMove.Close;

    /// <summary>
    /// Wires each tier button to its handler and the header button to OpenList.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_ItemBtns[0]).onClick = this.Btn1;
        UIEventListener.Get(m_ItemBtns[1]).onClick = this.Btn2;
        UIEventListener.Get(m_ItemBtns[2]).onClick = this.Btn3;
        UIEventListener.Get(m_ItemListBtn).onClick = this.OpenList;
    }

    /// <summary>
    /// Runs on every enable, so it first resets every button to Off and collapses the list.
    /// Deactivating the object stops coroutines, and without this reset m_MoveState could stay at
    /// Move and block every button.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < m_ItemBtns.Length; i++)
        {
            m_ItemBtns[i].GetComponent<UISprite>().color = Off;
        }
        m_MoveState = UIMove.Close;
        // Zero vertical scale matches the starting point of the opening animation.
        m_ItemList.transform.localScale = new Vector3(1f, 0f, 1f);
        m_ItemList.SetActive(false);
        // Flags are checked in order, and the first false flag decides how many tiers are usable,
        // e.g. NewAttack[0] true and [1] false gives tier 1 only.
        if (m_ItemType == ItemType.Touch)
        {
            if (!PXSave.instance.NewAttack[0]) // 一段目未解锁
            {
                m_ItemMsg.text = Language.text("TouchNot1Txt");
                m_ItemName.text = Language.text("TouchNot");
                // With nothing unlocked the state is forced to 0, which the effect classes' Damage
                // methods turn into a multiplier of 1.
                HeroForm.instance.m_TouchAttackState = 0;
                for (int i = 0; i < m_ItemBtns.Length; i++)
                {
                    m_ItemBtnLock[i].SetActive(true);
                }
            }
            else if (!PXSave.instance.NewAttack[1])         // 一段目解锁，二段目未解锁
            {
                // Only tier 1 is usable, so any saved choice is overwritten with 1.
                HeroForm.instance.m_TouchAttackState = 1;
                m_ItemBtns[0].GetComponent<UISprite>().color = On;
                m_ItemMsg.text = Language.text("TouchTxt1");
                m_ItemName.text = Language.text("Touch1");
                m_ItemBtnLock[0].SetActive(false);
                for (int i = 1; i < m_ItemBtns.Length; i++)
                {
                    m_ItemBtnLock[i].SetActive(true);
                }
            }
            else if (!PXSave.instance.NewAttack[2])         // 一段目解锁，二段目解锁，三段目未解锁
            {
                // With two tiers usable a saved choice above 0 is kept; e.g. state 2 highlights
                // m_ItemBtns[1] and loads "TouchTxt2" and "Touch2".
                if (HeroForm.instance.m_TouchAttackState > 0)
                {
                    m_ItemBtns[HeroForm.instance.m_TouchAttackState - 1].GetComponent<UISprite>().color = On;
                    m_ItemMsg.text = Language.text("TouchTxt" + HeroForm.instance.m_TouchAttackState);
                    m_ItemName.text = Language.text("Touch" + HeroForm.instance.m_TouchAttackState);
                }
                else
                {
                    // A stored 0 falls back to tier 1.
                    HeroForm.instance.m_TouchAttackState = 1;
                    m_ItemBtns[0].GetComponent<UISprite>().color = On;
                    m_ItemMsg.text = Language.text("TouchTxt1");
                    m_ItemName.text = Language.text("Touch1");
                }
                m_ItemBtnLock[0].SetActive(false);
                m_ItemBtnLock[1].SetActive(false);
                m_ItemBtnLock[2].SetActive(true);
            }
            else                                            // 一段目解锁，二段目解锁，三段目解锁
            {
                // Same restore-or-default logic as the two-tier case, with all three locks hidden.
                if (HeroForm.instance.m_TouchAttackState > 0)
                {
                    m_ItemBtns[HeroForm.instance.m_TouchAttackState - 1].GetComponent<UISprite>().color = On;
                    m_ItemMsg.text = Language.text("TouchTxt" + HeroForm.instance.m_TouchAttackState);
                    m_ItemName.text = Language.text("Touch" + HeroForm.instance.m_TouchAttackState);
                }
                else
                {
                    HeroForm.instance.m_TouchAttackState = 1;
                    m_ItemBtns[0].GetComponent<UISprite>().color = On;
                    m_ItemMsg.text = Language.text("TouchTxt1");
                    m_ItemName.text = Language.text("Touch1");
                }
                m_ItemBtnLock[0].SetActive(false);
                m_ItemBtnLock[1].SetActive(false);
                m_ItemBtnLock[2].SetActive(false);
            }
        }
        else
        {
            // Mirrors the touch branch using flags 3–5 and the "Slide…" keys.
            if (!PXSave.instance.NewAttack[3]) // 一段目未解锁
            {
                m_ItemMsg.text = Language.text("SlideNot1Txt");
                m_ItemName.text = Language.text("SlideNot");
                HeroForm.instance.m_SlideAttackState = 0;
                for (int i = 0; i < m_ItemBtns.Length; i++)
                {
                    m_ItemBtnLock[i].SetActive(true);
                }
            }
            else if (!PXSave.instance.NewAttack[4]) //一段目解锁，二段目未解锁
            {
                HeroForm.instance.m_SlideAttackState = 1;
                m_ItemBtns[0].GetComponent<UISprite>().color = On;
                m_ItemMsg.text = Language.text("SlideTxt1");
                m_ItemName.text = Language.text("Slide1");
                m_ItemBtnLock[0].SetActive(false);
                for (int i = 1; i < m_ItemBtns.Length; i++)
                {
                    m_ItemBtnLock[i].SetActive(true);
                }
            }
            else if (!PXSave.instance.NewAttack[5]) // 一段目解锁，二段目解锁，三段目未解锁
            {
                if (HeroForm.instance.m_SlideAttackState > 0)
                {
                    m_ItemBtns[HeroForm.instance.m_SlideAttackState - 1].GetComponent<UISprite>().color = On;
                    m_ItemMsg.text = Language.text("SlideTxt" + HeroForm.instance.m_SlideAttackState);
                    m_ItemName.text = Language.text("Slide" + HeroForm.instance.m_SlideAttackState);
                }
                else
                {
                    HeroForm.instance.m_SlideAttackState = 1;
                    m_ItemBtns[0].GetComponent<UISprite>().color = On;
                    m_ItemMsg.text = Language.text("SlideTxt1");
                    m_ItemName.text = Language.text("Slide1");
                }
                m_ItemBtnLock[0].SetActive(false);
                m_ItemBtnLock[1].SetActive(false);
                m_ItemBtnLock[2].SetActive(true);
            }
            else
            {
                if (HeroForm.instance.m_SlideAttackState > 0)
                {
                    m_ItemBtns[HeroForm.instance.m_SlideAttackState - 1].GetComponent<UISprite>().color = On;
                    m_ItemMsg.text = Language.text("SlideTxt" + HeroForm.instance.m_SlideAttackState);
                    m_ItemName.text = Language.text("Slide" + HeroForm.instance.m_SlideAttackState);
                }
                else
                {
                    HeroForm.instance.m_SlideAttackState = 1;
                    m_ItemBtns[0].GetComponent<UISprite>().color = On;
                    m_ItemMsg.text = Language.text("SlideTxt1");
                    m_ItemName.text = Language.text("Slide1");
                }
                m_ItemBtnLock[0].SetActive(false);
                m_ItemBtnLock[1].SetActive(false);
                m_ItemBtnLock[2].SetActive(false);
            }
        }
    }

    /// <summary>
    /// ListOpenUI chooses its direction from m_MoveState, so this toggles the list rather than only
    /// opening it.
    /// </summary>
    private void OpenList(GameObject go)
    {
        StartCoroutine(ListOpenUI());
    }

    private void CloseList(GameObject go)
    {
        StartCoroutine(ListOpenUI());
    }

    /// <summary>
    /// Ignored while the list is animating. A locked tier shows a notice and leaves the state
    /// alone; otherwise it selects tier 1 and updates the labels and highlights. Either way the
    /// list is toggled, which closes it when it was open.
    /// </summary>
    private void Btn1(GameObject go)
    {
        if (m_MoveState == UIMove.Move) return;
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        // The overlay's visibility, set in OnEnable, serves as the lock test, so it reflects the
        // unlock flags as of the last enable.
        if (m_ItemBtnLock[0].activeInHierarchy)
        {
            if(m_ItemType == ItemType.Touch)
                TextEffect.Notice(Language.text("TouchNot1Txt"));
            else
                TextEffect.Notice(Language.text("SlideNot1Txt"));
            StartCoroutine(ListOpenUI());
        }else{
            if(m_ItemType == ItemType.Touch)
            {
                HeroForm.instance.m_TouchAttackState = 1;
                m_ItemMsg.text = Language.text("TouchTxt1");
                m_ItemName.text = Language.text("Touch1");
            }else
            {
                HeroForm.instance.m_SlideAttackState = 1;
                m_ItemMsg.text = Language.text("SlideTxt1");
                m_ItemName.text = Language.text("Slide1");
            }
            m_ItemBtns[0].GetComponent<UISprite>().color = On;
            m_ItemBtns[1].GetComponent<UISprite>().color = Off;
            m_ItemBtns[2].GetComponent<UISprite>().color = Off;
            StartCoroutine(ListOpenUI());
            // Saves right after the selection changes; the locked path above does not save.
            PXSave.save(false);
        }
    }
    /// <summary>
    /// Same flow as Btn1 for tier 2: button index 1, the "…Not2Txt" notice and the "…2" keys.
    /// </summary>
    private void Btn2(GameObject go)
    {
        if (m_MoveState == UIMove.Move) return;
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        if (m_ItemBtnLock[1].activeInHierarchy)
        {
            if (m_ItemType == ItemType.Touch)
                TextEffect.Notice(Language.text("TouchNot2Txt"));
            else
                TextEffect.Notice(Language.text("SlideNot2Txt"));
            StartCoroutine(ListOpenUI());
        }
        else
        {
            if (m_ItemType == ItemType.Touch)
            {
                HeroForm.instance.m_TouchAttackState = 2;
                m_ItemMsg.text = Language.text("TouchTxt2");
                m_ItemName.text = Language.text("Touch2");
            }
            else
            {
                HeroForm.instance.m_SlideAttackState = 2;
                m_ItemMsg.text = Language.text("SlideTxt2");
                m_ItemName.text = Language.text("Slide2");
            }
            m_ItemBtns[0].GetComponent<UISprite>().color = Off;
            m_ItemBtns[1].GetComponent<UISprite>().color = On;
            m_ItemBtns[2].GetComponent<UISprite>().color = Off;
            StartCoroutine(ListOpenUI());
            PXSave.save(false);
        }
    }
    /// <summary>
    /// Same flow as Btn1 for tier 3: button index 2, the "…Not3Txt" notice and the "…3" keys.
    /// </summary>
    private void Btn3(GameObject go)
    {
        if (m_MoveState == UIMove.Move) return;
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        if (m_ItemBtnLock[2].activeInHierarchy)
        {
            if (m_ItemType == ItemType.Touch)
                TextEffect.Notice(Language.text("TouchNot3Txt"));
            else
                TextEffect.Notice(Language.text("SlideNot3Txt"));
            StartCoroutine(ListOpenUI());
        }
        else
        {
            if (m_ItemType == ItemType.Touch)
            {
                HeroForm.instance.m_TouchAttackState = 3;
                m_ItemMsg.text = Language.text("TouchTxt3");
                m_ItemName.text = Language.text("Touch3");
            }
            else
            {
                HeroForm.instance.m_SlideAttackState = 3;
                m_ItemMsg.text = Language.text("SlideTxt3");
                m_ItemName.text = Language.text("Slide3");
            }
            m_ItemBtns[0].GetComponent<UISprite>().color = Off;
            m_ItemBtns[1].GetComponent<UISprite>().color = Off;
            m_ItemBtns[2].GetComponent<UISprite>().color = On;
            StartCoroutine(ListOpenUI());
            PXSave.save(false);
        }
    }

    /// <summary>
    /// Toggles the list. time moves by Time.deltaTime * 9 per fixed-update step, so each direction
    /// spans about 1/9 s of accumulated time. For example, steps of 0.02 give scales 0, 0.18, 0.36,
    /// 0.54, 0.72 and 0.9, then time reaches 1.08 and the loop ends.
    /// </summary>
    IEnumerator ListOpenUI()
    {
        // During Move neither branch matches, so calls made mid-animation do nothing.
        if (m_MoveState == UIMove.Close)
        {
            m_MoveState = UIMove.Move;
            m_ItemList.SetActive(true);
            float time = 0;
            while (time <= 1)
            {
                m_ItemList.transform.localScale = new Vector3(1f, Mathf.Min(1f, time), 1f);
                yield return new WaitForFixedUpdate();
                time += Time.deltaTime * 9f;
            }
            // The last step overshoots 1, so the scale is snapped to exactly full height.
            m_ItemList.transform.localScale = new Vector3(1f, 1f, 1f);
            m_MoveState = UIMove.Open;
        }
        else if (m_MoveState == UIMove.Open)
        {
            m_MoveState = UIMove.Move;
            float time = 1;
            while (time >= 0)
            {
                m_ItemList.transform.localScale = new Vector3(1f, Mathf.Max(0f, time), 1f);
                yield return new WaitForFixedUpdate();
                time -= Time.deltaTime * 9f;
            }
            m_ItemList.transform.localScale = new Vector3(1f, 0f, 1f);
            // The list is deactivated only after it has fully collapsed.
            m_ItemList.SetActive(false);
            m_MoveState = UIMove.Close;
        }
    }
}
