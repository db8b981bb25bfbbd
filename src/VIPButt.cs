/*
 * Shows the reward amount and state of the first VIP trophy and lets the player claim it. Start
 * and Refresh apply the same three states from NewAtvice.VIPTrophy[0]: collected, achieved but not
 * yet collected, and not achieved. Collect shows a wait overlay and sends a daily query. OnCollect
 * hides the overlay; on success it marks the trophy collected, credits any currency, announces the
 * reward and refreshes. It then saves, whether or not the query succeeded.
 */
using UnityEngine;

public class VIPButt : MonoBehaviour {
    public UILabel Value;
    public UILabel Progress;

    public GameObject Btn;
    public UILabel ButtonTxt;
    // Use this for initialization
    void Start()
    {
        Value.text = NewAtvice.VIPTrophy[0].reward.amount.ToString();

        // Collected takes priority over achieved: a claimed trophy is greyed out and its collider
        // is disabled so it cannot be pressed again.
        if (NewAtvice.VIPTrophy[0].collected)
        {
            Progress.text = TextLocalization.Language.text("collected");
            Btn.GetComponent<UISprite>().color = Color.gray;
            ButtonTxt.color = Color.gray;
            Btn.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            // Only an achieved, unclaimed trophy gets a white, clickable button; otherwise the
            // button is grey with its collider off.
            if (NewAtvice.VIPTrophy[0].achieved)
            {
                Progress.text = NewAtvice.VIPTrophy[0].progress;
                Btn.GetComponent<UISprite>().color = Color.white;
                ButtonTxt.color = Color.white;
                Btn.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                Progress.text = NewAtvice.VIPTrophy[0].progress;
                Btn.GetComponent<UISprite>().color = Color.gray;
                ButtonTxt.color = Color.gray;
                Btn.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Uses the same state mapping as Start; OnEnable calls it so the row updates each time it is
    /// shown.
    /// </summary>
    void Refresh()
    {
        Value.text = NewAtvice.VIPTrophy[0].reward.amount.ToString();

        if (NewAtvice.VIPTrophy[0].collected)
        {
            Progress.text = TextLocalization.Language.text("collected");
            Btn.GetComponent<UISprite>().color = Color.gray;
            ButtonTxt.color = Color.gray;
            Btn.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            if (NewAtvice.VIPTrophy[0].achieved)
            {
                Progress.text = NewAtvice.VIPTrophy[0].progress;
                Btn.GetComponent<UISprite>().color = Color.white;
                ButtonTxt.color = Color.white;
                Btn.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                Progress.text = NewAtvice.VIPTrophy[0].progress;
                Btn.GetComponent<UISprite>().color = Color.gray;
                ButtonTxt.color = Color.gray;
                Btn.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
    private void OnDisable()
    {
        //隱藏道具Tips
        UITooltip.Hide();
    }

    void OnEnable()
    {
        Refresh();
    }

    public void Collect()
    {
        //等待結果
        Loading.WaitShow();
        // The trophy name is sent to the server, and OnCollect receives the result.
        ZallaDexLogin.GameServer.dailyQuery(NewAtvice.VIPTrophy[0].TrophyName, OnCollect);
    }

    void OnCollect(string error, string message)
    {
        Loading.Hide();

        // A null error means success; on failure only the overlay is hidden, and the save below
        // still runs.
        if (error == null)
        {
            // Lowers the locally held vip achievement count by one before the trophy is marked
            // collected.
            ZallaDexLogin.GameServer.Achieve["vip"].AsDouble-=1;
            NewAtvice.VIPTrophy[0].collected = true;

            ZallaDexLogin.Reward reward = NewAtvice.VIPTrophy[0].reward;

            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");

            // Only currency rewards are credited here, via earnCurrency; item rewards are only
            // announced.
            if (reward.rewardType == (int)RewardType.CURRENCY)
            {
                PXSave.earnCurrency((InGameCurrency)reward.rewardEnum, reward.amount);

                TextEffect.Notice(TextLocalization.Language.text("earn") + ' ' + reward.amount.ToString("N0") + ' ' + TextLocalization.Language.text(CheckinTab.currencyString[reward.rewardEnum]));
            }
            else
            {
                TextEffect.Notice(TextLocalization.Language.text("earn") + " [0000D4]" + TextLocalization.Language.text(reward.item));
            }
            Refresh();
        }
        PXSave.save(true);
    }
}
