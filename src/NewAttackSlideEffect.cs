/*
 * Shows a slide target with a countdown and turns a press-drag-release on it into a slide attack.
 * Setup places and rotates it, picks a time limit and starts StartUp, which counts down and hides
 * it when time runs out. OnPress checks that the drag was long enough and ended near m_Aims before
 * charging or calling Damage. Damage scales the hit by HeroForm.instance.m_SlideAttackState. The
 * timeout, Damage and charge paths set PxTapGameControl.instance.m_NewAttackSlideEffectMax to 0 as
 * the object hides.
 */
using UnityEngine;
using System.Collections;

public class NewAttackSlideEffect : MonoBehaviour {
    public float      m_Distance;
    public GameObject m_Aims;
    public GameObject m_To;

    /// <summary>
    /// Parallel tables indexed by m_ChooseTime: seconds allowed and, at tier 3 only, a damage
    /// factor. Index 1 gives 1 s and 110 × 10 = 1100.
    /// </summary>
    private float[]   m_TimeLimit = new float[] { 5f, 1f, 1.5f, };
    private float[]   m_DamageBasu = new float[] { 1f, 10f, 3f, };

    private Vector3   m_StartPos;
    private float     m_Angle;
    private int       m_ChooseTime = 0;

    public void Setup(Vector3 position)
    {
        // Fades the effect text as the camera zooms out: alpha = 1 − (orthographicSize − 6.5) /
        // 18.5, so size 6.5 gives 1 and size 25 gives 0.
        NguiUtil.SetColor(FloatTextPanel.instance.m_EffectTxt, new Color(1f, 0.6f, 0f, 1f - (PxTapGameControl.instance.m_SheepCamera.orthographicSize - 6.5f) / 18.5f));
        this.transform.position = position;
        m_To.transform.localScale = Vector3.one;
        // Chooses a 90-degree range of z rotation from the side of x = 0 and y = 0.55 the position
        // is on. A position exactly on either line matches no branch and keeps the previous
        // m_Angle.
        if (this.transform.position.x > 0 && this.transform.position.y > 0.55f)
        {
            m_Angle = Random.Range(180f, 270f);
        }
        else if (this.transform.position.x < 0 && this.transform.position.y > 0.55f)
        {
            m_Angle = Random.Range(270f, 360f);
        }
        else if (this.transform.position.x > 0 && this.transform.position.y < 0.55f)
        {
            m_Angle = Random.Range(90f, 180f);
        }
        else if (this.transform.position.x < 0 && this.transform.position.y < 0.55f)
        {
            m_Angle = Random.Range(0f, 90f);
        }
        this.transform.localEulerAngles = new Vector3(0f, 0f, m_Angle);
        // Dividing by 57.29577 converts degrees to radians for startRotation3D; both particle
        // rotations are offset by this object's own rotation.
        m_To.GetComponent<ParticleSystem>().startRotation3D = (new Vector3(0f, 0f, 45f) - this.transform.localEulerAngles) / 57.29577f;
        m_Aims.GetComponent<ParticleSystem>().startRotation3D = -(this.transform.localEulerAngles / 57.29577f);
        // Distance OnPress requires the converted drag length to reach.
        m_Distance = Vector3.Distance(this.transform.position, m_Aims.transform.position);
        // Only tier 3 randomizes among all three limits; otherwise index 0 gives 5 s.
        if (HeroForm.instance.m_SlideAttackState == 3)
            m_ChooseTime = Random.Range(0, m_TimeLimit.Length);
        else
            m_ChooseTime = 0;

        this.gameObject.SetActive(true);
        FloatTextPanel.EffectTxtShow(m_TimeLimit[m_ChooseTime] + "s", 24, FloatTextPanel.instance.m_EffectTxt.color, this.transform.position);
        StartCoroutine(StartUp());
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
        FloatTextPanel.EffectTxtClose();
    }

