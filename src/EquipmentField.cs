/*
 * Runs the equipment hub. Buttons open the shop, state, stock and soul stock views, a drop-down
 * list slides open and shut, and labels show level and point totals from EquipmentForm. ListOpenUI
 * is a toggle driven by m_MoveState: from Close it expands the list, from Open it collapses it,
 * and during Move it does nothing. The section buttons return early during Move, so no view can
 * open mid-animation. OnEnable resets the list to closed each time the panel is shown.
 */
using System.Collections;
using TextLocalization;
using UnityEngine;

public class EquipmentField : MonoBehaviour {

    public GameObject m_EmListBtn;
    public GameObject m_EmShopBtn;
    public GameObject m_EmStateBtn;
    public GameObject m_EmStockBtn;
    public GameObject m_EmSoulBtn;


    public GameObject m_EmListUI;
    public GameObject m_EmShopUI;
    public HeroEquipmentStock m_EmStockUI;
    public HeroEquipmentState m_EmStateUI;
    public HeroSoulEquipmentStock m_SolEmStockUI;

    public UILabel m_GemValue;
    public UILabel m_AllEMLevel;
    public UILabel m_nextLevel;
    public UILabel m_nextAby;
    public UILabel m_AFFreeUpValue;
    public UILabel m_AllAFFreeUpValue;
    public UILabel m_SkillFreeUpValue;
    public UILabel m_AllSkillFreeUpValue;
    public UILabel m_EMFreeUpValue;

    public GameObject m_SetAFPointsBtn;
    public GameObject m_SetSkillPointsBtn;
    public GameObject m_SetEMPointsBtn;

    public UISprite m_Array;
    public UISprite m_ShopMask;
    public UISprite m_EmkuMask;
    public UISprite m_SolEmKuMask;
    public EquipmentLevelUP m_EMlevelUpUI;

    /// <summary>
    /// Close, Move and Open track the list animation, and Move blocks re-entry.
    /// </summary>
    UIMove m_MoveState = UIMove.Close;

    enum UIMove
    {
        Open,
        Move,
        Close,
    }

    void Start()
    {
        // The shop is initialised before any button can trigger ListOpenUI, which asks the shop
        // for its mask state.
        m_EmShopUI.GetComponent<EquipmentShop>().Init();

        UIEventListener.Get(m_EmListBtn).onClick = OnListOpen;
        UIEventListener.Get(m_EmShopBtn).onClick = OnOpenShop;
        UIEventListener.Get(m_EmStateBtn).onClick = OnOpenState;
        UIEventListener.Get(m_EmStockBtn).onClick = OnOpenStock;
        UIEventListener.Get(m_EmSoulBtn).onClick = OnOpenSoul;

        UIEventListener.Get(m_SetAFPointsBtn).onClick = OnSetAFClick;
        UIEventListener.Get(m_SetEMPointsBtn).onClick = OnSetEMClick;
        UIEventListener.Get(m_SetSkillPointsBtn).onClick = OnSetSkillClick;
    }

    void OnEnable()
    {
        m_EmListUI.SetActive(false);

        m_Array.flip = UIBasicSprite.Flip.Vertically;

        m_MoveState = UIMove.Close;

        SetValue();
    }


    public void SetValue()
    {


        m_AllEMLevel.text = TextLocalization.Language.text("EMtxt018") + " : " + EquipmentForm.GetAllLv();
        // At m_Ptv of 80 or more, both lines show the cap text. Below that, the next level costs
        // m_Ptv * 50 + 50, so a value of 10 gives 550.
        m_nextLevel.text = (EquipmentForm.instance.m_Ptv >= 80f) ? TextLocalization.Language.text("EMtxt029") : TextLocalization.Language.text("EMtxt025") + " : " + (EquipmentForm.instance.m_Ptv * 50f + 50f);
        m_nextAby.text = (EquipmentForm.instance.m_Ptv >= 80f) ? TextLocalization.Language.text("EMtxt029") : TextLocalization.Language.text("EMtxt026") + ":" + EquipmentForm.SetEMLevelAby(EquipmentForm.instance.m_Ptv);
        m_AFFreeUpValue.text = TextLocalization.Language.text("EMtxt027") + ":" + EquipmentForm.GetRemainAFPoints();
        m_AllAFFreeUpValue.text = TextLocalization.Language.text("EMtxt028") + ":" + EquipmentForm.instance.m_AllAFPoints;
        m_SkillFreeUpValue.text = TextLocalization.Language.text("EMtxt027") + ":" + EquipmentForm.GetRemainSkillPoints();
        m_AllSkillFreeUpValue.text = TextLocalization.Language.text("EMtxt028") + ":" + EquipmentForm.instance.m_AllSkillPoints;
        m_EMFreeUpValue.text = TextLocalization.Language.text("EMtxt027") + ":" + EquipmentForm.GetRemainEMPoints();
    }


