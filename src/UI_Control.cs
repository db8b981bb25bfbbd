/*
 * Holds Inspector references to the main screen's buttons, labels, monster HP and boss timer
 * widgets, skill widgets and equipment-page tabs, grouped into regions. It has no behavior of its
 * own; other code reads these fields to drive the UI.
 */
using UnityEngine;

public class UI_Control : MonoBehaviour
{
    #region UI按鈕
    /// <summary>
    /// Enter and exit buttons come in pairs for the daily, weekly and activity modes.
    /// </summary>
    public GameObject m_EnterDailyBut;
    public GameObject m_ExitDailyBut;

    public GameObject m_EnterWeekBut;
    public GameObject m_ExitWeekBut;

    public GameObject m_EnterActivityBut;
    public GameObject m_ExitActivityBut;

    /// <summary>
    /// The boss button with its caption, plus a separate object and label for the boss countdown.
    /// </summary>
    public GameObject m_BossBut;
    public GameObject m_BossTimeTxtObj;
    public UILabel m_BossButtxt;
    public UILabel m_BossTimeTxt;

    public GameObject m_info;

    /// <summary>
    /// Root of the features panel, its close button, and the feature shortcut buttons.
    /// </summary>
    public GameObject m_FeaturesPanelUI;
    public GameObject m_CloseFeaturesBtn;
    public GameObject m_OfflineCoinBtn;
    public GameObject m_PetWeaponBtn;
    public GameObject m_DailyBossBtn;
    public GameObject m_RankBtn;
    public GameObject m_ServerBuffBtn;
    public GameObject m_FriendBtn;
    public GameObject m_DailyBtn;
    public GameObject m_TrophyBtn;
    public GameObject m_LeaderboardBtn;
    public GameObject m_SettingBtn;

    /// <summary>
    /// Roots of the top and bottom UI bars.
    /// </summary>
    public Transform m_TopUI;
    public Transform m_BotUI;
    #endregion

    #region Label
    public UILabel m_LevelLabel;

    public UILabel m_LevelPointLabel;

    public UILabel m_MoneyLabel;

    public UILabel m_GemLabel;

    public UILabel m_AFLabel;
    #endregion Label

    #region 怪物 UI
    /// <summary>
    /// Monster widgets: attack indicator sprites, HP readout and bar, boss timer bar, pet death
    /// panel and map edit panel.
    /// </summary>
    public UISprite[] m_BakemonoNewAttackUI;
    public GameObject m_BakemonoHPUI;

    public UILabel m_BakemonoHP;

    public UILabel m_BakemonoName;

    public UISprite m_BossTimeBar;
    public UISprite m_BakemonoHPBar;

    public PetDeath m_PetDeathPanel;

    public GameObject m_MapEditPanel;
    #endregion 怪物 UI

    #region 角色技能 UI

    /// <summary>
    /// An array of hero skill widgets, plus single friend and guild skill widgets.
    /// </summary>
    public HeroSkill[] m_HeroSkill;

    public FriendSkill m_FriendSkill;

    public GuildSkill m_GuildSkill;
    #endregion 角色技能 UI

    #region 飾物裝備頁
    /// <summary>
    /// Equipment-page fields for pets, character skills, artifacts, other items and equipment.
    /// </summary>
    public SummonPetField m_SummonPetField;

    public CharacterSkillField m_CharacterSkillField;

    public ArtifactField m_ArtifactField;

    public OtherItemField m_OtherItemField;

    public EquipmentField m_EquipmentField;

    //主選單按鈕
    public GameObject m_ChUIMenuBut;
    public GameObject m_PetUIMenuBut;
    public GameObject m_AFUIMenuBut;
    public GameObject m_OtUIMenuBut;
    public GameObject m_EmUIMenuBut;

    #endregion 飾物裝備頁
}
