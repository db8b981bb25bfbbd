/*
 * Sells artifacts for TransCrystal through a clickable UI button. A click checks the price and the
 * 30-artifact cap, disables the collider and sends a buy request to the server. If that succeeds,
 * a draw request follows. Its reply gives the artifact number, which is stored in ArtifactForm's
 * owned table, shown in the panel and paid for. SetSpendLabel recomputes the price, label text and
 * sprite tint from the current owned count and crystal balance.
 */
using UnityEngine;

public class AFBuyItem  : MonoBehaviour
{
    public UILabel m_SpendLabel;
    public UILabel m_BuyLabel;
    public ArtifactShow m_ShowPanel;
    public AFItem[] m_AFItem;
    int m_AFnumber;
    public UISprite[] m_SetColor;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnAFBuy;
        SetSpendLabel();
    }

    void OnAFBuy(GameObject i_go)
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
        // The price grows with the owned count n as floor((n+1)*1.35^(n+1)). For example, n=0
        // costs floor(1.35)=1 and n=1 costs floor(2*1.8225)=3.
        double _spend = Mathf.FloorToInt((ArtifactForm.instance.GetAFHaveCount() + 1) * Mathf.Pow(1.35f, ArtifactForm.instance.GetAFHaveCount() + 1));
        if (PXSave.instance.TransCrystal >= _spend && ArtifactForm.instance.GetAFHaveCount() < 30)
        {
            Loading.WaitShow();
            // Disabling the collider blocks further clicks while the request is pending, so
            // purchases cannot overlap.
            gameObject.GetComponent<BoxCollider>().enabled = false;
            ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.buy, "AFbuy", 1), new ZallaDexLogin.ZallaDexProfileCallback(ItemBuyAFBuy));
        }
        else
        {
            // If the player cannot afford it or the cap is reached, the sprites are greyed and
            // nothing is sent.
            for (int i = 0; i < m_SetColor.Length; i++)
            {
                m_SetColor[i].color = new Color(0.5f, 0.5f, 0.5f);
            }
        }
    }

    void ItemBuyAFBuy(string error, string message)
    {
        if (error == null)
        {
            // The draw request is sent only after the buy request reports no error.
            ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.draw, "AFbuy", 1), new ZallaDexLogin.ZallaDexProfileCallback(ItemBuyAF));
        }
        else
        {
            Loading.Hide();
            gameObject.GetComponent<BoxCollider>().enabled = true;
        }
    }

    void ItemBuyAF(string error, string message)
    {
        Loading.Hide();
        if (error == null)
        {
            SimpleJSON.JSONClass job = new SimpleJSON.JSONClass();
            job = (SimpleJSON.JSONClass)SimpleJSON.JSONNode.Parse(message);
            // The artifact number is the two characters at index 4 of the first result's string
            // form.
            m_AFnumber = int.Parse(job["result"][0]["result"].ToString().Substring(4, 2));
            // The price is computed before the count is incremented, so it matches the price
            // checked at click time.
            double _spend = Mathf.FloorToInt((ArtifactForm.instance.GetAFHaveCount() + 1) * Mathf.Pow(1.35f, ArtifactForm.instance.GetAFHaveCount() + 1));
            for (int i = 0; i < 3; i++)
            {
                // The new row goes at index GetAFHaveCount(), so the copy must happen before the
                // count is incremented.
                ArtifactForm.instance.m_AFHave[ArtifactForm.instance.GetAFHaveCount(), i] = ArtifactForm.instance.GetAFData(m_AFnumber, i);
            }
            ArtifactForm.instance.m_AFHaveCount++;
            m_ShowPanel.Show(m_AFnumber);
            // After the increment, count minus one is the row just filled, so the matching AFItem
            // slot shows it.
            m_AFItem[ArtifactForm.instance.GetAFHaveCount() - 1].SetInfo(m_AFnumber);
            SetSpendLabel();
            PXSave.pay(InGameCurrency.TransCrystal, _spend);
            ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.spend, "TransCrystal", _spend), new ZallaDexLogin.ZallaDexProfileCallback(PxTapGameControl.instance.UpdateUI));
            PXSave.save(true);
            PxTapGameControl.instance.UIUpdateNOW();
        }
        else
        {
            gameObject.GetComponent<BoxCollider>().enabled = true;
        }

    }
    public void SetSpendLabel()
    {
        double _spend = Mathf.FloorToInt((ArtifactForm.instance.GetAFHaveCount() + 1) * Mathf.Pow(1.35f, ArtifactForm.instance.GetAFHaveCount() + 1));
        // Below the cap, the price and buy text are shown. At the cap, the price is cleared and
        // the sprites stay grey.
        if (ArtifactForm.instance.GetAFHaveCount() < 30)
        {
            m_SpendLabel.text = ACValue.instance.SetString(_spend);
            m_BuyLabel.text = TextLocalization.Language.text("cohtap114");
            if (PXSave.instance.TransCrystal >= _spend)
            {
                for (int i = 0; i < m_SetColor.Length; i++)
                {
                    m_SetColor[i].color = new Color(1f, 1f, 1f);
                }
            }
            else
            {
                for (int i = 0; i < m_SetColor.Length; i++)
                {
                    m_SetColor[i].color = new Color(0.5f, 0.5f, 0.5f);
                }
            }
        }
        else
        {
            m_SpendLabel.text = string.Empty;
            m_BuyLabel.text = TextLocalization.Language.text("cohtap1141");
            for (int i = 0; i < m_SetColor.Length; i++)
            {
                m_SetColor[i].color = new Color(0.5f, 0.5f, 0.5f);
            }
        }
    }
}
