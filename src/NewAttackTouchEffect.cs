/*
 * Drives a touch-charged orb that grows as PxTapGameControl.instance.m_NewAttackTouchCount rises
 * to 20 and then flies at the current monster. Setup spawns it at scale 0.5 with its collider off.
 * Each Update turns it toward the monster until it attacks. At 20 touches tier 1 attacks
 * automatically; other tiers enable the collider and wait for OnMouseDown. AttackAnimation moves
 * the orb to the monster and calls Damage, which decrements m_NewAttackTouchEffectMax and applies
 * damage scaled by HeroForm.instance.m_TouchAttackState.
 */
using UnityEngine;
using System.Collections;

public class NewAttackTouchEffect : MonoBehaviour {
    /// <summary>
    /// Remaining lifetime before the orb expires uncharged; m_TouchCount is the last touch count
    /// seen, used by tier 2 to refresh it.
    /// </summary>
    private float m_ActiveTime = 0f;
    private int m_TouchCount = 0;

    /// <summary>
    /// m_isEnough stops growth and expiry once charged; m_isAttack stops the facing updates once
    /// the flight begins.
    /// </summary>
    private bool  m_isEnough = false;
    private bool  m_isAttack = false;

    public Spine.Unity.SkeletonAnimation m_Spin;

    void Update()
    {
        // Same zoom fade as the slide effect: alpha 1 at orthographic size 6.5, 0 at 25.
        m_Spin.skeleton.SetColor(new Color(1f, 1f, 1f, 1f - (PxTapGameControl.instance.m_SheepCamera.orthographicSize - 6.5f) / 18.5f));
        if (!m_isAttack)
            SetAngles();
        if (m_isEnough) return;
        // Growth is count / 20 × 0.5, e.g. 10 touches give 0.25 and a scale of 0.75; 20 touches
        // give 1.0.
        float _growth = (float)PxTapGameControl.instance.m_NewAttackTouchCount / 20f * 0.5f;
        this.transform.localScale = new Vector3(0.5f + _growth, 0.5f + _growth, 0.5f+_growth);
        if ((int)PxTapGameControl.instance.m_NewAttackTouchCount >= 20)
        {
            m_isEnough = true;
            m_Spin.AnimationName = "anim02";
            if (HeroForm.instance.m_TouchAttackState == 1)
            {
                m_isAttack = true;
                StartCoroutine(AttackAnimation());
            }else
            {
                // The count restarts and the collider turns on, so the full orb waits for a click;
                // because m_isEnough is now true it no longer expires.
                PxTapGameControl.instance.m_NewAttackTouchCount = 0;
                this.GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            m_ActiveTime -= Time.deltaTime;
            // At tier 2, each frame in which the count has risen since last seen resets the
            // lifetime to 5 s.
            if (HeroForm.instance.m_TouchAttackState == 2 && (int)PxTapGameControl.instance.m_NewAttackTouchCount > m_TouchCount)
            {
                m_TouchCount = (int)PxTapGameControl.instance.m_NewAttackTouchCount;
                m_ActiveTime = 5f;
            }
            // Tier 3 never expires here. Expiring frees a slot in m_NewAttackTouchEffectMax and
            // clears the touch count.
            if (m_ActiveTime <= 0f && HeroForm.instance.m_TouchAttackState < 3)
            {
                PxTapGameControl.instance.m_NewAttackTouchEffectMax = (int)PxTapGameControl.instance.m_NewAttackTouchEffectMax - 1;
                PxTapGameControl.instance.m_NewAttackTouchCount = 0;
                this.gameObject.SetActive(false);
            }
        }
    }

    public void Setup(Vector3 position)
    {
        this.transform.position = position;
        m_isEnough = false;
        m_isAttack = false;
        m_TouchCount = 0;
        m_Spin.AnimationName = "anim01";
        this.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        if (HeroForm.instance.m_TouchAttackState == 1 || HeroForm.instance.m_TouchAttackState == 2)
        {
            m_ActiveTime = 5f;
        }
        // The collider stays off until charged, so clicks cannot launch the orb early.
        this.GetComponent<BoxCollider>().enabled = false;
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Mathf.Atan of dy/dx gives −90 to 90 degrees, and adding or subtracting 90 by side turns the
    /// local up axis toward the monster. For example, an orb directly right of it gets 0 + 90 = 90.
    /// </summary>
    void SetAngles()
    {
        if (PxTapGameControl.instance.m_NowBakemono == null) return;
        float _angles =57.29578f* Mathf.Atan((this.transform.position.y - PxTapGameControl.instance.m_NowBakemono.transform.position.y) / (this.transform.position.x - PxTapGameControl.instance.m_NowBakemono.transform.position.x));
        if((this.transform.position.x - PxTapGameControl.instance.m_NowBakemono.transform.position.x) < 0f){
            _angles -= 90;
        }else{
            _angles += 90;
        }
        this.transform.localEulerAngles = new Vector3(0f,0f,_angles);
    }
    /// <summary>
    /// OnMouseDown fires only while the collider is enabled. Disabling it here stops a second click
    /// from starting another flight.
    /// </summary>
    void OnMouseDown()
    {
        if (PxTapGameControl.instance.m_NowBakemono == null) return;
        if (!PxTapGameControl.instance.m_TouchPanel.activeInHierarchy) return;
        this.GetComponent<BoxCollider>().enabled = false;
        m_isAttack = true;
        StartCoroutine(AttackAnimation());
    }

    /// <summary>
    /// The target is sampled once and approached at 20 units per second. MoveTowards lands exactly
    /// on it, so the distance reaches 0 and the loop ends. Damage runs after 0.1 s, and the orb
    /// hides 0.9 s later.
    /// </summary>
    IEnumerator AttackAnimation()
    {
        // With no monster standing the orb stays where it is, and Damage below frees its slot.
        Vector3 _pos = PxTapGameControl.instance.m_NowBakemono != null ? PxTapGameControl.instance.m_NowBakemono.GetRangePosition() : this.transform.position;
        while (Vector3.Distance(this.transform.position, _pos) > 0)
        {
            this.transform.position = Vector3.MoveTowards(this.transform.position, _pos, 20f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);
        Damage();
        yield return new WaitForSeconds(0.9f);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The slot counter drops before the monster and panel check, so it is released even when no
    /// damage is dealt. The multiplier by tier is 0→1, 1→20, 2→25, 3→30.
    /// </summary>
    public void Damage()
    {
        this.GetComponent<BoxCollider>().enabled = false;
        PxTapGameControl.instance.m_NewAttackTouchEffectMax = (int)PxTapGameControl.instance.m_NewAttackTouchEffectMax - 1;
        float _damagebasu = 1f;
        if (HeroForm.instance.m_TouchAttackState == 0)
        {
            _damagebasu = 1f;
        }
        else if (HeroForm.instance.m_TouchAttackState == 1)
        {
            _damagebasu = 20;
        }
        else if (HeroForm.instance.m_TouchAttackState == 2)
        {
            _damagebasu = 25;
        }
        else if (HeroForm.instance.m_TouchAttackState == 3)
        {
            _damagebasu = 30;
        }
        if (PxTapGameControl.instance.m_NowBakemono == null || !PxTapGameControl.instance.m_TouchPanel.activeInHierarchy)
        {
            this.gameObject.SetActive(false);
            return;
        }
        PxTapGameControl.instance.m_NowBakemono.Damage(0, HeroForm.instance.GetAllTouchDamage(), _damagebasu, true, false, true, false);
        PxTapGameControl.instance.m_BossHP = PxTapGameControl.instance.m_NowBakemono.m_HP;
        PxTapGameControl.instance.BakemonoisDeath(PxTapGameControl.instance.m_BossHP);
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("NasBoom");
        TouchTap _boom = ObjectPool.instance.GetObj<TouchTap>("NewAttackBoom");
        if (_boom != null) _boom.SetOpen(this.transform.position);
    }
}
