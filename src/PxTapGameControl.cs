/*
 * A Unity scene controller, held in a static singleton, for a tap game: on wake it wires the menu
 * and boss buttons, builds the scene background, the character and 33 pets, and registers pooled
 * effects. Each frame, Update reads input and runs a delayed save. It also refreshes the DPS label
 * and eases the camera zoom while scaling the HP bar to match. It runs the touch and slide attack
 * timers too. The five menu handlers share m_NowMenu and the features panel, so one menu field is
 * open at a time, and clicking the same menu again toggles the panel.
 */
using System.Collections;
using System;
using UnityEngine;
using GameSecurity;
using SimpleJSON;

public partial class PxTapGameControl : MonoBehaviour
{
    public static PxTapGameControl instance;
    public LevelBakemono m_LevelBakemono;
    public FlyReward[] m_FlyReward;
    public Bakemono m_NowBakemono;
    public Bakemono m_NotKillBoss;
    public double m_BossMoney;
    public double m_BossHP;
    public float m_BossTim = 30f;
    public float m_MoneyBossShow = 2;
    public int m_Character = -1;
    public float m_Crit = 0.02f;
    public float m_CritDamage = 10;
    public double m_BakemonoHpX = 1;
    public double m_BakemonoHpY = 1;
    public double m_BakemonoHpZ = 1;
    public double m_BakemonoMyX = 1;
    public double m_BakemonoMyY = 1;
    public double m_BakemonoMyZ = 1;
    public Character m_NowCharacter;
    public float m_TouchCoin;
    public bool m_DoubleRewards;
    public DateTime m_DoubleRewardsOverTime;
    public DateTime m_CashSkillTouchOverTime;
    public DateTime m_CashSkillPetNotDeathOverTime;
    public DateTime m_CashSkillBakemonoTonTonOverTime;
    public DateTime m_CashSkillAutoClearanceTime;
    public bool m_isCashSkill1 = false;
    public bool m_isCashSkill2 = false;
    public GameSecurity.safeInt m_ItemPetUPWeapon;
    public GameSecurity.safeInt m_ItemCashItem01;
    public GameSecurity.safeInt m_ItemCashItem02;
    public GameSecurity.safeInt m_ItemCashItem03;
    public GameSecurity.safeInt m_ItemCashItem04;
    public GameSecurity.safeInt m_ItemCashItem05;
    public GameSecurity.safeInt m_ItemCashItem06;
    public GameSecurity.safeInt m_ItemCashItem07;
    public Transform m_PetList;
    /// <summary>
    /// Replaced in CharacterAndPetInit by a new 33-slot array, so anything assigned in the
    /// inspector is dropped at wake.
    /// </summary>
    public PetAbility[] m_Pet;
    public int m_PetCount;
    public GameObject m_TouchPanel;
    public LevelSceneBG m_LevelSceneBG;
    public UI_Control m_Clontrol;
    private int m_petnumber = 0;
    public GameObject[] m_BossBirthPos;
    public GameObject m_BossExitPos;
    public GameObject m_LoginPanel;
    // UI
    public DailyBossTask m_DailyBossUI = null;
    public WeekBossPanel m_WeekBossUI = null;
    public ActivityBossPanel m_ActivityBossUI = null;
    public WeekBossChallengeResults m_WeekBossResultsUI = null;
    public RewardPanel m_RewardPanelUI = null;
    public UISprite[] m_VipIcon;
    public UILabel m_DPSTxt;
    public ScreenRatio m_Screen;
    private bool m_isKillPet = false;
    private bool m_isDeathPet = false;
    private System.Collections.ArrayList m_PetDeathList;
    private bool m_isBossAttack = false;
    private double m_AllBossHP = 0;
    private float m_BossTimeCount;
    private bool m_isPlayBoss = false;
    public int m_LevelPoint;
    public int m_LevelPointMax = 10;
    public int m_isType;
    private bool m_DailyBossScene = false;
    public bool m_WeekOrActivityBossScene = false;
    private bool m_FastLevel = false;
    private float m_WaitTime = 0.2f;
    private float[] m_BossDelay;
    private int m_BossAttackCount;
    /// <summary>
    /// Which menu field the features panel shows: 0 character skills, 1 summon pets, 2 artifacts, 3
    /// other items, 4 equipment, matching the five click handlers.
    /// </summary>
    public int m_NowMenu = 0;
    private float m_TouchTime = 0;
    public bool m_isReward = true;
    private bool BakemonoisDeathRepeat = false;
    private bool m_isReturnBoss = false;
    private bool m_isEranBossSOL = false;
    private bool m_isReturn = false;
    private int m_DailyBossUpdate = 0;
    public int m_isRank = 0;
    private bool m_saveReturn = false;
    private float m_saveWaitTime = 30f;
    private int m_BakemonoType = 0;
    public bool m_VIPvodeo = false;
    private double m_Dps = 0;
    private int m_DSTime;
    public bool m_isEditEM = false;
    public int m_RankisStart = 0;
    private bool m_ReturnRank;
    private bool m_PetGet;
    private int m_NotAdLevel = 10;
    /// <summary>
    /// Percent chance, compared with a roll of 0 to 99, that a menu switch shows an ad. With -1 no
    /// roll is lower, so the ad path stays off until this is set to 0 or more.
    /// </summary>
    private int m_NotAdProbability = -1;
    // Time Check 220530
    private double m_TotalDMG;
    private bool m_WBKill = false;
    private int m_WeekOrActivity;
    private JSONClass m_WBKillinfoJSON;
    // The item use sent after a boss fight, kept to be sent again when its answer is lost.
    private ZallaDexLogin.ItemQuery m_LeftHPQuery;
    private DateTime m_LoadServerTime;
    // Camera
    private float m_CamZoomTarget = CamZoom.Normal;
    private float m_HpbarZoomTarget = HpBarZoom.Normal;
    private float m_CamZoomSpeed = 50f;
    public Camera m_SheepCamera;
    public AnimationCurve m_HpbarAlphaCurve;
    /// <summary>
    /// Counts down in Update only while no slide effect is up, cash skill 2 is off and hero skill 0
    /// is not in state 2. Reaching zero sends both zoom targets back to Normal.
    /// </summary>
    private float m_ZoomOutTimer = 0;
    private JSONClass result;
    /// <summary>
    /// When set, Update counts saveTimer down and saves once at zero, then clears the flag so one
    /// request gives one save.
    /// </summary>
    private bool toSave;
    private float saveTimer;
    // 220524 New Attack
    public GameSecurity.safeInt m_NewAttackTouchCount = 0;
    public GameSecurity.safeFloat m_NewAttackTouchResetTime = 0;
    //표시된 판너의 갯수
    public GameSecurity.safeInt m_NewAttackTouchEffectMax = 0;
    //이펙트가 나온 시간을 체크
    public GameSecurity.safeFloat m_NewAttackSlideResetTime = 0;
    //최대 표시되는판너의 수
    public GameSecurity.safeInt m_NewAttackSlideEffectMax = 0;
    //획득한 에너지 탭을 체크
    public GameSecurity.safeInt m_NewAttackSlideEnergy = 0;
    /// <summary>
    /// Seconds of boss play since the last slide effect spawned; it only grows while m_isPlayBoss
    /// is true.
    /// </summary>
    public GameSecurity.safeFloat m_NewAttackSlideShowTime = 0;
    // 220530 Time Check
    private float m_GameDuration = 0;
    private bool m_isRunTime;
    /// Function 

