/*
 * Runs one pooled creature on the field: its size, HP and reward, its Animator state, and the face
 * sprite shown over it. Init sizes it, caches its sprites and hides it. SetData picks boss, money
 * or normal, and Open takes a shared effect from ObjectPool and shows the object. Kanryou, Nigero,
 * Damage and Death then switch the pose and face through SetAnim and SetPhiz. These share three
 * flags: m_isKanryou, m_isPlayPhiz and m_isDamage. Update keeps the pooled effect at m_TonTonObj
 * while m_isKanryou is set and the server time is before the control's cutoff.
 */
using UnityEngine;
using System.Collections;

public class Bakemono : Actor {
    /// <summary>
    /// はけものタイプ
    /// </summary>
    public enum SheepBodyColor
    {
        Black = 0,// 黒
        While = 1,// 白
        Kaki = 2,// 柿
        Red = 3,// 赤
        Yellow = 4,// 黄色
    }
    public enum SheepState
    {
        Run = 0, // 走る
        Walk = 1,    // 歩く
        Feed = 2,    // 食べる
        Idel = 3,    // 静止
        Idel2 = 4, //静止
        Sleep = 5,  //寝る
        Shock = 6, // 驚く
    }
    /// <summary>
    /// 顔
    /// </summary>
    public enum SheepPhiz
    {
        Close = 0, // 何もなし
        Sleep = 1, //寝るフェイズ
        Heart = 2, //ハート
        Sad = 3, // 悲しい
        Phiz01 = 4,
        Phiz02 = 5,
        Phiz03 = 6,
        Phiz04 = 7,
        Phiz05 = 8,
        Phiz06 = 9,
        Phiz07 = 10,
        Phiz08 = 11,
        Phiz09 = 12,
        Phiz10 = 13,
        Phiz11 = 14,
        Phiz12 = 15,
    }

    #region 変数

    /// <summary>
    /// お金バケモノかどうか
    /// </summary>
    public bool m_isMoneybakemono = false;
    /// <summary>
    /// バケモノのサイズ
    /// </summary>
    public Vector3 m_NormalSize;
    /// <summary>
    /// ボスバケモノかどうか
    /// </summary>
    public bool m_isBoss = false;
    /// <summary>
    /// バケモノのサイズ
    /// </summary>
    public Vector3 m_BossSize;

    public float m_BossAttackProbability;

    /// <summary>
    /// バケモノのヒットポイント
    /// </summary>
    public double m_HP;

    /// <summary>
    /// バケモノを倒すと得られる換金通貨
    /// </summary>
    public double m_Money;

    /// <summary>
    /// 死ぬエフェクトの座標
    /// </summary>
    public Vector3 m_FixedPos;

    /// <summary>
    /// はけものの色
    /// </summary>
    public SheepBodyColor m_BodyColor = SheepBodyColor.Yellow;

    /// <summary>
    /// 羊のトントンオブジェクト
    /// </summary>
    public GameObject m_TonTonObj;
    /// <summary>
    /// 毛の色
    /// </summary>
    public Color m_HairColor = Color.white;

    /// <summary>
    /// アニメーター
    /// </summary>
    public Animator m_SA;
    /// <summary>
    /// Init gathers every SpriteRenderer under this object into m_Renderers, and SetSheepAlphaCurve
    /// fades those renderers.
    /// </summary>
    public GameObject m_SheepObj;
    /// <summary>
    /// 顔
    /// </summary>
    public SpriteRenderer m_PhizObj;

