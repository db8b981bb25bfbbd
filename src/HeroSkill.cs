/*
 * Drives one skill button of the current hero, keeping its look and its effect in step with a
 * per-slot state number in HeroSkillForm.instance.m_SkillState: 0 hidden, 1 ready, 2 effect
 * running, 3 cooling down, 4 held by a buff from BuffSkill. A tap in state 1 starts the slot's
 * Skill coroutine, which writes the cooldown end time to m_UsageTime as a string, applies its
 * effect to shared game objects for a span timed on the server clock, then sets state 3 and starts
 * SkillCDTime, which counts down to that stored time and puts the slot back to 1. BuffSkill runs a
 * half-length version of the effect for slots 1 to 5 in state 4, after which the slot returns to
 * cooldown, ready or hidden. SetSkill and SkillOrBuffStop rebuild the display from the stored
 * state, and SkillOrBuffStop(false) undoes shared effects by hand before turning the object off.
 * Holding the icon shows a tooltip whose text SkillMessage builds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Each instance serves one slot, chosen by m_SkillNumber. Instances do not call each other here;
/// they read and write the same HeroSkillForm, ArtifactForm, EquipmentForm, HeroForm, PetForm and
/// PxTapGameControl fields, and every damage display reads slot 4's state.
/// </summary>
public class HeroSkill : MonoBehaviour
{
    public UISprite m_SkillIconUI;
    public UILabel m_TimeTxtUI;
    /// <summary>
    /// Filled from 1 down to 0 by SkillCDTime as the cooldown runs out, and hidden when the slot is
    /// ready.
    /// </summary>
    public UISprite m_CDMaskUI;

    /// <summary>
    /// Drains from 1 to 0 while a tapped skill's effect lasts; OnSkill fills it to 1 and the Skill
    /// coroutine hides it once the effect ends.
    /// </summary>
    public UISprite m_StartMaskUI;
    /// <summary>
    /// Shown over the icon while BuffSkill holds the slot in state 4, and hidden again by each Buff
    /// ending and by SkillOrBuffStop.
    /// </summary>
    public UISprite m_BuffMaskUI;

    /// <summary>
    /// Slot index from 0 to 5. It picks which Skill and Buff coroutine runs and indexes every
    /// per-slot array in HeroSkillForm and EquipmentForm. Slots 1 to 5 use index m_SkillNumber - 1
    /// into m_BuffSkill, m_BuffTimeTxt and m_BuffIcon, so slot 0 has no buff panel.
    /// </summary>
    public int m_SkillNumber;

    public AnimationCurve m_MoveCurve;

    /// <summary>
    /// Buff panels for slots 1 to 5 in order. Element 0 belongs to slot 1, and its timer text and
    /// icon sit at the same index in the two arrays below.
    /// </summary>
    public GameObject[] m_BuffSkill;

    public UILabel[] m_BuffTimeTxt;
    public UISprite[] m_BuffIcon;

    /// <summary>
    /// Turned on whenever a buff panel is shown or hidden. No code in this class turns it off.
    /// </summary>
    public UIGrid m_Grid;

    /// <summary>
    /// SkillCDTime sets this when a countdown starts and clears it only when the time reaches zero.
    /// If the countdown stops early, because the state left 3 or the object was turned off, the
    /// flag stays true. The Buff endings and SkillOrBuffStop read it to resume that countdown from
    /// the stored end time.
    /// </summary>
    public bool m_isCD = false;

    /// <summary>
    /// True while a Buff coroutine runs. SetSkill uses it to tell a live state 4 from one left over
    /// after the buff coroutine stopped.
    /// </summary>
    private bool m_isBuff = false;
    /// <summary>
    /// Hold timer for the tooltip. m_infotime climbs from 0 while the icon is held and falls toward
    /// -1 after release; m_isInfo follows the press.
    /// </summary>
    private bool m_isInfo = false;
    private float m_infotime;

    /// <summary>
    /// Binds the icon's click and press handlers, then shows the parts of the button that fit the
    /// stored state. The state is read fresh for each branch test, and the state 2 and 4 branches
    /// change the stored state as they go.
    /// </summary>
    public void SetSkill(int i_heronumber)
    {
        m_SkillIconUI.spriteName = HeroSkillForm.GetSkillIconName(i_heronumber, m_SkillNumber);
        // Plain assignment rather than +=, so a repeated SetSkill replaces the handlers instead of
        // stacking them.
        UIEventListener.Get(m_SkillIconUI.gameObject).onClick = OnSkill;
        UIEventListener.Get(m_SkillIconUI.gameObject).onPress = OnSkillInfo;

        if (HeroSkillForm.GetSkillState(m_SkillNumber) == 0)
        {
            m_SkillIconUI.SetActive(false);
            m_CDMaskUI.SetActive(false);
            m_TimeTxtUI.SetActive(false);
            m_StartMaskUI.SetActive(false);
            m_BuffMaskUI.SetActive(false);
        }
        else if (HeroSkillForm.GetSkillState(m_SkillNumber) == 1)
        {
            m_SkillIconUI.SetActive(true);
            m_CDMaskUI.SetActive(false);
            m_TimeTxtUI.SetActive(false);
            m_StartMaskUI.SetActive(false);
            m_BuffMaskUI.SetActive(false);
        }
        else if (HeroSkillForm.GetSkillState(m_SkillNumber) == 2)
        {
            m_SkillIconUI.SetActive(true);
            NguiUtil.SetColor(m_TimeTxtUI, new Color(0.62f, 0.76f, 0.87f));
            m_TimeTxtUI.SetActive(true);
            m_CDMaskUI.SetActive(true);
            m_StartMaskUI.SetActive(false);
            m_BuffMaskUI.SetActive(false);
            // State 2 with no countdown running: the effect coroutine is not resumed. A fresh full
            // cooldown, reduced by CDTime, is measured from now and counted down instead. Example:
            // a 300 s cooldown with a 20 percent artifact reduction gives an end time of now + 240
            // s.
            if (!m_isCD)
            {
                double _time = HeroSkillForm.GetCoolDown(m_SkillNumber) * CDTime(m_SkillNumber);
                // Stored as a string, and SkillCDTime parses it back with Convert.ToDateTime. Both
                // sides therefore depend on the same current-culture date format, and the default
                // format keeps whole seconds only, so the end time loses its fraction of a second.
                HeroSkillForm.instance.m_UsageTime[m_SkillNumber] = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_time).ToString();
                HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
                StartCoroutine(SkillCDTime());
            }
        }
        else if (HeroSkillForm.GetSkillState(m_SkillNumber) == 3)
        {
            m_SkillIconUI.SetActive(true);
            m_CDMaskUI.SetActive(true);
            m_TimeTxtUI.SetActive(true);
            m_StartMaskUI.SetActive(false);
            m_BuffMaskUI.SetActive(false);
            // A countdown starts only when none is flagged, so a second SkillCDTime is not stacked
            // on one that is already ticking this slot.
            if (!m_isCD)
            {
                StartCoroutine(SkillCDTime());
            }
        }
        else if (HeroSkillForm.GetSkillState(m_SkillNumber) == 4)
        {
            // A live buff keeps state 4. The icon and the buff mask show only if the skill has a
            // level above 0.
            if (m_isBuff)
            {
                HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 4;
                m_SkillIconUI.SetActive(HeroSkillForm.GetSkillLv(m_SkillNumber) > 0);
                m_BuffMaskUI.SetActive(HeroSkillForm.GetSkillLv(m_SkillNumber) > 0);
            }
            else
            {
                // A state 4 with no running buff is left over. It falls back to 1 or 0 by level,
                // and the call repeats once; the repeat takes the 0 or 1 branch, so the recursion
                // ends there.
                HeroSkillForm.instance.m_SkillState[m_SkillNumber] = HeroSkillForm.GetSkillLv(m_SkillNumber) > 0 ? 1 : 0;
                SetSkill(i_heronumber);
            }
        }
    }

    /// <summary>
    /// Changes the sprite alone. Unlike SetSkill, it leaves the handlers, the masks and the stored
    /// state untouched.
    /// </summary>
    public void SetSkillIcon(int i_heronumber)
    {
        m_SkillIconUI.spriteName = HeroSkillForm.GetSkillIconName(i_heronumber, m_SkillNumber);
    }

    /// <summary>
    /// Press handler for the icon. Each press resets the timer and starts a new ShowInfo; a release
    /// only clears the flag, and the ShowInfo that is already running then counts down and hides
    /// the tooltip.
    /// </summary>
    private void OnSkillInfo(GameObject go, bool state)
    {
        if (state)
        {
            m_isInfo = true;
            m_infotime = 0;
            StartCoroutine(ShowInfo());
        }
        else
        {
            m_isInfo = false;
        }
    }

    /// <summary>
    /// Two phases on one timer. While the icon is held, m_infotime rises by frame time, and once it
    /// reaches 0.6 the tooltip is shown again every frame. After release the timer falls by frame
    /// time and the tooltip hides at -1. Example: held 2 s, the timer stops at about 0.6, so the
    /// tooltip hides about 1.6 s after release. Released at 0.3 s, Hide runs about 1.3 s later
    /// although nothing was shown.
    /// </summary>
    private IEnumerator ShowInfo()
    {
        while (m_isInfo)
        {
            if (m_infotime >= 0.6f)
            {
                // The name is looked up for the current hero in
                // PxTapGameControl.instance.m_Character, not for the hero number passed to
                // SetSkill.
                UITooltip.Show("【[CCCC00]" + TextLocalization.Language.text(HeroSkillForm.GetSkillName(PxTapGameControl.instance.m_Character, m_SkillNumber)) + "[-]】\n" + SkillMessage(m_SkillNumber));
            }
            else
            {
                m_infotime += Time.deltaTime;
            }
            yield return new WaitForEndOfFrame();
        }
        // If the icon is pressed again during this fall, m_isInfo turns true and this loop ends
        // without hiding. The newer ShowInfo started by that press takes over.
        while (!m_isInfo)
        {
            if (m_infotime <= -1.0f)
            {
                UITooltip.Hide();
                break;
            }
            m_infotime -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Tap handler. It acts only when the slot is in state 1: taps in states 0, 2 and 3 match no
    /// branch, and state 4 is turned away at the top. Each branch marks state 2, fills the start
    /// mask, recolours and shows the time text, then starts the slot's own coroutine. That
    /// coroutine takes over the timing and the later move to state 3.
    /// </summary>
    private void OnSkill(GameObject i_go)
    {
        if (HeroSkillForm.GetSkillState(m_SkillNumber) == 4)
        {
            return;
        }
        if (m_SkillNumber == 0 && HeroSkillForm.GetSkillState(m_SkillNumber) == 1)
        {
            // Only slot 0 adds to the saved use count. The value is converted through double,
            // incremented, and cast back to GameSecurity.safeDouble.
            PXSave.instance.SkillCount = (GameSecurity.safeDouble)((double)PXSave.instance.SkillCount + 1.0);
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 2;
            m_StartMaskUI.SetActive(true);
            m_StartMaskUI.fillAmount = 1.0f;
            // This colour marks the effect phase. SkillCDTime and the state 2 display switch the
            // same label to the cooldown colour.
            NguiUtil.SetColor(m_TimeTxtUI, new Color(0.87f, 0.87f, 0.62f));
            m_TimeTxtUI.SetActive(true);
            StartCoroutine(Skill1());
        }
        else if (m_SkillNumber == 1 && HeroSkillForm.GetSkillState(m_SkillNumber) == 1)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 2;
            m_StartMaskUI.SetActive(true);
            m_StartMaskUI.fillAmount = 1.0f;
            NguiUtil.SetColor(m_TimeTxtUI, new Color(0.87f, 0.87f, 0.62f));
            m_TimeTxtUI.SetActive(true);
            StartCoroutine(Skill2());
        }
        else if (m_SkillNumber == 2 && HeroSkillForm.GetSkillState(m_SkillNumber) == 1)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 2;
            m_StartMaskUI.SetActive(true);
            m_StartMaskUI.fillAmount = 1.0f;
            NguiUtil.SetColor(m_TimeTxtUI, new Color(0.87f, 0.87f, 0.62f));
            m_TimeTxtUI.SetActive(true);
            StartCoroutine(Skill3());
        }
        else if (m_SkillNumber == 3 && HeroSkillForm.GetSkillState(m_SkillNumber) == 1)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 2;
            m_StartMaskUI.SetActive(true);
            m_StartMaskUI.fillAmount = 1.0f;
            NguiUtil.SetColor(m_TimeTxtUI, new Color(0.87f, 0.87f, 0.62f));
            m_TimeTxtUI.SetActive(true);
            StartCoroutine(Skill4());
        }
        else if (m_SkillNumber == 4 && HeroSkillForm.GetSkillState(m_SkillNumber) == 1)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 2;
            m_StartMaskUI.SetActive(true);
            m_StartMaskUI.fillAmount = 1.0f;
            NguiUtil.SetColor(m_TimeTxtUI, new Color(0.87f, 0.87f, 0.62f));
            m_TimeTxtUI.SetActive(true);
            StartCoroutine(Skill5());
        }
        else if (m_SkillNumber == 5 && HeroSkillForm.GetSkillState(m_SkillNumber) == 1)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 2;
            m_StartMaskUI.SetActive(true);
            m_StartMaskUI.fillAmount = 1.0f;
            NguiUtil.SetColor(m_TimeTxtUI, new Color(0.87f, 0.87f, 0.62f));
            m_TimeTxtUI.SetActive(true);
            StartCoroutine(Skill6());
        }
    }

    /// <summary>
    /// Slot 0 winds up while the screen darkens, then lands a burst. The cooldown end is written at
    /// the start, so the cooldown runs from the tap and not from the burst. Unlike the other slots,
    /// its timer and masks update every frame, and the burst lands only after the wind-up time
    /// ends.
    /// </summary>
    private IEnumerator Skill1()
    {
        // Cooldown scaled by the artifact reduction percent, the same factor CDTime(0) gives.
        // Example: 600 s with m_Skill1_CD at 20 gives 600 × 0.8 = 480 s.
        double _all = HeroSkillForm.GetCoolDown(m_SkillNumber) * (1.0f - ArtifactForm.instance.m_Skill1_CD / 100.0f);
        HeroSkillForm.instance.m_UsageTime[m_SkillNumber] = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_all).ToString();
        // Random.Range with int arguments excludes the upper bound, so the burst is split into 3,
        // 4 or 5 hits.
        int _hit = Random.Range(3, 6);
        float _Time = HeroSkillForm.GetDurationTime(m_SkillNumber);
        // Total burst damage is touch damage × hero addition × function × (level + slot equipment
        // points + all-skill points + change-buff level + 1), then divided per hit. Example: touch
        // 1000, addition 1, function 2, level sum 4 and 4 hits give 1000 × 1 × 2 × 5 / 4 = 2500
        // per hit, 10000 in total.
        double _Damage = HeroForm.instance.GetAllTouchDamage() * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber] * (HeroSkillForm.GetSkillFunction(m_SkillNumber) * (HeroSkillForm.GetSkillLv(m_SkillNumber) + (int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel + 1)) / _hit;

        // The end time is fixed on the server clock, and _Et is recomputed from that clock each
        // frame, so the length of the wind-up does not depend on frame rate.
        System.DateTime _St = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_Time);
        System.TimeSpan _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);

        PxTapGameControl.instance.SetCameraZoom();
        float _color = 0.0f;
        while (_Et.TotalMilliseconds > 0)
        {
            _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
            // The darkening alpha rises from 0 to 0.5 as time runs out. Example: a 2 s wind-up
            // with 500 ms left gives (1 - 500/2000) × 0.5 = 0.375. The last value is kept for the
            // fade further down.
            _color = (1.0f - (float)_Et.TotalMilliseconds / (_Time * 1000)) * 0.5f;
            PxTapGameControl.instance.m_LevelSceneBG.m_SkillMask.color = new Color(0.0f, 0.0f, 0.0f, _color);
            m_StartMaskUI.fillAmount = (float)_Et.TotalMilliseconds / (_Time * 1000);
            // Two-digit minutes and seconds from the remaining time. Example: 75.4 s left shows
            // 01:15.
            m_TimeTxtUI.text = ((int)(_Et.TotalSeconds / 60)).ToString("00") + ":" + ((int)(_Et.TotalSeconds % 60)).ToString("00");

            yield return new WaitForEndOfFrame();
        }
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Skill1");
        GFX _skill1 = ObjectPool.instance.GetObj<GFX>("Skill1");
        // The effect is placed at the current monster only if both the pooled effect and a monster
        // exist; the sound plays either way.
        if (_skill1 != null && PxTapGameControl.instance.m_NowBakemono != null)
        {
            _skill1.Setup(PxTapGameControl.instance.m_NowBakemono.transform.position);
        }

        // The countdown shown from here runs to the end time written at the tap, so it begins
        // already short by the wind-up. Example: a 480 s cooldown after a 5 s wind-up leaves about
        // 475 s, and the mask starts near 475/480.
        m_StartMaskUI.fillAmount = 0.0f;
        m_StartMaskUI.SetActive(false);
        HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
        m_CDMaskUI.fillAmount = 1.0f;
        m_CDMaskUI.SetActive(true);
        StartCoroutine(SkillCDTime());

        // Character 0 takes the whole burst as one hit of _Damage × _hit, and character 1 takes
        // _hit separate hits. Any other character value deals no damage here. Damage lands only
        // while the touch panel is active.
        if (PxTapGameControl.instance.m_Character == 0)
        {
            if (PxTapGameControl.instance.m_TouchPanel.activeSelf)
            {
                PxTapGameControl.instance.m_NowBakemono.Damage(2, _Damage * _hit, 1);
                PxTapGameControl.instance.BakemonoisDeath(PxTapGameControl.instance.m_NowBakemono.m_HP);
                // The third argument is 7 instead of 0 while slot 4, whose Skill5 raises
                // m_DamageBuff, is in state 2 or 4. The same test appears in every damage display
                // in this class.
                FloatTextPanel.FloatShow(ACValue.instance.SetString(_Damage * _hit), 60, HeroSkillForm.GetSkillState(4) == 2 || HeroSkillForm.GetSkillState(4) == 4 ? 7 : 0, new Vector3(0.0f, 500.0f, 0.0f), 1.2f, 0.7f);
            }
        }
        else if (PxTapGameControl.instance.m_Character == 1)
        {
            // The hits are spread over about one second. Example: 4 hits wait 0.25 s after each.
            float _hittime = 1.0f / _hit;
            for (int i = 0; i < _hit; i++)
            {
                // The panel is checked for each hit, so hits that fall while it is hidden are
                // skipped, not delayed.
                if (PxTapGameControl.instance.m_TouchPanel.activeSelf)
                {
                    PxTapGameControl.instance.m_NowBakemono.Damage(2, _Damage, 1);
                    PxTapGameControl.instance.BakemonoisDeath(PxTapGameControl.instance.m_NowBakemono.m_HP);
                    FloatTextPanel.FloatShow(ACValue.instance.SetString(_Damage), 60, HeroSkillForm.GetSkillState(4) == 2 || HeroSkillForm.GetSkillState(4) == 4 ? 7 : 0, new Vector3(0.0f, 500.0f, 0.0f), 1.2f, 0.7f);
                }
                yield return new WaitForSeconds(_hittime);
            }
        }

        // Fades from the mask's current alpha at 0.45 per second in fixed steps. The clamp at 0
        // lets the exact != 0 test end the loop. Example: from 0.5 the fade takes about 1.1 s. If
        // the wind-up loop never ran, _color is still 0 and the fade is skipped.
        while (_color != 0.0f)
        {
            _color = Mathf.Max(PxTapGameControl.instance.m_LevelSceneBG.m_SkillMask.color.a - Time.deltaTime * 0.45f, 0.0f);
            PxTapGameControl.instance.m_LevelSceneBG.m_SkillMask.color = new Color(0.0f, 0.0f, 0.0f, _color);
            yield return new WaitForFixedUpdate();
        }
        PxTapGameControl.instance.m_LevelSceneBG.m_SkillMask.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Slot 1 deals repeated touch damage for its duration and re-reads touch damage each tick, so
    /// changes apply at once. It stops early if the hero changes. While the touch panel is hidden
    /// it closes its effect and sound, and it reopens them when the panel returns. After the loop
    /// it closes the effect, stops the sound and starts the cooldown.
    /// </summary>
    private IEnumerator Skill2()
    {
        // Captured to notice a hero change; the loop breaks as soon as m_Character differs.
        int _HeroNumber = PxTapGameControl.instance.m_Character;
        double _all = HeroSkillForm.GetCoolDown(m_SkillNumber) * (1.0f - ArtifactForm.instance.m_Skill2_CD / 100.0f);
        HeroSkillForm.instance.m_UsageTime[m_SkillNumber] = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_all).ToString();
        double _Damage = HeroForm.instance.GetAllTouchDamage();
        // The duration is lengthened by the artifact percent. Example: 30 s with m_Skill2_HT at 20
        // gives 36 s.
        float _Time = HeroSkillForm.GetDurationTime(m_SkillNumber) * (1.0f + ArtifactForm.instance.m_Skill2_HT / 100.0f);
        // Hits per second are (level sum × function + 4) × hero addition, capped at 30. Example:
        // level sum 5, function 2 and addition 1 give 14 hits, a wait of 1/14 ≈ 0.071 s each.
        float _hit = Mathf.Min(30.0f, ((HeroSkillForm.GetSkillLv(m_SkillNumber) + (int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(m_SkillNumber) + 4) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber]);
        float _HitTime = 1.0f / _hit;
        GFXS _skill2 = ObjectPool.instance.GetObj<GFXS>("Skill2");
        if (_skill2 != null)
        {
            _skill2.SetOpen(PxTapGameControl.instance.m_NowBakemono.transform.position);
        }
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Skill2");
        // Tracks whether the looping sound is playing, so after the panel returns the sound
        // restarts once rather than on every tick.
        bool _isSound = true;
        System.DateTime _St = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_Time);
        System.TimeSpan _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);

        while (_Et.TotalMilliseconds > 0)
        {
            if (_HeroNumber != PxTapGameControl.instance.m_Character)
            {
                break;
            }

            _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
            m_StartMaskUI.fillAmount = (float)_Et.TotalMilliseconds / (_Time * 1000);
            m_TimeTxtUI.text = ((int)(_Et.TotalSeconds / 60)).ToString("00") + ":" + ((int)(_Et.TotalSeconds % 60)).ToString("00");
            _Damage = HeroForm.instance.GetAllTouchDamage();
            if (PxTapGameControl.instance.m_TouchPanel.activeSelf)
            {
                if (!_isSound)
                {
                    _isSound = true;
                    DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Skill2");
                }
                // The effect is moved to the current monster on each tick, so it follows whatever
                // m_NowBakemono holds at the time.
                if (_skill2 != null) _skill2.SetOpen(PxTapGameControl.instance.m_NowBakemono.transform.position);
                PxTapGameControl.instance.m_NowBakemono.Damage(2, _Damage, 1);
                PxTapGameControl.instance.BakemonoisDeath(PxTapGameControl.instance.m_NowBakemono.m_HP);
                FloatTextPanel.FloatShow(ACValue.instance.SetString(_Damage), 20, HeroSkillForm.GetSkillState(4) == 2 || HeroSkillForm.GetSkillState(4) == 4 ? 7 : 0, new Vector3(0.0f, 550.0f, 0.0f), 1.2f, 2.0f);
            }
            else
            {
                if (_skill2 != null) _skill2.SetClose();
                DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("Skill2");
                _isSound = false;
            }
            // Ticks wait on game time while the end test uses the server clock. A slow frame
            // therefore gives fewer hits without changing the length.
            yield return new WaitForSeconds(_HitTime);
        }

        _isSound = false;
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("Skill2");
        if (_skill2 != null) _skill2.SetClose();
        m_StartMaskUI.fillAmount = 0.0f;
        m_StartMaskUI.SetActive(false);
        HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
        m_CDMaskUI.fillAmount = 1.0f;
        m_CDMaskUI.SetActive(true);
        StartCoroutine(SkillCDTime());
    }

    /// <summary>
    /// Slot 2 raises the shared m_Crit for its duration and takes the same amount away at the end.
    /// The amount is kept in a local, so the removal matches the addition even if levels change in
    /// between. The countdown ticks on fixed updates.
    /// </summary>
    private IEnumerator Skill3()
    {
        double _all = HeroSkillForm.GetCoolDown(m_SkillNumber) * (1.0f - ArtifactForm.instance.m_Skill3_CD / 100.0f);
        HeroSkillForm.instance.m_UsageTime[m_SkillNumber] = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_all).ToString();
        float _Time = HeroSkillForm.GetDurationTime(m_SkillNumber) * (1.0f + ArtifactForm.instance.m_Skill3_HT / 100.0f);
        // (level sum × function + 0.14) × hero addition. Example: level sum 3, function 0.01 and
        // addition 1 give 0.17.
        float _Crit = ((HeroSkillForm.GetSkillLv(m_SkillNumber) + (int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(m_SkillNumber) + 0.14f) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber];
        PxTapGameControl.instance.m_Crit += _Crit;

        System.DateTime _St = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_Time);
        System.TimeSpan _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
        while (_Et.TotalMilliseconds > 0)
        {
            _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
            m_StartMaskUI.fillAmount = (float)_Et.TotalMilliseconds / (_Time * 1000);
            m_TimeTxtUI.text = ((int)(_Et.TotalSeconds / 60)).ToString("00") + ":" + ((int)(_Et.TotalSeconds % 60)).ToString("00");
            yield return new WaitForFixedUpdate();
        }

        m_StartMaskUI.fillAmount = 0.0f;
        m_StartMaskUI.SetActive(false);
        PxTapGameControl.instance.m_Crit -= _Crit;
        HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
        m_CDMaskUI.fillAmount = 1.0f;
        m_CDMaskUI.SetActive(true);
        StartCoroutine(SkillCDTime());
    }

    /// <summary>
    /// Slot 3 adds a whole-number bonus to each pet entry of PetForm.instance.m_AsBuff for its
    /// duration and removes it at the end.
    /// </summary>
    private IEnumerator Skill4()
    {
        double _all = HeroSkillForm.GetCoolDown(m_SkillNumber) * (1.0f - ArtifactForm.instance.m_Skill4_CD / 100.0f);
        HeroSkillForm.instance.m_UsageTime[m_SkillNumber] = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_all).ToString();
        float _Time = HeroSkillForm.GetDurationTime(m_SkillNumber) * (1.0f + ArtifactForm.instance.m_Skill4_HT / 100.0f);
        // Truncated to int after the multiplication. Example: level sum 3, function 1.5 and
        // addition 1.2 give 5.4, stored as 5.
        int _PetBuff = (int)((HeroSkillForm.GetSkillLv(m_SkillNumber) + (int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(m_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber]);
        // The bound comes from m_Pet, so m_AsBuff needs at least that many entries. Both loops use
        // the same bound, so every entry that was raised is lowered again.
        for (int i = 0; i < PxTapGameControl.instance.m_Pet.Length; ++i)
        {
            PetForm.instance.m_AsBuff[i] += _PetBuff;
        }

        System.DateTime _St = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_Time);
        System.TimeSpan _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
        while (_Et.TotalMilliseconds > 0)
        {
            _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
            m_StartMaskUI.fillAmount = (float)_Et.TotalMilliseconds / (_Time * 1000);
            m_TimeTxtUI.text = ((int)(_Et.TotalSeconds / 60)).ToString("00") + ":" + ((int)(_Et.TotalSeconds % 60)).ToString("00");
            yield return new WaitForFixedUpdate();
        }

        m_StartMaskUI.fillAmount = 0.0f;
        m_StartMaskUI.SetActive(false);

        for (int i = 0; i < PxTapGameControl.instance.m_Pet.Length; ++i)
        {
            PetForm.instance.m_AsBuff[i] -= _PetBuff;
        }
        HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
        m_CDMaskUI.fillAmount = 1.0f;
        m_CDMaskUI.SetActive(true);
        StartCoroutine(SkillCDTime());
    }

    /// <summary>
    /// Slot 4 adds to HeroForm.instance.m_DamageBuff for its duration and removes the same amount
    /// at the end. While it runs, the slot is in state 2, which the damage displays test.
    /// </summary>
    private IEnumerator Skill5()
    {
        double _all = HeroSkillForm.GetCoolDown(m_SkillNumber) * (1.0f - ArtifactForm.instance.m_Skill5_CD / 100.0f);
        HeroSkillForm.instance.m_UsageTime[m_SkillNumber] = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_all).ToString();
        float _Time = HeroSkillForm.GetDurationTime(m_SkillNumber) * (1.0f + ArtifactForm.instance.m_Skill5_HT / 100.0f);
        // (level sum × function + 40) × hero addition. Example: level sum 10, function 2 and
        // addition 1 give 60.
        double _DamageBuff = ((HeroSkillForm.GetSkillLv(m_SkillNumber) + (int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(m_SkillNumber) + 40.0f) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber];
        HeroForm.instance.m_DamageBuff += _DamageBuff;

        System.DateTime _St = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_Time);
        System.TimeSpan _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
        while (_Et.TotalMilliseconds > 0)
        {
            _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
            m_StartMaskUI.fillAmount = (float)_Et.TotalMilliseconds / (_Time * 1000);
            m_TimeTxtUI.text = ((int)(_Et.TotalSeconds / 60)).ToString("00") + ":" + ((int)(_Et.TotalSeconds % 60)).ToString("00");
            yield return new WaitForFixedUpdate();
        }

        m_StartMaskUI.fillAmount = 0.0f;
        m_StartMaskUI.SetActive(false);
        HeroForm.instance.m_DamageBuff -= _DamageBuff;
        HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
        m_CDMaskUI.fillAmount = 1.0f;
        m_CDMaskUI.SetActive(true);
        StartCoroutine(SkillCDTime());
    }

    /// <summary>
    /// Slot 5 sets PxTapGameControl.instance.m_TouchCoin for its duration and sets it to zero at
    /// the end.
    /// </summary>
    private IEnumerator Skill6()
    {
        double _all = HeroSkillForm.GetCoolDown(m_SkillNumber) * (1.0f - ArtifactForm.instance.m_Skill6_CD / 100.0f);
        HeroSkillForm.instance.m_UsageTime[m_SkillNumber] = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_all).ToString();
        float _Time = HeroSkillForm.GetDurationTime(m_SkillNumber) * (1.0f + ArtifactForm.instance.m_Skill6_HT / 100.0f);
        // Assigned, not added, so it overwrites any value Buff6 set, and whichever of the two ends
        // first sets it to 0. Example: level sum 5, function 1 and addition 1 give (5 + 15) × 1 =
        // 20.
        PxTapGameControl.instance.m_TouchCoin = ((HeroSkillForm.GetSkillLv(m_SkillNumber) + (int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(m_SkillNumber) + 15.0f) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber];

        System.DateTime _St = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_Time);
        System.TimeSpan _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
        while (_Et.TotalMilliseconds > 0)
        {
            _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
            m_StartMaskUI.fillAmount = (float)_Et.TotalMilliseconds / (_Time * 1000);
            m_TimeTxtUI.text = ((int)(_Et.TotalSeconds / 60)).ToString("00") + ":" + ((int)(_Et.TotalSeconds % 60)).ToString("00");
            yield return new WaitForFixedUpdate();
        }

        m_StartMaskUI.fillAmount = 0.0f;
        m_StartMaskUI.SetActive(false);
        PxTapGameControl.instance.m_TouchCoin = 0.0f;
        HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
        m_CDMaskUI.fillAmount = 1.0f;
        m_CDMaskUI.SetActive(true);
        StartCoroutine(SkillCDTime());
    }

    /// <summary>
    /// Counts down to the end time stored in m_UsageTime, ten times a second. It runs only while
    /// the state is 3. If the state changes, for instance to a buff's 4, it stops with m_isCD still
    /// true, and the stored end time lets a later call pick up where it left off. On reaching zero
    /// it marks the slot ready, hides the countdown parts and clears m_isCD.
    /// </summary>
    private IEnumerator SkillCDTime()
    {
        m_isCD = true;
        NguiUtil.SetColor(m_TimeTxtUI, new Color(0.62f, 0.76f, 0.87f));
        while (true)
        {
            if (HeroSkillForm.GetSkillState(m_SkillNumber) == 3)
            {
                System.DateTime _cdtime = System.Convert.ToDateTime(HeroSkillForm.GetUsageTime(m_SkillNumber));
                System.TimeSpan _all = _cdtime.Subtract(ZallaDexLogin.GameServer.ServerTime);
                int _mm = _all.Minutes;
                int _ss = _all.Seconds;
                m_TimeTxtUI.text = _mm.ToString("00") + ":" + _ss.ToString("00");
                // The fill is remaining time over the full reduced cooldown. Example: a 480 s
                // cooldown with 120 s left gives 0.25. The end time was set at the tap, so after
                // an effect the mask starts below 1.
                m_CDMaskUI.fillAmount = (float)(_all.TotalMilliseconds / (HeroSkillForm.GetCoolDown(m_SkillNumber) * CDTime(m_SkillNumber) * 1000));
                if (_all.TotalMilliseconds <= 0)
                {
                    HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 1;
                    m_TimeTxtUI.SetActive(false);
                    m_CDMaskUI.SetActive(false);
                    m_isCD = false;
                    break;
                }
            }
            else
            {
                break;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Gives slots 1 to 5 a timed buff run of their effect. Slot 0 is left out, and so is any call
    /// while m_WeekOrActivityBossScene is set. The masks are swapped for the buff mask only if the
    /// slot is shown at all. State 4 blocks taps and stops a running SkillCDTime at its next tick,
    /// while m_isCD keeps that cooldown pending. If the slot's own effect is still running, that
    /// coroutine carries on and sets state 3 when it ends, replacing the 4.
    /// </summary>
    public void BuffSkill()
    {
        if (m_SkillNumber == 0 || PxTapGameControl.instance.m_WeekOrActivityBossScene)
        {
            return;
        }
        if (m_SkillNumber == 1)
        {
            if (HeroSkillForm.GetSkillState(m_SkillNumber) > 0)
            {
                m_StartMaskUI.SetActive(false);
                m_CDMaskUI.SetActive(false);
                m_TimeTxtUI.SetActive(false);
                m_BuffMaskUI.SetActive(true);
            }
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 4;
            m_isBuff = true;
            m_BuffSkill[0].SetActive(true);
            // The buff icon uses the current hero's sprite for this slot.
            m_BuffIcon[0].spriteName = HeroSkillForm.GetSkillIconName(PxTapGameControl.instance.m_Character, m_SkillNumber);
            StartCoroutine(Buff2());
        }
        else if (m_SkillNumber == 2)
        {
            if (HeroSkillForm.GetSkillState(m_SkillNumber) > 0)
            {
                m_StartMaskUI.SetActive(false);
                m_CDMaskUI.SetActive(false);
                m_TimeTxtUI.SetActive(false);
                m_BuffMaskUI.SetActive(true);
            }
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 4;
            m_isBuff = true;
            m_BuffSkill[1].SetActive(true);
            m_BuffIcon[1].spriteName = HeroSkillForm.GetSkillIconName(PxTapGameControl.instance.m_Character, m_SkillNumber);
            StartCoroutine(Buff3());
        }
        else if (m_SkillNumber == 3)
        {
            if (HeroSkillForm.GetSkillState(m_SkillNumber) > 0)
            {
                m_StartMaskUI.SetActive(false);
                m_CDMaskUI.SetActive(false);
                m_TimeTxtUI.SetActive(false);
                m_BuffMaskUI.SetActive(true);
            }
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 4;
            m_isBuff = true;
            m_BuffSkill[2].SetActive(true);
            m_BuffIcon[2].spriteName = HeroSkillForm.GetSkillIconName(PxTapGameControl.instance.m_Character, m_SkillNumber);
            StartCoroutine(Buff4());
        }
        else if (m_SkillNumber == 4)
        {
            if (HeroSkillForm.GetSkillState(m_SkillNumber) > 0)
            {
                m_StartMaskUI.SetActive(false);
                m_CDMaskUI.SetActive(false);
                m_TimeTxtUI.SetActive(false);
                m_BuffMaskUI.SetActive(true);
            }
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 4;
            m_isBuff = true;
            m_BuffSkill[3].SetActive(true);
            m_BuffIcon[3].spriteName = HeroSkillForm.GetSkillIconName(PxTapGameControl.instance.m_Character, m_SkillNumber);
            StartCoroutine(Buff5());
        }
        else if (m_SkillNumber == 5)
        {
            if (HeroSkillForm.GetSkillState(m_SkillNumber) > 0)
            {
                m_StartMaskUI.SetActive(false);
                m_CDMaskUI.SetActive(false);
                m_TimeTxtUI.SetActive(false);
                m_BuffMaskUI.SetActive(true);
            }
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 4;
            m_isBuff = true;
            m_BuffSkill[4].SetActive(true);
            m_BuffIcon[4].spriteName = HeroSkillForm.GetSkillIconName(PxTapGameControl.instance.m_Character, m_SkillNumber);
            StartCoroutine(Buff6());
        }
        m_Grid.enabled = true;
    }

    /// <summary>
    /// Buff run of slot 1: the same per-tick damage loop as Skill2, over half its lengthened
    /// duration, shown on buff panel 0. The ending restores the slot, back to cooldown if one was
    /// pending and otherwise ready or hidden by level.
    /// </summary>
    private IEnumerator Buff2()
    {
        int _HeroNumber = PxTapGameControl.instance.m_Character;
        double _Damage = HeroForm.instance.GetAllTouchDamage();
        // Half of the lengthened duration. Example: 30 s with m_Skill2_HT at 20 gives 30 × 1.2 / 2
        // = 18 s.
        float _Time = HeroSkillForm.GetDurationTime(m_SkillNumber) * (1.0f + ArtifactForm.instance.m_Skill2_HT / 100.0f) / 2.0f;
        // At level 0 the count uses the function alone and ignores equipment points. This count
        // has no cap of 30 as in Skill2. Example: level 0, function 2 and addition 1 give (2 + 4)
        // × 1 = 6 hits per second.
        float _hit = HeroSkillForm.GetSkillLv(m_SkillNumber) != 0 ? ((HeroSkillForm.GetSkillLv(m_SkillNumber) + (int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(m_SkillNumber) + 4) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber] : (HeroSkillForm.GetSkillFunction(m_SkillNumber) + 4) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber];
        float _HitTime = 1.0f / _hit;
        GFXS _skill2 = ObjectPool.instance.GetObj<GFXS>("Skill2");
        if (_skill2 != null)
        {
            _skill2.SetOpen(PxTapGameControl.instance.m_NowBakemono.transform.position);
        }
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Skill2");
        bool _isSound = true;
        System.DateTime _St = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_Time);
        System.TimeSpan _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);

        while (_Et.TotalMilliseconds > 0)
        {
            if (_HeroNumber != PxTapGameControl.instance.m_Character)
            {
                break;
            }

            _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
            m_BuffTimeTxt[0].text = ((int)(_Et.TotalSeconds / 60)).ToString("00") + ":" + ((int)(_Et.TotalSeconds % 60)).ToString("00");
            _Damage = HeroForm.instance.GetAllTouchDamage();

            if (PxTapGameControl.instance.m_TouchPanel.activeSelf)
            {
                if (!_isSound)
                {
                    _isSound = true;
                    DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Skill2");
                }
                if (_skill2 != null) _skill2.SetOpen(PxTapGameControl.instance.m_NowBakemono.transform.position);
                PxTapGameControl.instance.m_NowBakemono.Damage(2, _Damage, 1);
                PxTapGameControl.instance.BakemonoisDeath(PxTapGameControl.instance.m_NowBakemono.m_HP);
                FloatTextPanel.FloatShow(ACValue.instance.SetString(_Damage), 20, HeroSkillForm.GetSkillState(4) == 2 || HeroSkillForm.GetSkillState(4) == 4 ? 7 : 0, new Vector3(0.0f, 550.0f, 0.0f), 1.2f, 2.0f);
            }
            else
            {
                if (_skill2 != null) _skill2.SetClose();
                DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("Skill2");
                _isSound = false;
            }
            yield return new WaitForSeconds(_HitTime);
        }

        _isSound = false;
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("Skill2");
        if (_skill2 != null) _skill2.SetClose();
        m_BuffSkill[0].SetActive(false);
        m_Grid.enabled = true;
        m_isBuff = false;
        m_BuffMaskUI.SetActive(false);

        // m_isCD still being true means a countdown was cut short by the switch to state 4, so it
        // resumes from the stored end time.
        if (m_isCD)
        {
            m_CDMaskUI.SetActive(true);
            m_TimeTxtUI.SetActive(true);
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
            StartCoroutine(SkillCDTime());
        }
        else if (HeroSkillForm.GetSkillLv(m_SkillNumber) > 0)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 1;
        }
        else if (HeroSkillForm.GetSkillLv(m_SkillNumber) <= 0)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 0;
        }
    }

    /// <summary>
    /// Buff run of slot 2: it adds to m_Crit for half the lengthened duration, shown on buff panel
    /// 1, and removes the same amount at the end. At level 0 the amount is (function + 0.14) ×
    /// addition.
    /// </summary>
    private IEnumerator Buff3()
    {
        float _Time = HeroSkillForm.GetDurationTime(m_SkillNumber) * (1.0f + ArtifactForm.instance.m_Skill3_HT / 100.0f) / 2.0f;
        float _Crit = HeroSkillForm.GetSkillLv(m_SkillNumber) != 0 ? ((HeroSkillForm.GetSkillLv(m_SkillNumber) + (int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(m_SkillNumber) + 0.14f) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber] : (HeroSkillForm.GetSkillFunction(m_SkillNumber) + 0.14f) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber];
        PxTapGameControl.instance.m_Crit += _Crit;

        System.DateTime _St = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_Time);
        System.TimeSpan _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
        while (_Et.TotalMilliseconds > 0)
        {
            _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
            m_BuffTimeTxt[1].text = ((int)(_Et.TotalSeconds / 60)).ToString("00") + ":" + ((int)(_Et.TotalSeconds % 60)).ToString("00");
            yield return new WaitForFixedUpdate();
        }

        PxTapGameControl.instance.m_Crit -= _Crit;
        m_BuffSkill[1].SetActive(false);
        m_Grid.enabled = true;
        m_isBuff = false;
        m_BuffMaskUI.SetActive(false);
        if (m_isCD)
        {
            m_CDMaskUI.SetActive(true);
            m_TimeTxtUI.SetActive(true);
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
            StartCoroutine(SkillCDTime());
        }
        else if (HeroSkillForm.GetSkillLv(m_SkillNumber) > 0)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 1;
        }
        else if (HeroSkillForm.GetSkillLv(m_SkillNumber) <= 0)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 0;
        }
    }

    /// <summary>
    /// Buff run of slot 3: it adds the pet bonus for half the lengthened duration on buff panel 2.
    /// At level 0 the bonus is function × addition truncated, so 2.5 × 1 gives 2.
    /// </summary>
    private IEnumerator Buff4()
    {
        float _Time = HeroSkillForm.GetDurationTime(m_SkillNumber) * (1.0f + ArtifactForm.instance.m_Skill4_HT / 100.0f) / 2.0f;
        int _PetBuff = HeroSkillForm.GetSkillLv(m_SkillNumber) != 0 ? (int)((HeroSkillForm.GetSkillLv(m_SkillNumber) + (int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(m_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber]) : (int)(HeroSkillForm.GetSkillFunction(m_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber]);
        for (int i = 0; i < PxTapGameControl.instance.m_Pet.Length; ++i)
        {
            PetForm.instance.m_AsBuff[i] += _PetBuff;
        }

        System.DateTime _St = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_Time);
        System.TimeSpan _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
        while (_Et.TotalMilliseconds > 0)
        {
            _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
            m_BuffTimeTxt[2].text = ((int)(_Et.TotalSeconds / 60)).ToString("00") + ":" + ((int)(_Et.TotalSeconds % 60)).ToString("00");
            yield return new WaitForFixedUpdate();
        }
        for (int i = 0; i < PxTapGameControl.instance.m_Pet.Length; ++i)
        {
            PetForm.instance.m_AsBuff[i] -= _PetBuff;
        }
        m_BuffSkill[2].SetActive(false);
        m_Grid.enabled = true;
        m_isBuff = false;
        m_BuffMaskUI.SetActive(false);
        if (m_isCD)
        {
            m_CDMaskUI.SetActive(true);
            m_TimeTxtUI.SetActive(true);
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
            StartCoroutine(SkillCDTime());
        }
        else if (HeroSkillForm.GetSkillLv(m_SkillNumber) > 0)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 1;
        }
        else if (HeroSkillForm.GetSkillLv(m_SkillNumber) <= 0)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 0;
        }
    }

    /// <summary>
    /// Buff run of slot 4: it adds to the damage buff for half the lengthened duration on buff
    /// panel 3. At level 0 the amount is (function + 40) × addition.
    /// </summary>
    private IEnumerator Buff5()
    {
        float _Time = HeroSkillForm.GetDurationTime(m_SkillNumber) * (1.0f + ArtifactForm.instance.m_Skill5_HT / 100.0f) / 2.0f;
        double _Damage = HeroSkillForm.GetSkillLv(m_SkillNumber) != 0 ? ((HeroSkillForm.GetSkillLv(m_SkillNumber) + (int)EquipmentForm.instance.m_SkillPoints[m_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(m_SkillNumber) + 40.0f) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber] : (HeroSkillForm.GetSkillFunction(m_SkillNumber) + 40.0f) * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber];
        HeroForm.instance.m_DamageBuff += _Damage;

        System.DateTime _St = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_Time);
        System.TimeSpan _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
        while (_Et.TotalMilliseconds > 0)
        {
            _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
            m_BuffTimeTxt[3].text = ((int)(_Et.TotalSeconds / 60)).ToString("00") + ":" + ((int)(_Et.TotalSeconds % 60)).ToString("00");
            yield return new WaitForFixedUpdate();
        }

        HeroForm.instance.m_DamageBuff -= _Damage;
        m_BuffSkill[3].SetActive(false);
        m_Grid.enabled = true;
        m_isBuff = false;
        m_BuffMaskUI.SetActive(false);
        if (m_isCD)
        {
            m_CDMaskUI.SetActive(true);
            m_TimeTxtUI.SetActive(true);
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
            StartCoroutine(SkillCDTime());
        }
        else if (HeroSkillForm.GetSkillLv(m_SkillNumber) > 0)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 1;
        }
        else if (HeroSkillForm.GetSkillLv(m_SkillNumber) <= 0)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 0;
        }
    }

    /// <summary>
    /// Buff run of slot 5: a flat 200 × hero addition that does not depend on level, shown on buff
    /// panel 4.
    /// </summary>
    private IEnumerator Buff6()
    {
        float _Time = HeroSkillForm.GetDurationTime(m_SkillNumber) * (1.0f + ArtifactForm.instance.m_Skill6_HT / 100.0f) / 2.0f;
        // Assigned, so it replaces a value a running Skill6 set, and its ending sets 0 for both.
        PxTapGameControl.instance.m_TouchCoin = (200.0f * HeroSkillForm.instance.m_HeroAddition[m_SkillNumber]);

        System.DateTime _St = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_Time);
        System.TimeSpan _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
        while (_Et.TotalMilliseconds > 0)
        {
            _Et = _St.Subtract(ZallaDexLogin.GameServer.ServerTime);
            m_BuffTimeTxt[4].text = ((int)(_Et.TotalSeconds / 60)).ToString("00") + ":" + ((int)(_Et.TotalSeconds % 60)).ToString("00");
            yield return new WaitForFixedUpdate();
        }

        PxTapGameControl.instance.m_TouchCoin = 0.0f;
        m_isBuff = false;
        m_BuffSkill[4].SetActive(false);
        m_Grid.enabled = true;
        m_BuffMaskUI.SetActive(false);
        if (m_isCD)
        {
            m_CDMaskUI.SetActive(true);
            m_TimeTxtUI.SetActive(true);
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
            StartCoroutine(SkillCDTime());
        }
        else if (HeroSkillForm.GetSkillLv(m_SkillNumber) > 0)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 1;
        }
        else if (HeroSkillForm.GetSkillLv(m_SkillNumber) <= 0)
        {
            HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 0;
        }
    }

    private float UDTime(int i_SkillNumber)
    {
        float _UDTime = 0.0f;
        switch (i_SkillNumber)
        {
            case 0:
                _UDTime = 1.0f;
                break;
            case 1:
                _UDTime = 1.0f + ArtifactForm.instance.m_Skill2_HT / 100.0f;
                break;
            case 2:
                _UDTime = 1.0f + ArtifactForm.instance.m_Skill3_HT / 100.0f;
                break;
            case 3:
                _UDTime = 1.0f + ArtifactForm.instance.m_Skill4_HT / 100.0f;
                break;
            case 4:
                _UDTime = 1.0f + ArtifactForm.instance.m_Skill5_HT / 100.0f;
                break;
            case 5:
                _UDTime = 1.0f + ArtifactForm.instance.m_Skill6_HT / 100.0f;
                break;
        }
        return _UDTime;
    }

    /// <summary>
    /// Cooldown multiplier for a slot: 1 minus that slot's artifact cooldown percent. Example:
    /// m_Skill4_CD at 25 gives 0.75. A slot outside 0 to 5 gets 0.
    /// </summary>
    private float CDTime(int i_SkillNumber)
    {
        float _CDTime = 0.0f;
        switch (i_SkillNumber)
        {
            case 0:
                _CDTime = 1.0f - ArtifactForm.instance.m_Skill1_CD / 100.0f;
                break;
            case 1:
                _CDTime = 1.0f - ArtifactForm.instance.m_Skill2_CD / 100.0f;
                break;
            case 2:
                _CDTime = 1.0f - ArtifactForm.instance.m_Skill3_CD / 100.0f;
                break;
            case 3:
                _CDTime = 1.0f - ArtifactForm.instance.m_Skill4_CD / 100.0f;
                break;
            case 4:
                _CDTime = 1.0f - ArtifactForm.instance.m_Skill5_CD / 100.0f;
                break;
            case 5:
                _CDTime = 1.0f - ArtifactForm.instance.m_Skill6_CD / 100.0f;
                break;
        }
        return _CDTime;
    }

    /// <summary>
    /// Builds the tooltip body for a slot: a localized lead text, the base value from the skill
    /// level alone, then, in brackets, the bonus from slot equipment points, all-skill points and
    /// change-buff level. With a change-buff level the bracket carries a colour tag; with only
    /// equipment points it is plain; with neither it is left out. Values are floored.
    /// </summary>
    private string SkillMessage(int i_SkillNumber)
    {
        string _message = string.Empty;
        switch (i_SkillNumber)
        {
            case 0:
                // The change-buff level is tested first, so when it and equipment points are both
                // present the coloured form wins.
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    // Slot 0's base is function × (level + 1) × addition, the same +1 that Skill1
                    // uses. Example: function 2, level 4 and addition 1 give 10; slot points 2 and
                    // all-skill 1 give a bonus of 3 × 2 = 6, shown as ×10(+6).
                    _message = TextLocalization.Language.text("cohtap003") + "×" + Mathf.Floor(HeroSkillForm.GetSkillFunction(i_SkillNumber) * (HeroSkillForm.GetSkillLv(i_SkillNumber) + 1) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "[-])";
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    _message = TextLocalization.Language.text("cohtap003") + "×" + Mathf.Floor(HeroSkillForm.GetSkillFunction(i_SkillNumber) * (HeroSkillForm.GetSkillLv(i_SkillNumber) + 1) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")";
                }
                else
                {
                    _message = TextLocalization.Language.text("cohtap003") + "×" + Mathf.Floor(HeroSkillForm.GetSkillFunction(i_SkillNumber) * (HeroSkillForm.GetSkillLv(i_SkillNumber) + 1) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]);
                }
                break;
            case 1:
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    // The base (level × function + 4) × addition matches Skill2's hit count before
                    // its cap of 30, and the cap is not applied to this text.
                    _message = TextLocalization.Language.text("cohtap005") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 4) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor((((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber])) + "[-])" + TextLocalization.Language.text("cohtap006");
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    _message = TextLocalization.Language.text("cohtap005") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 4) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")" + TextLocalization.Language.text("cohtap006");
                }
                else
                {
                    _message = TextLocalization.Language.text("cohtap005") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 4) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + TextLocalization.Language.text("cohtap006");
                }
                break;
            case 2:
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    // Multiplied by 100 to show a percent, so Skill3's 0.14 appears as 14.
                    // Example: level 5, function 0.02 and addition 1 give 10 + 14 = 24%.
                    _message = TextLocalization.Language.text("cohtap008") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * 100.0f + 14.0f) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * 100.0f * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "[-])%";
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    _message = TextLocalization.Language.text("cohtap008") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * 100.0f + 14.0f) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * 100.0f * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")%";
                }
                else
                {
                    _message = TextLocalization.Language.text("cohtap008") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * 100.0f + 14.0f) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "%";
                }
                break;
            case 3:
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    _message = TextLocalization.Language.text("cohtap010") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 100) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "[-])" + TextLocalization.Language.text("cohtap011");
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    _message = TextLocalization.Language.text("cohtap010") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 100) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")" + TextLocalization.Language.text("cohtap011");
                }
                else
                {
                    _message = TextLocalization.Language.text("cohtap010") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 100) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + TextLocalization.Language.text("cohtap011");
                }
                break;
            case 4:
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    // (level × function + 40) × addition, the same base that Skill5 adds to
                    // m_DamageBuff, shown with a percent sign.
                    _message = TextLocalization.Language.text("cohtap013") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 40) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "[-])%";
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    _message = TextLocalization.Language.text("cohtap013") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 40) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")%";
                }
                else
                {
                    _message = TextLocalization.Language.text("cohtap013") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 40) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "%";
                }
                break;
            case 5:
                if ((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
                {
                    // (level × function + 15) × addition, the same base that Skill6 assigns to
                    // m_TouchCoin.
                    _message = TextLocalization.Language.text("cohtap015") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 15) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "([0044FF]+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "[-])" + TextLocalization.Language.text("cohtap016");
                }
                else if ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
                {
                    _message = TextLocalization.Language.text("cohtap015") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 15) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + "(+" + Mathf.Floor(((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) * HeroSkillForm.GetSkillFunction(i_SkillNumber) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + ")" + TextLocalization.Language.text("cohtap016");
                }
                else
                {
                    _message = TextLocalization.Language.text("cohtap015") + Mathf.Floor((HeroSkillForm.GetSkillLv(i_SkillNumber) * HeroSkillForm.GetSkillFunction(i_SkillNumber) + 15) * HeroSkillForm.instance.m_HeroAddition[i_SkillNumber]) + TextLocalization.Language.text("cohtap016");
                }
                break;
        }
        return _message;
    }

    /// <summary>
    /// Turns the slot on when given true and off when given false. Turning on shows the object and
    /// rebuilds the display from the stored state, resuming a cut-off countdown and dropping a buff
    /// whose coroutine is gone. Turning off first undoes, with fixed values, the shared changes
    /// that a running effect or buff of slots 1 to 5 made, then hides the object.
    /// </summary>
    public void SkillOrBuffStop(bool i_Value)
    {
        if (i_Value)
        {
            gameObject.SetActive(true);
            if (HeroSkillForm.GetSkillState(m_SkillNumber) == 0)
            {
                m_SkillIconUI.SetActive(false);
                m_CDMaskUI.SetActive(false);
                m_TimeTxtUI.SetActive(false);
                m_StartMaskUI.SetActive(false);
                m_BuffMaskUI.SetActive(false);
            }
            else if (HeroSkillForm.GetSkillState(m_SkillNumber) == 1)
            {
                m_SkillIconUI.SetActive(true);
                m_CDMaskUI.SetActive(false);
                m_TimeTxtUI.SetActive(false);
                m_StartMaskUI.SetActive(false);
                m_BuffMaskUI.SetActive(false);
            }
            else if (HeroSkillForm.GetSkillState(m_SkillNumber) == 2)
            {
                m_SkillIconUI.SetActive(true);
                NguiUtil.SetColor(m_TimeTxtUI, new Color(0.62f, 0.76f, 0.87f));
                m_TimeTxtUI.SetActive(true);
                m_CDMaskUI.SetActive(true);
                m_StartMaskUI.SetActive(false);
                m_BuffMaskUI.SetActive(false);
                // Handled as in SetSkill: the effect that was cut off is not resumed, and a full
                // reduced cooldown starts from now.
                if (!m_isCD)
                {
                    double _time = HeroSkillForm.GetCoolDown(m_SkillNumber) * CDTime(m_SkillNumber);
                    HeroSkillForm.instance.m_UsageTime[m_SkillNumber] = ZallaDexLogin.GameServer.ServerTime.AddSeconds(_time).ToString();
                    HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
                    StartCoroutine(SkillCDTime());
                }
            }
            else if (HeroSkillForm.GetSkillState(m_SkillNumber) == 3)
            {
                m_SkillIconUI.SetActive(true);
                m_CDMaskUI.SetActive(true);
                m_TimeTxtUI.SetActive(true);
                m_StartMaskUI.SetActive(false);
                m_BuffMaskUI.SetActive(false);
                // m_isCD true here means the countdown stopped along with the object, because
                // SkillCDTime never reached zero to clear it. It restarts from the stored end
                // time.
                if (m_isCD)
                {
                    StartCoroutine(SkillCDTime());
                }
            }
            else if (HeroSkillForm.GetSkillState(m_SkillNumber) == 4)
            {
                // The buff coroutine stopped along with the object, so its ending steps never ran.
                // They are repeated here, picking cooldown, ready or hidden in the same way as the
                // Buff endings.
                m_isBuff = false;
                if (m_isCD)
                {
                    HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 3;
                    m_SkillIconUI.SetActive(true);
                    m_CDMaskUI.SetActive(true);
                    m_TimeTxtUI.SetActive(true);
                    m_StartMaskUI.SetActive(false);
                    m_BuffMaskUI.SetActive(false);
                    StartCoroutine(SkillCDTime());
                }
                else if (HeroSkillForm.GetSkillLv(m_SkillNumber) > 0)
                {
                    HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 1;
                    m_SkillIconUI.SetActive(true);
                    m_CDMaskUI.SetActive(false);
                    m_TimeTxtUI.SetActive(false);
                    m_StartMaskUI.SetActive(false);
                    m_BuffMaskUI.SetActive(false);
                }
                else
                {
                    HeroSkillForm.instance.m_SkillState[m_SkillNumber] = 0;
                    m_SkillIconUI.SetActive(false);
                    m_CDMaskUI.SetActive(false);
                    m_TimeTxtUI.SetActive(false);
                    m_StartMaskUI.SetActive(false);
                    m_BuffMaskUI.SetActive(false);
                }
            }
        }
        else
        {
            // Only slots in the effect or buff state have shared changes to undo. A slot in
            // cooldown or ready changes nothing shared.
            if (HeroSkillForm.GetSkillState(m_SkillNumber) == 2 || HeroSkillForm.GetSkillState(m_SkillNumber) == 4)
            {
                if (m_SkillNumber == 0)
                {
                    //主要技能在戰鬥與非戰鬥都能使用 因此不該由戰鬥切換非戰鬥切掉
                }
                else if (m_SkillNumber == 1)
                {
                    GFXS _skill2 = ObjectPool.instance.GetObj<GFXS>("Skill2");
                    if (_skill2 != null)
                    {
                        _skill2.SetClose();
                    }
                    DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("Skill2");
                    // Only the panel is hidden; m_isBuff and the state are left for the state 4
                    // branch above to sort out on the next activation.
                    if (m_BuffSkill[0].activeInHierarchy)
                    {
                        m_BuffSkill[0].SetActive(false);
                    }
                }
                else if (m_SkillNumber == 2)
                {
                    // Set to a fixed 0.02 rather than reduced by this slot's share.
                    PxTapGameControl.instance.m_Crit = 0.02f;
                    if (m_BuffSkill[1].activeInHierarchy)
                    {
                        m_BuffSkill[1].SetActive(false);
                    }
                }
                else if (m_SkillNumber == 3)
                {
                    // Every pet entry is zeroed, not just lowered by the amount this slot added.
                    for (int i = 0; i < PxTapGameControl.instance.m_Pet.Length; ++i)
                    {
                        PetForm.instance.m_AsBuff[i] = 0;
                    }
                    if (m_BuffSkill[2].activeInHierarchy)
                    {
                        m_BuffSkill[2].SetActive(false);
                    }
                }
                else if (m_SkillNumber == 4)
                {
                    // Zeroed outright rather than reduced by the amount this slot added.
                    HeroForm.instance.m_DamageBuff = 0.0;
                    if (m_BuffSkill[3].activeInHierarchy)
                    {
                        m_BuffSkill[3].SetActive(false);
                    }
                }
                else if (m_SkillNumber == 5)
                {
                    // Zeroed, which also ends a value set by either Skill6 or Buff6.
                    PxTapGameControl.instance.m_TouchCoin = 0.0f;
                    if (m_BuffSkill[4].activeInHierarchy)
                    {
                        m_BuffSkill[4].SetActive(false);
                    }
                }
            }
            // Deactivating the object stops all its coroutines. Their ending steps do not run,
            // which is why the resets above are done by hand. The first skill winding up is left
            // running, as said above, so its burst still lands and the screen clears.
            if (m_SkillNumber != 0 || HeroSkillForm.GetSkillState(m_SkillNumber) != 2) gameObject.SetActive(false);
        }
    }
}