    IEnumerator StartUp()
    {
        // After a 0.5 s delay the counter drops 0.1 every 0.1 s, e.g. a 1 s limit shows 0.9 down
        // to 0.0; Mathf.Max keeps the display from going negative.
        yield return new WaitForSeconds(0.5f);
        float _time = m_TimeLimit[m_ChooseTime];
        while (_time > 0)
        {
            _time -= 0.1f;
            FloatTextPanel.EffectTxtSet(Mathf.Max(_time,0f).ToString("0.0") + "s", 24);
            yield return new WaitForSeconds(0.1f);
        }
        FloatTextPanel.EffectTxtClose();
        PxTapGameControl.instance.m_NewAttackSlideEffectMax = 0;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// On press it records the pointer and enlarges m_To. On release the pixel drag is scaled by
    /// 0.0015625 (1/640) and 0.05 is added, e.g. 400 px gives 0.675. It succeeds if that reaches
    /// m_Distance and the release point lies within 0.15 world units of m_Aims.
    /// </summary>
    void OnPress(bool _state)
    {
        if (PxTapGameControl.instance.m_NowBakemono == null) return;
        if (!PxTapGameControl.instance.m_TouchPanel.activeInHierarchy) return;
        if (_state)
        {
            m_To.transform.localScale = new Vector3(3f, 3f, 3f);
            m_StartPos = Input.mousePosition;
        }
        else
        {
            float _to = Vector3.Distance(m_StartPos, Input.mousePosition) * 0.0015625f + 0.05f;
            float _distance = Vector3.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), m_Aims.transform.position);
            if (_to >= m_Distance && _distance <= 0.15f)
            {
                FloatTextPanel.EffectTxtClose();
                // Tier 1 charges: each success adds one to m_NewAttackSlideEnergy and plays a
                // small burst, and the fifth calls Damage and resets the energy. Other tiers hit
                // at once.
                if (HeroForm.instance.m_SlideAttackState == 1)
                {
                    PxTapGameControl.instance.m_NewAttackSlideEnergy = (int)PxTapGameControl.instance.m_NewAttackSlideEnergy + 1;
                    if ((int)PxTapGameControl.instance.m_NewAttackSlideEnergy == 5)
                    {
                        Damage();
                        PxTapGameControl.instance.m_NewAttackSlideEnergy = 0;
                    }
                    else
                    {
                        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("NasE");
                        GFX _boom = ObjectPool.instance.GetObj<GFX>("SlideAttackBoom");
                        if (_boom != null) _boom.Setup(m_Aims.transform.position);
                        PxTapGameControl.instance.m_NewAttackSlideEffectMax = 0;
                        PxTapGameControl.instance.m_NewAttackSlideShowTime = 5f;
                        this.gameObject.SetActive(false);
                    }
                }else
                {
                    Damage();
                }
            }
            else
            {
                // A failed slide restores the normal size of m_To.
                m_To.transform.localScale = Vector3.one;
            }
        }

    }

    /// <summary>
    /// The object hides and frees its slot before the monster check, so it ends even when there is
    /// nothing to hit. The multiplier by tier is 0→1, 1→500, 2→105, 3→110 ×
    /// m_DamageBasu[m_ChooseTime]. The new HP is copied to m_BossHP and passed to BakemonoisDeath.
    /// </summary>
    public void Damage()
    {
        PxTapGameControl.instance.m_NewAttackSlideEffectMax = 0;
        this.gameObject.SetActive(false);
        if (PxTapGameControl.instance.m_NowBakemono == null) return;
        float _damagebasu = 1f;
        if (HeroForm.instance.m_SlideAttackState == 0)
        {
            _damagebasu = 1f;
        }
        else if (HeroForm.instance.m_SlideAttackState == 1)
        {
            _damagebasu = 500f;
        }
        else if (HeroForm.instance.m_SlideAttackState == 2)
        {
            _damagebasu = 105f;
        }
        else if (HeroForm.instance.m_SlideAttackState == 3)
        {
            _damagebasu = 110f * m_DamageBasu[m_ChooseTime];
        }
        PxTapGameControl.instance.m_NowBakemono.Damage(0, HeroForm.instance.GetAllTouchDamage(), _damagebasu, true, false, false, true);
        PxTapGameControl.instance.m_BossHP = PxTapGameControl.instance.m_NowBakemono.m_HP;
        PxTapGameControl.instance.BakemonoisDeath(PxTapGameControl.instance.m_BossHP);
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("NasBoom");
        GFX _effect = null;
        if (HeroForm.instance.m_SlideAttackState == 1 || HeroForm.instance.m_SlideAttackState == 2)
        {
            _effect = ObjectPool.instance.GetObj<GFX>("NewAttackChopped");
        }else if (HeroForm.instance.m_SlideAttackState == 3)
        {
            _effect = ObjectPool.instance.GetObj<GFX>("NewAttackChopped");
        }
        if (_effect != null) _effect.Setup(PxTapGameControl.instance.m_NowBakemono.transform.position);
    }
}
