/*
 * Offers a "skill", "coin" or "gem" reward and grants it after an ad. OpenUI stores the type and
 * amount and shows the matching section with only the ad button. The ad's completion calls
 * Collect, which swaps in the collect button and, for gems, asks the server for the amount.
 * OnCollectBtn grants by type, clears the stored state and hides the panel.
 */
using UnityEngine;
using GameSecurity;
using ZallaDexLogin;
using ZallaDexAds;
using ACT;
using TextLocalization;

public class RewardPanel : MonoBehaviour {

	public GameObject m_SkillUI;
    public GameObject m_CoinUI;
    public GameObject m_GemUI;

    public UILabel m_SkillTimeTxt;
    public UILabel m_SkillMsgTxt;
    public UILabel m_CoinTxt;
    public UILabel m_GemTxt;
    public GameObject m_CloseBtn;
    public GameObject m_SeeBtn;
    public GameObject m_CollectBtn;

    /// <summary>
    /// The amount to grant; for gems it is replaced by the server's answer in CheckserverGem.
    /// </summary>
    double Currency = 0;
    string Type = null;

    void Awake()
    {
        UIEventListener.Get(m_SeeBtn).onClick = OnSeeClick;
        UIEventListener.Get(m_CollectBtn).onClick = OnCollectBtn;
    }

    void OnCollectBtn(GameObject go)
    {
        // An empty or unknown type grants nothing but still resets and closes.
        switch (Type)
        {
            case "skill":
                PxTapGameControl.instance.m_FlyReward[0].m_HeroSkill[5].BuffSkill();
                break;
            case "coin":
                SprayCGValue.instance.SetCoin(10, Currency, WoolControl.Position);
                FloatTextPanel.FloatShow(ACValue.instance.SetString(Currency), 20, 1, new Vector3(0, 200, 0), 3f, 2f);
                break;
            case "gem":
                // The gem amount is truncated to int.
                SprayCGValue.instance.SetGem((int)Currency, 1, WoolControl.Position);
                FloatTextPanel.FloatShow(Currency.ToString(), 20, 2, new Vector3(0, 200, 0), 3f, 2f);
                break;
            default:
                break;
        }
        Type = string.Empty;
        Currency = 0;
        this.gameObject.SetActive(false);
    }

    void OnSeeClick(GameObject go)
    {
        AdsController.instance.showUnityAd(Collect);    
    }

    public void OpenUI(string i_Type, double earnCurrency)
    {
        Type = i_Type;
        Currency = earnCurrency;
        switch (i_Type)
        {
            case "skill":
                m_SkillUI.SetActive(true);
                m_CoinUI.SetActive(false);
                m_GemUI.SetActive(false);
                // Shown duration is half of skill 5's duration after the artifact duration percent
                // bonus, as the buff runs it (HeroSkill.Buff6).
                m_SkillTimeTxt.text = Language.text("cohtap021") + ":" + (HeroSkillForm.GetDurationTime(5) * (1 + ArtifactForm.instance.m_Skill6_HT / 100) / 2).ToString() + Language.text("sec");
                // The bonus is floor(200 × m_HeroAddition[5]), so 0.35 shows 70.
                m_SkillMsgTxt.text = Language.text("cohtap015") + Mathf.Floor(200 * HeroSkillForm.instance.m_HeroAddition[5]) + Language.text("cohtap016");
                break;
            case "coin":
                m_CoinUI.SetActive(true);
                m_GemUI.SetActive(false);
                m_SkillUI.SetActive(false);
                m_CoinTxt.text = Language.text("getCoin") + ACValue.instance.SetString(earnCurrency);
                break;
            case "gem":
                m_GemUI.SetActive(true);
                m_SkillUI.SetActive(false);
                m_CoinUI.SetActive(false);
                // Only a range is shown, because the server sets the gem amount in Collect.
                m_GemTxt.text = Language.text("getGem") + "1 ~ 10";
                break;
            default:
                break;
        }
        m_CloseBtn.SetActive(true);
        m_SeeBtn.SetActive(true);
        m_CollectBtn.SetActive(false);
        this.gameObject.SetActive(true);
    }
    public void Collect()
    {
        m_CloseBtn.SetActive(false);
        m_SeeBtn.SetActive(false);
        m_CollectBtn.SetActive(true);
        if (Type == "gem")
        {
            Loading.Show();
            // Loading stays shown until CheckserverGem hides it.
            GameServer.adGetGem(CheckserverGem);
        }
    }
    void CheckserverGem(string err, SimpleJSON.JSONClass message)
    {
        Loading.Hide();
        // On error or an empty reply, Currency becomes 0, so collecting grants 0.
        if (err != null || message == null)
        {
            TextEffect.Notice(Language.text("confirmResumeGame"));
            Currency = 0;
            m_GemTxt.text = Currency.ToString();
            return;
        }

        Currency = message["getGem"].AsDouble;
        m_GemTxt.text = Language.text("getGem") + Currency.ToString();
    }

}