    /// <summary>
    /// By default the curve goes in a straight line from 0 to 1, so a timer of 0.25 gives an alpha
    /// of 0.25.
    /// </summary>
    public AnimationCurve m_AlphaCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));

    /// <summary>
    /// Starts as Idel, so a SetAnim(Idel) that comes before any other state returns early and
    /// leaves the Animator bools as they are.
    /// </summary>
    private SheepState m_State = SheepState.Idel;

    /// <summary>
    /// Starts as Sleep rather than Close, so the first SetPhiz(Close), which Init makes through
    /// Close, really hides the face object.
    /// </summary>
    private SheepPhiz m_Phiz = SheepPhiz.Sleep;

    /// <summary>
    /// Damage sets this, and Nigero and Death clear it. Other code reads it through
    /// GetSheepIsDamage.
    /// </summary>
    private bool m_isDamage = false;

    /// <summary>
    /// True while PlayPhizC is running. PlayPhiz reads it to refuse a second reaction.
    /// </summary>
    private bool m_isPlayPhiz = false;

    /// <summary>
    /// Kanryou sets this, and a tap in Damage, Nigero or Death clears it. While it is true, Update
    /// drives m_TonEffect and PlayPhiz may start a new reaction over a running one.
    /// </summary>
    private bool m_isKanryou = false;

    /// <summary>
    /// Holds a copy of m_FixedPos taken in Init. Death places the death particle here, not at the
    /// transform.
    /// </summary>
    private Vector3 m_Effect = new Vector3();

    /// <summary>
    /// Open takes this from ObjectPool under the key "TonTon". Close keeps the reference, so
    /// closing it later still works on the same instance.
    /// </summary>
    private GFXS m_TonEffect;

    private SpriteRenderer[] m_Renderers;
    #endregion

    /// <summary>
    /// Only acts while the pose is active. Before
    /// PxTapGameControl.m_CashSkillBakemonoTonTonOverTime, it opens the effect at m_TonTonObj every
    /// frame. After that time, it closes the effect if it is still active.
    /// </summary>
    void Update()
    {
        
        if (m_TonEffect != null && m_isKanryou)
        {
            if (ZallaDexLogin.GameServer.ServerTime < PxTapGameControl.instance.m_CashSkillBakemonoTonTonOverTime) {

                if (m_TonEffect != null && m_TonEffect.gameObject.activeSelf){
                    m_TonEffect.SetOpen(GetTonTonPosition());
                }else if(m_TonEffect != null && !m_TonEffect.gameObject.activeSelf){
                    m_TonEffect.SetOpen(GetTonTonPosition());
                }
            }else{
                if(m_TonEffect != null && m_TonEffect.gameObject.activeSelf){
                    m_TonEffect.SetClose();
                }
            }
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init() {
        // The flag may have been left by the inspector or by an earlier SetData, and SetData sets
        // the scale again later.
        if (m_isBoss) {
            transform.localScale = m_BossSize;
        }else{
            transform.localScale = m_NormalSize;
        }
        // Copied once here, so a change to m_FixedPos after Init does not move the death particle.
        m_Effect = m_FixedPos;
        // Must run before any call to SetSheepAlphaCurve, which loops over this array.
        m_Renderers = m_SheepObj.GetComponentsInChildren<SpriteRenderer>();
        // Leaves the object inactive, with the Idel pose and no face, until Open is called.
        Close();
    }

    /// <summary>
    /// i_Type 2 is a boss and 1 is a money monster. Any other value is a normal sheep, so a pooled
    /// sheep drops an earlier money or boss flag.
    /// </summary>
    public void SetData(int i_Type, double i_hp, double i_money)
    {
        if (i_Type == 2) {
            transform.localScale = m_BossSize;
            m_isBoss = true;
            m_isMoneybakemono = false;
        }else{
            transform.localScale = m_NormalSize;
            if (i_Type == 1) {
                m_isMoneybakemono = true;
            }else{
                m_isMoneybakemono = false;
            }
            m_isBoss = false;
        }
        m_HP = i_hp;
        m_Money = i_money;
    }

    /// <summary>
    /// 無効
    /// </summary>
    public void Close() {
        // The pose and face are reset before the object is deactivated, so a pooled creature is
        // reused in a neutral state.
        SetAnim(SheepState.Idel);

        SetPhiz(SheepPhiz.Close);

        if (m_TonEffect != null) {
            m_TonEffect.SetClose();
        }

        // Deactivating also stops any running PlayPhizC coroutine. In that case m_isPlayPhiz stays
        // as it was unless Nigero or Death clears it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 有効
    /// </summary>
    public void Open() {
        // Takes an effect from the pool on every Open and replaces any earlier reference.
        m_TonEffect = ObjectPool.instance.GetObj<GFXS>("TonTon");
        // m_TonTonObj is only checked for null here. GetTonTonPosition, which Update and Damage
        // use, reads it without a check.
        if (ZallaDexLogin.GameServer.ServerTime < PxTapGameControl.instance.m_CashSkillBakemonoTonTonOverTime && m_TonTonObj != null) {
            m_TonEffect.SetClose();
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 逃げる時のアニメ・顔のメソッド
    /// </summary>
    public void Nigero() {
        // Closes the effect before the run pose. Clearing m_isKanryou below stops Update from
        // opening it again.
        if (m_TonEffect != null && m_TonEffect.gameObject.activeSelf) {
            m_TonEffect.SetClose();
        }
        SetAnim(SheepState.Run);

        SetPhiz(SheepPhiz.Close);

        // All three flags are cleared, so after the run the next tap starts a fresh reaction.
        m_isDamage = false;
        m_isPlayPhiz = false;
        m_isKanryou = false;
    }

    /// <summary>
    /// 登場時のアニメ・顔のメソッド
    /// </summary>
    public void Kanryou() {
        // Random.Range on ints leaves out the upper bound, so _state is 0, 1 or 2. That gives a
        // one in three chance of the sleep pose with the sleep face.
        int _state = Random.Range(0, 3);
        if (_state == 0) {
            SetAnim(SheepState.Sleep);
            SetPhiz(SheepPhiz.Sleep);
        }else{
            if (_state == 1) {
                SetAnim(SheepState.Idel2);
            }else{
                SetAnim(SheepState.Feed);
            }

            // A second roll, from 0 to 6, picks one of Phiz01 to Phiz07, each with a one in seven
            // chance. Every value is covered, so a face is always set.
            _state = Random.Range(0, 7);
            if (_state == 0) {
                SetPhiz(SheepPhiz.Phiz01);
            }else if (_state == 1) {
                SetPhiz(SheepPhiz.Phiz02);
            }else if (_state == 2) {
                SetPhiz(SheepPhiz.Phiz03);
            }else if (_state == 3) {
                SetPhiz(SheepPhiz.Phiz04);
            }else if (_state == 4) {
                SetPhiz(SheepPhiz.Phiz05);
            }else if (_state == 5) {
                SetPhiz(SheepPhiz.Phiz06);
            }else if (_state == 6) {
                SetPhiz(SheepPhiz.Phiz07);
            }
        }

        // Once this is set, Update starts driving the effect and PlayPhiz may interrupt a reaction
        // that is still playing.
        m_isKanryou = true;
    }

    /// <summary>
    /// 死ぬ時のアニメ・顔のメソッド
    /// </summary>
    public void Death() {
        // Random.Range(0, 100) gives 0 to 99, so 65 of the 100 values play the sound, a 65%
        // chance.
        if (Random.Range(0, 100) < 65) {
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Touchmoney");//お金拾う音
        }

        m_isDamage = false;
        m_isPlayPhiz = false;
        m_isKanryou = false;
        // Close deactivates the object, but the transform is still readable. The particle and the
        // sheep below still use this position and scale.
        Close();
        // The particle is placed at m_Effect, the Init copy of m_FixedPos.
        GFX _particle = ObjectPool.instance.GetObj<GFX>("BakemonoDeath");
        if (_particle != null) {
            _particle.Setup(m_Effect);
        }

        NakeSheep _Sheep =null;

        // The NakeSheep pool key follows m_BodyColor. A value outside the five cases leaves _Sheep
        // null, and nothing is spawned.
        switch (m_BodyColor) {
        case SheepBodyColor.Black:
            _Sheep = ObjectPool.instance.GetObj<NakeSheep>("NakeSheepB");
            break;
        case SheepBodyColor.While:
            _Sheep = ObjectPool.instance.GetObj<NakeSheep>("NakeSheepW");
            break;
        case SheepBodyColor.Kaki:
            _Sheep = ObjectPool.instance.GetObj<NakeSheep>("NakeSheepK");
            break;
        case SheepBodyColor.Red:
            _Sheep = ObjectPool.instance.GetObj<NakeSheep>("NakeSheepR");
            break;
        case SheepBodyColor.Yellow:
            _Sheep = ObjectPool.instance.GetObj<NakeSheep>("NakeSheepY");
            break;
        }

        if (_Sheep != null) {
            // Passing localScale lets the spawned sheep match the boss or normal size that SetData
            // set.
            _Sheep.Open(transform.position, transform.localScale);
        }
    }

    /// <summary>
    /// ダメージを受けた時
    /// </summary>
    /// <param name="i_SourceofDamage">攻撃番号（タッチは０）</param>
    /// <param name="i_Damage">攻撃力</param>
    /// <param name="i_CriticalStrikeMultiple">クリティカル倍率</param>
    /// <param name="i_isCriticalStrike">クリティカルかどうか</param>
    /// <param name="i_isTonTon">特殊攻撃</param>
    /// <param name="i_isNewAttackTouch">タップスキル</param>
    /// <param name="i_isNewAttackSlide">スライドスキル</param>
    public void Damage(int i_SourceofDamage,double i_Damage,float i_CriticalStrikeMultiple,bool i_isCriticalStrike = false,bool i_isTonTon = false,bool i_isNewAttackTouch = false,bool i_isNewAttackSlide = false) {
        // On a boss, the pet bonus is read as a percentage. With a damage of 100, a multiple of 2
        // and a bonus of 50, HP drops by 100 × 2 × 1.5 = 300. HP is not clamped and can go below
        // zero.
        if (m_isBoss) {
            m_HP -= i_Damage * i_CriticalStrikeMultiple * (1 + PetForm.GetPetSkillBossDamage() / 100f);
        }else{
            m_HP -= i_Damage * i_CriticalStrikeMultiple;
        }

        // Set for every source, while the reaction, effects and float text below run only when the
        // source is 0.
        m_isDamage = true;

        // Source 0 is a touch, as the parameter doc says. Any other source only lowers HP.
        if (i_SourceofDamage == 0) {
            PlayPhiz();
            // After a tap, Update stops opening or closing the shared effect, so it stays in
            // whatever state it is in now.
            m_isKanryou = false;
            GFX _particle = null;
            TouchTap _TouchEffect = null;

            if (i_isTonTon == true) {
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("TouchTonTon");//タッチ音

                _particle = ObjectPool.instance.GetObj<GFX>("Touch_Ton");
                if (_particle != null) {
                    _particle.Setup(GetTonTonPosition());
                }
            }

            // Before the cash-skill cutoff, the long-tap effect is used. If it is already active,
            // its OnEnable runs again rather than SetOpen.
            if (ZallaDexLogin.GameServer.ServerTime < PxTapGameControl.instance.m_CashSkillTouchOverTime) {
                _TouchEffect = ObjectPool.instance.GetObj<TouchTap>("Touch_TapLong");
                if (_TouchEffect != null) {
                    // Hero skill 2 in state 2 or 4 enlarges the tap effect to 1.5. Otherwise the
                    // scale is reset to one, because the pooled instance may keep an earlier
                    // scale.
                    if (HeroSkillForm.GetSkillState(2) == 2 || HeroSkillForm.GetSkillState(2) == 4) {
                        _TouchEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    }else{
                        _TouchEffect.transform.localScale = Vector3.one;
                    }
                    if (_TouchEffect.gameObject.activeInHierarchy) {
                        _TouchEffect.OnEnable();
                    }else{
                        _TouchEffect.SetOpen(GetRangePosition());
                    }
                }
            }else{
                _TouchEffect = ObjectPool.instance.GetObj<TouchTap>("Touch_Tap");
                if (_TouchEffect != null) {
                    if (HeroSkillForm.GetSkillState(2) == 2 || HeroSkillForm.GetSkillState(2) == 4) {
                        _TouchEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    }else{
                        _TouchEffect.transform.localScale = Vector3.one;
                    }
                    _TouchEffect.SetOpen(GetRangePosition());
                }
            }

            // The branches are checked in order and the first match wins. The value shown is
            // i_Damage times the multiple, without the boss pet bonus. Any other mix of flags
            // falls through to the normal style.
            if (i_isTonTon && i_isCriticalStrike && i_isNewAttackTouch == false && i_isNewAttackSlide == false) {
                // 特殊攻撃だけ
                FloatTextPanel.FloatShow(ACValue.instance.SetString(i_Damage * i_CriticalStrikeMultiple), 40, 4, new Vector3(0, 500, 0), 0.9f, 1f);
            }else if (i_isTonTon == false && i_isCriticalStrike && i_isNewAttackTouch && i_isNewAttackSlide == false) {
                // タップスキル
                FloatTextPanel.FloatShow(ACValue.instance.SetString(i_Damage * i_CriticalStrikeMultiple), 40, 5, new Vector3(0, 500, 0), 0.9f, 1f);
            }else if (i_isTonTon == false && i_isCriticalStrike && i_isNewAttackTouch == false && i_isNewAttackSlide) {
                // スライドスキル
                FloatTextPanel.FloatShow(ACValue.instance.SetString(i_Damage * i_CriticalStrikeMultiple), 40, 6, new Vector3(0, 500, 0), 0.9f, 1f);

            }else if (i_isTonTon && i_isCriticalStrike == false && i_isNewAttackTouch == false && i_isNewAttackSlide == false) {
                // 特殊攻撃だけ
                FloatTextPanel.FloatShow(ACValue.instance.SetString(i_Damage * i_CriticalStrikeMultiple), 25, 4, new Vector3(0, 500, 0), 1.1f, 1.5f);
            }else if (i_isTonTon == false && i_isCriticalStrike && i_isNewAttackTouch == false && i_isNewAttackSlide == false) {
                // クリティカル出てたら
                FloatTextPanel.FloatShow(ACValue.instance.SetString(i_Damage * i_CriticalStrikeMultiple), 30, (HeroSkillForm.GetSkillState(4) == 2 || HeroSkillForm.GetSkillState(4) == 4) ? 7 : 0, new Vector3(0, 500, 0), 1f, 1f);
            }else {
                // 通常
                FloatTextPanel.FloatShow(ACValue.instance.SetString(i_Damage * i_CriticalStrikeMultiple), 20, (HeroSkillForm.GetSkillState(4) == 2 || HeroSkillForm.GetSkillState(4) == 4) ? 7 : 0, new Vector3(0, 500, 0), 1.2f, 2f);
            }

        }
    }

    public void PlayPhiz() {
        // A reaction in progress blocks a new one, unless the pose is active. In that case a
        // second coroutine can start alongside the first.
        if (m_isPlayPhiz && m_isKanryou == false) {
            return;
        }

        StartCoroutine(PlayPhizC());
    }
        
    /// <summary>
    /// m_isPlayPhiz is set while the reaction plays and cleared at its end, so the next tap can
    /// start a new one.
    /// </summary>
    IEnumerator PlayPhizC() {
        // Set first, so a PlayPhiz made during the waits below is refused.
        m_isPlayPhiz = true;

        // An int roll from 0 to 6 picks one of seven pose and face pairs, each with a one in seven
        // chance.
        int _state = Random.Range(0, 7);
        if (_state == 0) {
            SetAnim(SheepState.Idel2);
            SetPhiz(SheepPhiz.Phiz08);
        }else if (_state == 1) {
            SetAnim(SheepState.Feed);
            SetPhiz(SheepPhiz.Phiz09);
        }else if (_state == 2) {
            SetAnim(SheepState.Idel);
            SetPhiz(SheepPhiz.Phiz10);
        }else if (_state == 3) {
            SetAnim(SheepState.Feed);
            SetPhiz(SheepPhiz.Phiz11);
        }else if (_state == 4) {
            SetAnim(SheepState.Run);
            SetPhiz(SheepPhiz.Phiz12);
        }else if (_state == 5) {
            SetAnim(SheepState.Idel);
            SetPhiz(SheepPhiz.Sad);
        }else if (_state == 6) {
            SetAnim(SheepState.Feed);
            SetPhiz(SheepPhiz.Heart);
        }

        // The reaction holds for 3.5 seconds whatever happens in the meantime.
        yield return new WaitForSeconds(3.5f);

        // If Kanryou ran during the wait, its pose is kept and the lock is released at once.
        // Otherwise the face is hidden and the Idel pose is held 1.5 seconds more, 5 seconds in
        // all.
        if (m_isKanryou == false) {
            SetPhiz(SheepPhiz.Close);
            SetAnim(SheepState.Idel);
            yield return new WaitForSeconds(1.5f);
        }
        // Not reached if the object is deactivated during a wait, because that stops the
        // coroutine.
        m_isPlayPhiz = false;
    }

    public Vector3 SheepCameraToScreenCamera()
    {
        // Only x and y are divided by the sheep camera's orthographic size, and z is kept. With x
        // = 3 and a size of 5, x becomes 0.6.
        Vector3 _pos = transform.position;
        _pos.x /= PxTapGameControl.instance.m_SheepCamera.orthographicSize;
        _pos.y /= PxTapGameControl.instance.m_SheepCamera.orthographicSize;
        return _pos;
    }

    private Vector3 GetTonTonPosition() {
        // Has no null check. m_TonTonObj must be set before Update or a ton-ton tap calls this.
        return m_TonTonObj.transform.position;
    }

    public Vector3 GetRangePosition() {
        // Each axis gives a uniform offset within half the hitbox size. A size of 2 by 4 gives x
        // in [-1, 1] and y in [-2, 2].
        float _x = Random.Range(-(hitbox.Size.x / 2.0f), hitbox.Size.x / 2.0f);
        float _y = Random.Range(-(hitbox.Size.y / 2.0f), hitbox.Size.y / 2.0f);

        // The point is the hitbox centre moved to the transform, plus the offset. The two-argument
        // Vector3 sets z to 0.
        return new Vector3(transform.position.x + hitbox.Center.x + _x, transform.position.y + hitbox.Center.y + _y);
    }

    public bool GetSheepIsPhiz {
        get {
            return m_isPlayPhiz;
        }
    }

    public bool GetSheepIsDamage {
        get {
            return m_isDamage;
        }
    }

    /// <summary>
    /// 消える時のアニメーション
    /// </summary>
    public void SetSheepAlphaCurve(float _Timer) {
        // Needs Init to have filled m_Renderers. RGB is forced to white, so any tint is replaced
        // and only the alpha comes from the curve.
        foreach (SpriteRenderer i in m_Renderers) {
            i.color = new Color(1f, 1f, 1f, m_AlphaCurve.Evaluate(_Timer));
        }
    }

    public void SetAnim(SheepState i_State) {
        // A repeated state returns early, so calling this every frame does not reset the Animator
        // bools.
        if (m_State == i_State) {
            return;
        }

        switch (i_State) {
        case SheepState.Run:
            m_SA.SetBool("run", true);
            m_SA.SetBool("walk", false);
            m_SA.SetBool("feed", false);
            m_SA.SetBool("static2", false);
            m_SA.SetBool("couch", false);
            m_SA.SetBool("shock", false);
            break;
        case SheepState.Walk:
            m_SA.SetBool("run", false);
            m_SA.SetBool("walk", true);
            m_SA.SetBool("feed", false);
            m_SA.SetBool("static2", false);
            m_SA.SetBool("couch", false);
            m_SA.SetBool("shock", false);
            break;
        case SheepState.Feed:
            m_SA.SetBool("run", false);
            m_SA.SetBool("walk", false);
            m_SA.SetBool("feed", true);
            m_SA.SetBool("static2", false);
            m_SA.SetBool("couch", false);
            m_SA.SetBool("shock", false);
            break;
        // Idel clears all six bools, the same as the default case, so the Animator falls back to
        // whatever state it reaches with none of them set.
        case SheepState.Idel:
            m_SA.SetBool("run", false);
            m_SA.SetBool("walk", false);
            m_SA.SetBool("feed", false);
            m_SA.SetBool("static2", false);
            m_SA.SetBool("couch", false);
            m_SA.SetBool("shock", false);
            break;
        case SheepState.Idel2:
            m_SA.SetBool("run", false);
            m_SA.SetBool("walk", false);
            m_SA.SetBool("feed", false);
            m_SA.SetBool("static2", true);
            m_SA.SetBool("couch", false);
            m_SA.SetBool("shock", false);
            break;
        case SheepState.Sleep:
            m_SA.SetBool("run", false);
            m_SA.SetBool("walk", false);
            m_SA.SetBool("feed", false);
            m_SA.SetBool("static2", false);
            m_SA.SetBool("couch", true);
            m_SA.SetBool("shock", false);
            break;
        case SheepState.Shock:
            m_SA.SetBool("run", false);
            m_SA.SetBool("walk", false);
            m_SA.SetBool("feed", false);
            m_SA.SetBool("static2", false);
            m_SA.SetBool("couch", false);
            m_SA.SetBool("shock", true);
            break;
        default:
            m_SA.SetBool("run", false);
            m_SA.SetBool("walk", false);
            m_SA.SetBool("feed", false);
            m_SA.SetBool("static2", false);
            m_SA.SetBool("couch", false);
            m_SA.SetBool("shock", false);
            break;
        }
        // Stored only after the bools are written, so the early-return check matches what the
        // Animator was last given.
        m_State = i_State;
    }

    public void SetPhiz(SheepPhiz i_Phiz) {
        // A repeated face returns early, so the sprite is not loaded again each time.
        if (m_Phiz == i_Phiz) {
            return;
        }

        switch (i_Phiz) {
        case SheepPhiz.Close: // 何もなし
            // Only hides the object. The old sprite stays, and the next face assigns a new one
            // before showing it.
            m_PhizObj.gameObject.SetActive(false);
            break;
        case SheepPhiz.Sleep: //寝るフェイズ
            // Each face change loads its sprite again by path through Resources.Load.
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx04");
            break;
        case SheepPhiz.Heart: //ハート
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx_heart");
            break;
        case SheepPhiz.Sad: // 悲しい
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx_sad");
            break;
        case SheepPhiz.Phiz01:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx05");
            break;
        case SheepPhiz.Phiz02:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx06");
            break;
        case SheepPhiz.Phiz03:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx07");
            break;
        case SheepPhiz.Phiz04:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx08");
            break;
        case SheepPhiz.Phiz05:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx10");
            break;
        case SheepPhiz.Phiz06:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx11");
            break;
        case SheepPhiz.Phiz07:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx12");
            break;
        case SheepPhiz.Phiz08:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx13");
            break;
        case SheepPhiz.Phiz09:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx14");
            break;
        case SheepPhiz.Phiz10:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx15");
            break;
        case SheepPhiz.Phiz11:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx16");
            break;
        case SheepPhiz.Phiz12:
            m_PhizObj.sprite = Resources.Load<Sprite>("SVN_Art_PNG/Phiz/izx17");
            break;
        default:
            m_PhizObj.gameObject.SetActive(false);
            break;
        }
        // Every face other than Close turns the object back on. This includes the default branch,
        // which hides it first and then shows it again with the sprite unchanged.
        if (i_Phiz != SheepPhiz.Close) {
            m_PhizObj.gameObject.SetActive(true);
        }
        m_Phiz = i_Phiz;
    }

}