    void OnListOpen(GameObject i_go)
    {
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");

        // This button has no Move guard, but ListOpenUI itself ignores calls while the list is
        // moving.
        StartCoroutine(ListOpenUI());
    }

    void OnOpenShop(GameObject i_go)
    {
        if (m_MoveState == UIMove.Move)
            return;

        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");

        m_EmShopUI.SetActive(true);

        StartCoroutine(ListOpenUI());
    }

    void OnOpenState(GameObject i_go)
    {
        if (m_MoveState == UIMove.Move)
            return;

		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");

        m_EmStateUI.OpenUI();

        StartCoroutine(ListOpenUI());
    }

    void OnOpenStock(GameObject i_go)
    {
        if (m_MoveState == UIMove.Move)
            return;

		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");

        m_EmStockUI.OpenUI();
        StartCoroutine(ListOpenUI());
    }

    void OnOpenSoul(GameObject go)
    {
        if (m_MoveState == UIMove.Move)
            return;


		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");

        m_SolEmStockUI.OpenUI();
        StartCoroutine(ListOpenUI());
    }

    void OnSetSkillClick(GameObject go)
    {
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        // The level-up view takes a mode: the AF button passes 0, the skill button 1 and the EM
        // button 2.
        m_EMlevelUpUI.OpenUI(1);

        // The list collapses only when it is fully open; a closed list stays closed instead of
        // toggling open.
        if (m_MoveState == UIMove.Open)
            StartCoroutine(ListOpenUI());

    }

    void OnSetEMClick(GameObject go)
    {
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        m_EMlevelUpUI.OpenUI(2);

        if (m_MoveState == UIMove.Open)
            StartCoroutine(ListOpenUI());
    }

    void OnSetAFClick(GameObject go)
    {
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        m_EMlevelUpUI.OpenUI(0);

        if (m_MoveState == UIMove.Open)
            StartCoroutine(ListOpenUI());
    }


    public void OpenUI()
    {
        // The gem count is read once per open and formatted with group separators.
        m_GemValue.text = PXSave.instance.gem.ToString("N0");

        gameObject.SetActive(true);
    }

    public void CloseUI()
    {
        gameObject.SetActive(false);

    }

    IEnumerator ListOpenUI()
    {
        if (m_MoveState == UIMove.Close)
        {
            m_MoveState = UIMove.Move;

            // The masks mark the shop when CheckisBuy is true, and mark each stock list when it
            // holds new items.
            m_ShopMask.SetActive(m_EmShopUI.GetComponent<EquipmentShop>().CheckisBuy());
            m_EmkuMask.SetActive(EquipmentForm.instance.m_NewEMItem.Count > 0);
            m_SolEmKuMask.SetActive(SoulEquipmentForm.instance.m_NewSolEmItem.Count > 0);

            m_EmListUI.SetActive(true);

            float _time = 0f;

            // Time advances by nine times the frame delta, so the slide takes about a ninth of a
            // second.
            while (_time <= 1f)
            {
                float _timeLimit = Mathf.Min(1f, _time);

                m_EmListUI.transform.localScale = new Vector3(1f, _timeLimit, 1f);
                // The arrow's y scale follows 1 - 2t, running from 1 when closed through 0 halfway
                // to -1 when open, which flips it.
                m_Array.transform.localScale = new Vector3(1f, 1f - (_timeLimit * 2), 1f);

                yield return new WaitForFixedUpdate();

                _time += Time.deltaTime * 9;
            }

            // The final values are set after the loop because the last drawn step can stop short
            // of 1, for example at 0.95.
            m_EmListUI.transform.localScale = new Vector3(1f, 1f, 1f);
            m_Array.transform.localScale = new Vector3(1f, -1f, 1f);
            m_MoveState = UIMove.Open;
        }
        else if (m_MoveState == UIMove.Open)
        {
            m_MoveState = UIMove.Move;

            float _time = 1f;

            while (_time >= 0f)
            {
                float _timeLimit = Mathf.Max(0f, _time);

                m_EmListUI.transform.localScale = new Vector3(1f, _timeLimit, 1f);
                m_Array.transform.localScale = new Vector3(1f, 1f - (_timeLimit * 2), 1f);

                yield return new WaitForFixedUpdate();

                _time -= Time.deltaTime * 9;
            }

            // The collapse ends with the arrow back at scale 1 and the list hidden, ready for the
            // next open.
            m_Array.transform.localScale = new Vector3(1f, 1f, 1f);

            m_EmListUI.SetActive(false);

            m_MoveState = UIMove.Close;
        }
    }

   

}