    private void Awake()
    {
        // The singleton is set before the init calls, so anything they reach through
        // PxTapGameControl.instance already sees this object.
        instance = this;
        UIInit();
        // Runs after UIInit has put the panels into their starting state.
        GameSettingInit();
        CharacterAndPetInit();
        EffectSetting();
    }

    /// <summary>
    /// Each menu handler has three cases: switch to its field, hide the panel when its field is
    /// already showing, or show it again. m_info sits at -5000 while the panel is visible and at
    /// -100 while it is hidden.
    /// </summary>
    private void OnChMenuButClick(GameObject i_go)
    {
        if (m_NowMenu != 0)
        {
            m_NowMenu = 0;
            // Opening this field and closing the other four keeps a single field visible whatever
            // was shown before.
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_CharacterSkillField.OpenUI();
            m_Clontrol.m_SummonPetField.CloseUI();
            m_Clontrol.m_ArtifactField.CloseUI();
            m_Clontrol.m_OtherItemField.CloseUI();
            m_Clontrol.m_EquipmentField.CloseUI();
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -5000, 0);

            // Random.Range with int bounds excludes the upper one, so the roll is 0 to 99. With
            // m_NotAdProbability at 30, rolls 0 to 29 pass, about a 30 percent chance.
            int BilOsanaShowCount = UnityEngine.Random.Range(0, 100);

            // Needs both a level above m_NotAdLevel (10 by default, so level 11 or higher) and a
            // passing roll, and the next line skips non-zero VIP states.
            if ((PXSave.instance.NowLevel > m_NotAdLevel) && (BilOsanaShowCount < m_NotAdProbability))
            {
                if((int)PXSave.instance.isVIP == 0) ZallaDexAds.AdsController.BilOsanaShowADS(false, false, false);
            }
        }
        else if (m_NowMenu == 0 && m_Clontrol.m_FeaturesPanelUI.activeSelf)
        {
            // Same menu clicked while the panel is open: the panel closes, but m_NowMenu is kept
            // so the next click of this button reopens the same field.
            m_Clontrol.m_FeaturesPanelUI.SetActive(false);
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -100, 0);
        }
        else if (m_NowMenu == 0 && !m_Clontrol.m_FeaturesPanelUI.activeSelf)
        {
            // Panel was closed by this button or by OffUI: it is reshown with the field last
            // opened, which stayed open in its own state.
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -5000, 0);
        }
    }

    /// <summary>
    /// Same pattern as the character menu handler, for menu index 1 and the summon pet field.
    /// </summary>
    private void OnPetMenuButClick(GameObject i_go)
    {
        if (m_NowMenu != 1)
        {
            m_NowMenu = 1;
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_CharacterSkillField.CloseUI();
            m_Clontrol.m_SummonPetField.OpenUI();
            m_Clontrol.m_ArtifactField.CloseUI();
            m_Clontrol.m_OtherItemField.CloseUI();
            m_Clontrol.m_EquipmentField.CloseUI();
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -5000, 0);

            int BilOsanaShowCount = UnityEngine.Random.Range(0, 100);

            if ((PXSave.instance.NowLevel > m_NotAdLevel) && (BilOsanaShowCount < m_NotAdProbability))
            {
                if ((int)PXSave.instance.isVIP == 0) ZallaDexAds.AdsController.BilOsanaShowADS(false, false, false);
            }
        }
        else if (m_NowMenu == 1 && m_Clontrol.m_FeaturesPanelUI.activeSelf)
        {
            m_Clontrol.m_FeaturesPanelUI.SetActive(false);
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -100, 0);
        }
        else if (m_NowMenu == 1 && !m_Clontrol.m_FeaturesPanelUI.activeSelf)
        {
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -5000, 0);
        }
    }

    /// <summary>
    /// Same pattern for menu index 2 and the artifact field.
    /// </summary>
    private void OnAFMenuButClick(GameObject i_go)
    {
        if (m_NowMenu != 2)
        {
            m_NowMenu = 2;
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_CharacterSkillField.CloseUI();
            m_Clontrol.m_SummonPetField.CloseUI();
            m_Clontrol.m_ArtifactField.OpenUI();
            m_Clontrol.m_OtherItemField.CloseUI();
            m_Clontrol.m_EquipmentField.CloseUI();
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -5000, 0);

            int BilOsanaShowCount = UnityEngine.Random.Range(0, 100);

            if((PXSave.instance.NowLevel > m_NotAdLevel) && (BilOsanaShowCount < m_NotAdProbability))
            {
                if ((int)PXSave.instance.isVIP == 0) ZallaDexAds.AdsController.BilOsanaShowADS(false, false, false);
            }
        }
        else if (m_NowMenu == 2 && m_Clontrol.m_FeaturesPanelUI.activeSelf)
        {
            m_Clontrol.m_FeaturesPanelUI.SetActive(false);
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -100, 0);
        }
        else if (m_NowMenu == 2 && !m_Clontrol.m_FeaturesPanelUI.activeSelf)
        {
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -5000, 0);
        }
    }

    /// <summary>
    /// Same pattern for menu index 3 and the other item field.
    /// </summary>
    private void OnOtMenuButClick(GameObject i_go)
    {
        if (m_NowMenu != 3)
        {
            m_NowMenu = 3;
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_CharacterSkillField.CloseUI();
            m_Clontrol.m_SummonPetField.CloseUI();
            m_Clontrol.m_ArtifactField.CloseUI();
            m_Clontrol.m_OtherItemField.OpenUI();
            m_Clontrol.m_EquipmentField.CloseUI();
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -5000, 0);

            int BilOsanaShowCount = UnityEngine.Random.Range(0, 100);

            if ((PXSave.instance.NowLevel > m_NotAdLevel) && (BilOsanaShowCount < m_NotAdProbability))
            {
                if ((int)PXSave.instance.isVIP == 0) ZallaDexAds.AdsController.BilOsanaShowADS(false, false, false);
            }
        }
        else if (m_NowMenu == 3 && m_Clontrol.m_FeaturesPanelUI.activeSelf)
        {
            m_Clontrol.m_FeaturesPanelUI.SetActive(false);
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -100, 0);
        }
        else if (m_NowMenu == 3 && !m_Clontrol.m_FeaturesPanelUI.activeSelf)
        {
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            // Unlike the first three handlers, this reopen case also calls OpenUI on its field
            // again.
            m_Clontrol.m_OtherItemField.OpenUI();
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -5000, 0);
        }
    }

    /// <summary>
    /// Same pattern for menu index 4 and the equipment field, also calling OpenUI again when
    /// reshowing.
    /// </summary>
    private void OnEmMenuButClick(GameObject i_go)
    {
        if (m_NowMenu != 4)
        {
            m_NowMenu = 4;
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_CharacterSkillField.CloseUI();
            m_Clontrol.m_SummonPetField.CloseUI();
            m_Clontrol.m_ArtifactField.CloseUI();
            m_Clontrol.m_OtherItemField.CloseUI();
            m_Clontrol.m_EquipmentField.OpenUI();
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -5000, 0);

            int BilOsanaShowCount = UnityEngine.Random.Range(0, 100);

            if ((PXSave.instance.NowLevel > m_NotAdLevel) && (BilOsanaShowCount < m_NotAdProbability))
            {
                if ((int)PXSave.instance.isVIP == 0) ZallaDexAds.AdsController.BilOsanaShowADS(false, false, false);
            }
        }
        else if (m_NowMenu == 4 && m_Clontrol.m_FeaturesPanelUI.activeSelf)
        {
            m_Clontrol.m_FeaturesPanelUI.SetActive(false);
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -100, 0);
        }
        else if (m_NowMenu == 4 && !m_Clontrol.m_FeaturesPanelUI.activeSelf)
        {
            m_Clontrol.m_FeaturesPanelUI.SetActive(true);
            m_Clontrol.m_EquipmentField.OpenUI();
            m_Clontrol.m_info.transform.localPosition = new Vector3(0, -5000, 0);
        }
    }

    private void Update()
    {
        // Input is read before any timers run, so attack state changes from this frame are seen by
        // the checks below.
        MobileInput();
        if (toSave)
        {
            saveTimer -= Time.deltaTime;
            if (saveTimer <= 0)
            {
                toSave = false;
                PXSave.save(false);
            }
        }
        // Unity object truthiness: the label only updates while the touch panel reference is set
        // and not destroyed. It shows pet DPS plus m_Dps.
        if (m_TouchPanel)
        {
            m_DPSTxt.text = ACValue.instance.SetString(PetForm.GetAllDPS() + m_Dps);
        }
        if (m_isRunTime)
        {            
            m_GameDuration += Time.deltaTime;                
        }
        if(m_SheepCamera.orthographicSize > m_CamZoomTarget)
        {
            // At 60 frames per second deltaTime is about 0.0167, so at speed 50 the size moves
            // about 0.83 units a frame.
            float targetSize = m_SheepCamera.orthographicSize - (Time.deltaTime * m_CamZoomSpeed);
            // The HP bar scale follows how far the camera has travelled relative to the distance
            // between the target and CamZoom.Normal. It is capped at m_HpbarZoomTarget, so the bar never grows
            // past its target scale.
            float hpBarSize = HpBarZoom.Normal + Mathf.Abs(targetSize - CamZoom.Normal) / Mathf.Abs(m_CamZoomTarget - CamZoom.Normal);
            // Snaps to the target on the last step so the size never passes it, which would flip
            // into the other branch and oscillate.
            if (targetSize <= m_CamZoomTarget)
            {
                m_SheepCamera.orthographicSize = m_CamZoomTarget;
            }
            else
            {
                m_SheepCamera.orthographicSize = targetSize;
            }
            if (hpBarSize >= m_HpbarZoomTarget)
            {
                m_Clontrol.m_BakemonoHPUI.transform.localScale = new Vector3(m_HpbarZoomTarget, m_HpbarZoomTarget, 1);
            }
            else
            {
                m_Clontrol.m_BakemonoHPUI.transform.localScale = new Vector3(hpBarSize, hpBarSize, 1);
            }
        }
        else if (m_SheepCamera.orthographicSize < m_CamZoomTarget)
        {
            // Zoom out runs only when the current size is below the target, mirroring the zoom in
            // branch.
            float targetSize = m_SheepCamera.orthographicSize + (Time.deltaTime * m_CamZoomSpeed);
            // When zooming back out, the scale shrinks by the fraction of the way from CamZoom.Close to the
            // target. It is floored at m_HpbarZoomTarget.
            float hpBarSize = HpBarZoom.Close - (targetSize - CamZoom.Close) / (m_CamZoomTarget - CamZoom.Close);
            // Same clamp as zooming in, so the size lands exactly on the target.
            if (targetSize >= m_CamZoomTarget)
            {
                m_SheepCamera.orthographicSize = m_CamZoomTarget;
            }
            else
            {
                m_SheepCamera.orthographicSize = targetSize;
            }
            if (hpBarSize <= m_HpbarZoomTarget)
            {
                m_Clontrol.m_BakemonoHPUI.transform.localScale = new Vector3(m_HpbarZoomTarget, m_HpbarZoomTarget, 1);
            }
            else
            {
                m_Clontrol.m_BakemonoHPUI.transform.localScale = new Vector3(hpBarSize, hpBarSize, 1);
            }
        }
        // A slide effect on screen, cash skill 2 or hero skill state 2 freezes the countdown
        // rather than resetting it, so the zoom holds until they end.
        if (m_ZoomOutTimer > 0 &&(int)m_NewAttackSlideEffectMax <= 0 && !m_isCashSkill2 && HeroSkillForm.GetSkillState(0) != 2)
        {
            m_ZoomOutTimer -= Time.deltaTime;
            if (m_ZoomOutTimer <= 0)
            {
                m_HpbarZoomTarget = HpBarZoom.Normal;
                m_CamZoomTarget = CamZoom.Normal;
                if (m_NowBakemono != null)
                {
                    // Kanryou is only called on a current monster that reports it is damaged,
                    // after the zoom targets go back to Normal.
                    if (m_NowBakemono.GetSheepIsDamage)
                    {
                        m_NowBakemono.Kanryou();
                    }
                }
            }
        }

        // New Attack 220530
        if ((int)m_NewAttackTouchCount > 0 && HeroForm.instance.m_TouchAttackState == 1 && m_isType < 2)
        {
            // The cast truncates, so 4.99 seconds counts as 4 and the reset happens on the first
            // frame at 5 seconds or more. Count and timer are cleared together.
            if ((int)m_NewAttackTouchResetTime >= 5)
            {
                m_NewAttackTouchResetTime = 0;
                m_NewAttackTouchCount = 0;
            }
            else
            {
                m_NewAttackTouchResetTime = (float)m_NewAttackTouchResetTime + Time.deltaTime;
            }
        }
        // Slide attacks only run for types 2 and up, outside the week or activity boss scene and
        // outside equipment edit mode.
        if (HeroForm.instance.m_SlideAttackState > 0 && m_isType >= 2 && !m_WeekOrActivityBossScene && !m_isEditEM)
        {
            // Once 5 seconds of boss play have passed, a new effect spawns only when none is up.
            // Otherwise the timer stays at or above 5, so the next spawn comes on the first frame
            // the count drops to zero.
            if (m_NewAttackSlideShowTime >= 5)
            {
                //보스시간에 진입했는데 이펙트가 나오지 않은 상태라면
                if ((int)m_NewAttackSlideEffectMax <= 0)
                {
                    // The int form of Random.Range excludes Length, so the index is always within
                    // the widget array.
                    int BakemonoNewAttack_Num = UnityEngine.Random.Range(0, m_Clontrol.m_BakemonoNewAttackUI.Length);
                    Vector3 baxosPos = m_Clontrol.m_BakemonoNewAttackUI[BakemonoNewAttack_Num].transform.position;
                    // Half the widget's size is scaled into a spawn jitter range: a 200-pixel-wide
                    // widget gives 100 × 0.0015625 = 0.15625 either side of its position.
                    float baxosX = (m_Clontrol.m_BakemonoNewAttackUI[BakemonoNewAttack_Num].width / 2) * 0.0015625f;
                    float baxosY = (m_Clontrol.m_BakemonoNewAttackUI[BakemonoNewAttack_Num].height / 2) * 0.0015625f;
                    NewAttackSlideEffect SlideAttack = ObjectPool.instance.GetObj<NewAttackSlideEffect>("SlideAttack1");
                    // The pool lookup is null-checked, so an empty pool skips the effect, but the
                    // zoom and counters below still change.
                    if (SlideAttack != null)
                    {
                        SlideAttack.Setup(new Vector3(baxosPos.x + UnityEngine.Random.Range(-baxosX, baxosX), baxosPos.y + UnityEngine.Random.Range(-baxosY, baxosY)));
                    }
                    SetCameraZoom();
                    m_NewAttackSlideShowTime = 0;
                    // Setting the count to 1 blocks further spawns and also freezes m_ZoomOutTimer
                    // until something sets it back to 0.
                    m_NewAttackSlideEffectMax = 1;
                }
            }
            else
            {
                if (m_isPlayBoss)
                {
                    m_NewAttackSlideShowTime = (float)m_NewAttackSlideShowTime + Time.deltaTime;
                }
            }
           
            if (HeroForm.instance.m_SlideAttackState == 1)
            {
               
                // This check runs before the increment, so clearing happens on the frame after the
                // timer first reaches 20 seconds.
                if ((float)m_NewAttackSlideResetTime >= 20f)
                {
                    m_NewAttackSlideResetTime = 0;
                    m_NewAttackSlideEnergy = 0;
                }

                // The timer only runs while energy is held. With no energy it is held at zero, so
                // the 20-second window starts from the first energy gained.
                if ((int)m_NewAttackSlideEnergy > 0)
                {
                    m_NewAttackSlideResetTime = (float)m_NewAttackSlideResetTime + Time.deltaTime;
                }
                else
                {
                    m_NewAttackSlideResetTime = 0;
                    m_NewAttackSlideEnergy = 0;
                }
            }
        }
    }

    /// <summary>
    /// Binds every boss and menu button, then puts the screen in its start state: login shown,
    /// touch panel and boss controls hidden.
    /// </summary>
    private void UIInit()
    {
        UIEventListener.Get(m_Clontrol.m_EnterDailyBut).onClick = OnEnterDailyClick;
        UIEventListener.Get(m_Clontrol.m_ExitDailyBut).onClick = OnExitDailyClick;
        UIEventListener.Get(m_Clontrol.m_EnterWeekBut).onClick = OnEnterWeekClick;
        UIEventListener.Get(m_Clontrol.m_ExitWeekBut).onClick = OnGetAwayWeekClick;
        UIEventListener.Get(m_Clontrol.m_EnterActivityBut).onClick = OnEnterActivityClick;
        // The week and activity exit buttons share one handler, OnGetAwayWeekClick.
        UIEventListener.Get(m_Clontrol.m_ExitActivityBut).onClick = OnGetAwayWeekClick;
        UIEventListener.Get(m_Clontrol.m_BossBut).onClick = OnBossButClick;


        UIEventListener.Get(m_Clontrol.m_ChUIMenuBut).onClick = OnChMenuButClick;
        UIEventListener.Get(m_Clontrol.m_PetUIMenuBut).onClick = OnPetMenuButClick;
        UIEventListener.Get(m_Clontrol.m_AFUIMenuBut).onClick = OnAFMenuButClick;
        UIEventListener.Get(m_Clontrol.m_OtUIMenuBut).onClick = OnOtMenuButClick;
        UIEventListener.Get(m_Clontrol.m_EmUIMenuBut).onClick = OnEmMenuButClick;

        UIEventListener.Get(m_Clontrol.m_CloseFeaturesBtn).onClick = OffUI;
        m_LoginPanel.SetActive(true);
        m_TouchPanel.SetActive(false);
        m_Clontrol.m_ExitDailyBut.SetActive(false);
        m_Clontrol.m_ExitWeekBut.SetActive(false);
        m_Clontrol.m_ExitActivityBut.SetActive(false);
        m_Clontrol.m_BossBut.SetActive(false);
        m_Clontrol.m_BossTimeTxtObj.SetActive(false);

        // The panel starts hidden with the character field chosen and m_NowMenu 0, so the first
        // character menu click takes the reshow case.
        m_Clontrol.m_FeaturesPanelUI.SetActive(false);
        m_Clontrol.m_CharacterSkillField.OpenUI();
        m_Clontrol.m_SummonPetField.CloseUI();
        m_Clontrol.m_ArtifactField.CloseUI();
        m_Clontrol.m_OtherItemField.CloseUI();
        m_Clontrol.m_EquipmentField.CloseUI();
        m_NowMenu = 0;

        // -100 is the position m_info uses whenever the features panel is hidden, matching the
        // hide cases in the menu handlers.
        m_Clontrol.m_info.transform.localPosition = new Vector3(0, -100, 0);
    }

    private void GameSettingInit()
    {
        m_LevelSceneBG.Init();
    }

    /// <summary>
    /// Initializes the first two reward entries and the level monster; m_FlyReward must hold at
    /// least two elements.
    /// </summary>
    private void BakemonoInit()
    {
        m_FlyReward[0].Init();
        m_FlyReward[1].Init();
        m_LevelBakemono.Init();
    }

    private void CharacterAndPetInit()
    {
        m_NowCharacter.Init();
        // The count 33 fixes both the array size and the prefab names loaded below.
        m_Pet = new PetAbility[33];
        for (int i = 0; i < m_Pet.Length; i++)
        {
            // The "000" format zero-pads, so index 0 loads Parfeb/Pet/PT001 and index 32 loads
            // PT033. Each pet is parented under m_PetList.
            m_Pet[i] = Instantiate(Resources.Load<PetAbility>("Parfeb/Pet/PT" + (i + 1).ToString("000")), Vector3.zero, Quaternion.identity, m_PetList);
            m_Pet[i].Init();
            // Every pet is initialized and then closed, so all start inactive until opened
            // elsewhere.
            m_Pet[i].Close();
        }
    }

    /// <summary>
    /// Each name must match a prefab under Effect/ and the key used later in GetObj. The number is
    /// how many instances are registered for that name.
    /// </summary>
    private void EffectSetting()
    {
        // 스킨 선택
        ObjectPool.instance.RegisterObj<NakeSheep>("NakeSheepB", "Effect/", 3);
        ObjectPool.instance.RegisterObj<NakeSheep>("NakeSheepK", "Effect/", 3);
        ObjectPool.instance.RegisterObj<NakeSheep>("NakeSheepR", "Effect/", 3);
        ObjectPool.instance.RegisterObj<NakeSheep>("NakeSheepW", "Effect/", 3);
        ObjectPool.instance.RegisterObj<NakeSheep>("NakeSheepY", "Effect/", 3);

        // BakeMono
        ObjectPool.instance.RegisterObj<GFXS>("Hammer", "Effect/", 7);
        ObjectPool.instance.RegisterObj<GFX>("Summon", "Effect/", 10);
        ObjectPool.instance.RegisterObj<GFX>("LevelUP", "Effect/", 10);
        ObjectPool.instance.RegisterObj<GFX>("Rebirth", "Effect/", 33);
        ObjectPool.instance.RegisterObj<GFX>("BakemonoDeath", "Effect/", 2);
        ObjectPool.instance.RegisterObj<GFX>("RewardBoom", "Effect/", 2);

        // 보스등장
        ObjectPool.instance.RegisterObj<GFXS>("ShadowBoss", "Effect/", 1);

        // Touch
        ObjectPool.instance.RegisterObj<TouchTap>("Touch_Tap", "Effect/", 10);
        ObjectPool.instance.RegisterObj<TouchTap>("Touch_TapLong", "Effect/", 1);
        ObjectPool.instance.RegisterObj<GFX>("Touch_Ton", "Effect/", 15);
        ObjectPool.instance.RegisterObj<GFXS>("Finger", "Effect/", 1);

        // 히어로 창 우측 상단 스킬
        ObjectPool.instance.RegisterObj<GFX>("Skill1", "Effect/", 1);
        ObjectPool.instance.RegisterObj<GFXS>("Skill2", "Effect/", 1);

        // 캐시 아이템 스킬.
        ObjectPool.instance.RegisterObj<GFXS>("CashSkill1", "Effect/", 1);
        ObjectPool.instance.RegisterObj<GFX>("CashSkill11", "Effect/", 1);
        ObjectPool.instance.RegisterObj<GFX>("CashSkill2", "Effect/", 2);

        // 돈이증가     
        ObjectPool.instance.RegisterObj<GFXS>("TonTon", "Effect/", 1);
        ObjectPool.instance.RegisterObj<GFX>("ShowBu1", "Effect/", 1);
        ObjectPool.instance.RegisterObj<GFXS>("ShowBu2", "Effect/", 1);

        //220530 새로운 공격
        ObjectPool.instance.RegisterObj<NewAttackTouchEffect>("TouchAttack1", "Effect/", 5);
        ObjectPool.instance.RegisterObj<NewAttackTouchEffect>("TouchAttack2", "Effect/", 10);
        ObjectPool.instance.RegisterObj<TouchTap>("NewAttackBoom", "Effect/", 5);
        ObjectPool.instance.RegisterObj<GFX>("NewAttackChopped", "Effect/", 3);
        ObjectPool.instance.RegisterObj<GFX>("Warning", "Effect/", 1);
        // One instance fits the slide logic in Update, which allows a single slide effect at a
        // time through m_NewAttackSlideEffectMax.
        ObjectPool.instance.RegisterObj<NewAttackSlideEffect>("SlideAttack1", "Effect/", 1);
        ObjectPool.instance.RegisterObj<GFX>("SlideAttackBoom", "Effect/", 1);

        // Equipment
        ObjectPool.instance.RegisterObj<GFXS>("EmLevelUP", "Effect/", 10);
        ObjectPool.instance.RegisterObj<GFX>("BuyItem", "Effect/", 5);
        ObjectPool.instance.RegisterObj<GFX>("EMEranS", "Effect/", 2);
        ObjectPool.instance.RegisterObj<GFX>("EMEranA", "Effect/", 2);
    }

    /// <summary>
    /// Hides the panel without touching m_NowMenu, so the same menu button reshows the field that
    /// was last open.
    /// </summary>
    private void OffUI(GameObject i_go)
    {
        m_Clontrol.m_FeaturesPanelUI.SetActive(false);
        m_Clontrol.m_info.transform.localPosition = new Vector3(0, -100, 0);
    }
}
