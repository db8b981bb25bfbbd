/*
 * Flies one coin after SetShowCoin. The coin starts at m_FixPos, drifts for 1 to 2 seconds toward
 * a random point inside the m_Aimlessly sprite's bounds, then arcs to m_HomePos. On arrival it
 * plays a sound, credits its coin share, shows floating text, updates the UI and hides.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class CashSkill1ShowCoin : MonoBehaviour
{

    float m_ReturnTime;
    double m_Coin;
    public UISprite m_Aimlessly;
    Vector3 m_AimlesslyPos;
    public Transform m_HomePos;
    public Transform m_FixPos;

    public void SetShowCoin(double i_coin)
    {
        m_Coin = i_coin;
        // Random.Range(10f, 20f) divided by 10 gives a drift time of 1 to 2 seconds.
        m_ReturnTime = Random.Range(10f, 20f) / 10f;
        m_AimlesslyPos = new Vector3(Random.Range(0 - m_Aimlessly.width / 2, m_Aimlessly.width / 2), Random.Range(0 - m_Aimlessly.height / 2, m_Aimlessly.height / 2), 0);
        transform.localPosition = m_FixPos.localPosition;
        gameObject.SetActive(true);
        StartCoroutine(GoHome());
    }

    IEnumerator GoHome()
    {
        while (m_ReturnTime > 0)
        {
            m_ReturnTime -= Time.deltaTime;
            // The lerp factor is time left times deltaTime, so the drift slows as the time runs
            // out.
            transform.localPosition = Vector3.Lerp(transform.localPosition, m_AimlesslyPos, m_ReturnTime * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        Vector3 _Start = transform.position;
        Vector3 _End = m_HomePos.position;
        float _time = 0;
        // The loop exits only when the position exactly equals the home position; Slerp reaches
        // the end point once _time passes 1.
        while (transform.position != m_HomePos.position)
        {
            Vector3 _Center = (_Start + _End) * 0.5F;
            // The arc center is moved up to 1 unit toward its projection onto the start-to-end
            // line, and Slerp then swings the coin around that center.
            Vector3 _CenterP = Vector3.Project(_Center, (_Start - _End));
            _Center = Vector3.MoveTowards(_Center, _CenterP, 1);
            Vector3 riseRelCenter = _Start - _Center;
            Vector3 setRelCenter = _End - _Center;
            _time += Time.deltaTime;
            transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, _time);
            transform.position += _Center;
            yield return new WaitForEndOfFrame();
        }
        MasterAudio.PlaySoundAndForget("OnCoin");
        PXSave.earnCurrency(InGameCurrency.coin, m_Coin);
        FloatTextPanel.FloatShow(ACValue.instance.SetString(m_Coin), 20, 1, new Vector3(transform.localPosition.x + 100, transform.localPosition.y + 520, 0), 3.5f, 2f);
        PxTapGameControl.instance.UpdateUI();
        gameObject.SetActive(false);
    }
}
