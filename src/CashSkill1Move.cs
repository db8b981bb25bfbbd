/*
 * Animates a payout of coins. Init builds a pool of m_ShowQuantity coin objects from one template
 * and must run before Move. Move resets the pool and runs a coroutine that slides this object to y
 * 0, releases the coins one per frame, each carrying an equal share of the amount, then slides
 * back to y 400 and hides.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class CashSkill1Move : MonoBehaviour
{

    double m_Coin;
    public int m_ShowQuantity;
    public CashSkill1ShowCoin m_CoinObj;
    CashSkill1ShowCoin[] m_CoinObjs;

    public void Init()
    {
        // Slot 0 reuses the template itself, and the others are clones placed under this object's
        // parent, so hiding this object does not hide them.
        m_CoinObjs = new CashSkill1ShowCoin[m_ShowQuantity];
        for (int i = 0; i < m_ShowQuantity; i++)
        {
            if (i <= 0)
            {
                m_CoinObjs[0] = m_CoinObj;
                m_CoinObjs[0].gameObject.SetActive(false);
            }
            else
            {
                m_CoinObjs[i] = Instantiate(m_CoinObj, gameObject.transform.parent);
                m_CoinObjs[i].gameObject.SetActive(false);
            }
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides and recenters all coins and stops a run still going before replaying, so a new call
    /// restarts every coin and the panel's slide.
    /// </summary>
    public void Move(double i_money)
    {
        m_Coin = i_money;
        for (int i = 0; i < m_ShowQuantity; i++)
        {
            m_CoinObjs[i].transform.position = Vector3.zero;
            m_CoinObjs[i].gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(MoveGo());
    }

    IEnumerator MoveGo()
    {
        Vector3 _Pos = transform.localPosition;
        // Each fixed step covers 25% of the remaining distance, so from y 400 it goes to 300, then
        // 225, and stops under 0.001.
        while (_Pos.y > 0.001f)
        {
            transform.localPosition = Vector3.Lerp(_Pos, new Vector3(_Pos.x, 0, 0), 0.25f);
            _Pos = transform.localPosition;
            yield return new WaitForFixedUpdate();
        }

        for (int i = 0; i < m_ShowQuantity; i++)
        {
            // The amount is split evenly: 1000 over 10 coins gives each 100.
            m_CoinObjs[i].SetShowCoin(m_Coin / m_ShowQuantity);
            yield return new WaitForEndOfFrame();
        }

        while (_Pos.y < 399.999f)
        {
            transform.localPosition = Vector3.Lerp(_Pos, new Vector3(_Pos.x, 400, 0), 0.1f);
            _Pos = transform.localPosition;
            yield return new WaitForFixedUpdate();
        }
        gameObject.SetActive(false);
    }

}
