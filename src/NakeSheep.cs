/*
 * Plays a one-shot walk-off: Open resets and places the sheep and starts Move. Move waits,
 * switches the animator to walking, then slides the sheep toward the boss exit while fading it
 * along m_AlphaCurve, and hides it at the end.
 */
using UnityEngine;
using System.Collections;

public class NakeSheep : MonoBehaviour {    
    public Animator m_SA;
    public AnimationCurve m_AlphaCurve;
    private SpriteRenderer[] m_Renderer;
    private bool m_isInit;

    public void Open(Vector3 i_Pos ,Vector3 i_Scale)
    {
        // Child renderers are cached and the fixed tilt is applied only on the first Open; later
        // calls reuse them.
        if(!m_isInit)
            {
                m_isInit = true;
                m_Renderer = gameObject.GetComponentsInChildren<SpriteRenderer>();
                transform.localEulerAngles = new Vector3(-0.3626709f, -2.748718f, 0.07971191f);
            }
        foreach( SpriteRenderer mSprite in m_Renderer)
        {
            mSprite.color = new Color(1f, 1f, 1f, 1f);
        }
        transform.position = i_Pos;
        transform.localScale = i_Scale;
        m_SA.SetBool("walk",false);
        // Activated before StartCoroutine, because Unity cannot start a coroutine on an inactive
        // object.
        gameObject.SetActive(true);
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        
        yield return new WaitForSeconds(0.6f);
        m_SA.SetBool("walk", true);
        yield return new WaitForSeconds(0.1f);
        Vector3 _JibunPos = transform.position;
        float timer = 0f;
        while (timer <= 1)
        {
            // The exit position is read on every step, so a moving target is followed.
            transform.position = Vector3.Lerp(_JibunPos, PxTapGameControl.instance.m_BossExitPos.transform.position, timer); //補間使用

            foreach (SpriteRenderer mSprite in m_Renderer)
            {
                mSprite.color = new Color(1f, 1f, 1f, m_AlphaCurve.Evaluate(timer));
            }
            yield return new WaitForFixedUpdate();
            // After WaitForFixedUpdate, Time.deltaTime gives the fixed step, so the timer reaches
            // 1 after about 3.3 seconds of fixed time (1 / 0.3).
            timer += Time.deltaTime * 0.3f;
        }
        gameObject.SetActive(false);
    }
}
