/*
 * Drives the daily boss panel: it picks the daily mission and trophy entries out of the game
 * server lists, fills the trophy buttons, and runs the reward claim. A claim is a chain of server
 * callbacks. Collect sends the daily query, OnDailyCollect marks the mission collected and sends
 * the trophy query, and OnCollect grants the trophy reward, which for two item ids starts further
 * item queries. Daily and Trophy are static, so every instance shares them, and every read of
 * Daily[0] needs Init to have run and found at least one matching mission.
 */
using UnityEngine;
using TextLocalization;
using System;
using System.Linq;

public class DailyBossTask : MonoBehaviour {
    public TrophyBossButt[] buttons;
    /// <summary>
    /// Missions whose TrophyName starts with "D9"; the rest of the class only ever reads element 0.
    /// </summary>
    public static ZallaDexLogin.DailyMission[] Daily;
    /// <summary>
    /// Trophies whose TrophyName starts with "M9". Init and Refresh index them by button slot, and
    /// the reward callbacks index them by DailyBoss minus one.
    /// </summary>
    public static ZallaDexLogin.Trophy[] Trophy;

    public GameObject BossBtn;
    public GameObject NotBossBtn;
    public LocalizedLabel BtnLabel;
    public LocalizedLabel NotBtnLabel;

    public UILabel PanelName;

    /// <summary>
    /// False until the first OnEnable runs Init; later enables only refresh the buttons.
    /// </summary>
    bool initialized;

    /// <summary>
    /// Random item key picked in CheckItem08Server and read back in CheckGetItem08Server once the
    /// buy query answers.
    /// </summary>
    String ItemName;
    public void Init()
    {
        Daily = ZallaDexLogin.GameServer.Daily.Where(x => x.TrophyName[0] == 'D' && x.TrophyName[1] == '9').ToArray();
        Trophy = ZallaDexLogin.GameServer.Trophy.Where(x => x.TrophyName[0] == 'M' && x.TrophyName[1] == '9').ToArray();

        // Button i shows Trophy[i], so buttons must have at least as many entries as Trophy.
        for (int i = 0; i < Trophy.Length; i++)
        {
            buttons[i].SetTrophy(i);
        }

        initialized = true;

        UIEventListener.Get(NotBossBtn).onClick = OnBossBtnSound;
    }

    void OnBossBtnSound(GameObject go)
    {
        // The click sound plays only while the daily mission is neither collected nor achieved.
        if(!Daily[0].collected && !Daily[0].achieved)
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
    }

    public void Collect() {
        // The loading overlay stays up across the whole callback chain, and each final branch
        // hides it.
        Loading.WaitShow();
        ZallaDexLogin.GameServer.dailyQuery(Daily[0].TrophyName, OnDailyCollect);
    }

    void OnDailyCollect(string error, string message){
        if(error == null){
            // The mission is marked collected before the trophy query answers, so a trophy failure
            // still leaves it collected locally.
            Daily[0].collected = true;
            // DailyBoss is one-based: a value of 1 claims Trophy[0].
            ZallaDexLogin.GameServer.trophyQuery(Trophy[(int)PXSave.instance.DailyBoss - 1].TrophyName, OnCollect);
        }
        else
        {
            Loading.Hide();
            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
        }
    }
    void OnCollect(string error, string message){
        if (error == null){
            Trophy[(int)PXSave.instance.DailyBoss - 1].collected = true;
            ZallaDexLogin.Reward reward = Trophy[(int)PXSave.instance.DailyBoss - 1].reward;
            
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");
            
            // Currency rewards are granted locally at once, while item rewards are dispatched on
            // the numeric id held in reward.item.
            if (reward.rewardType == (int)RewardType.CURRENCY)
            {
                Loading.Hide();
                PXSave.earnCurrency((InGameCurrency)reward.rewardEnum, reward.amount);
                // N0 adds group separators, so an amount of 12000 shows as 12,000 in a culture
                // that uses commas.
                TextEffect.Notice(TextLocalization.Language.text("earn") + ' ' +reward.amount.ToString("N0") + ' ' + TextLocalization.Language.text(CheckinTab.currencyString[reward.rewardEnum]));
                PXSave.save(true);
            }
            else
            {

                // int.Parse throws if reward.item is not numeric. Ids 8 and 9 first spend the item
                // on the server and keep the overlay up until their callbacks run; the other ids
                // raise local counters and hide the overlay at once.
                switch(int.Parse(reward.item)) 
                {
                    case 8:
                        ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.use,reward.item, reward.amount), CheckItem08Server);
                        break;

                    case 9:
                        ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.use,reward.item, reward.amount), CheckItem09Server);
                        break;

                    case 10:
                        Loading.Hide();
                        PxTapGameControl.instance.ShowPetUP(reward.amount);
                        break;
                    case 11:
                        Loading.Hide();
                        PxTapGameControl.instance.m_ItemPetUPWeapon += reward.amount;
                        PxTapGameControl.instance.m_Clontrol.m_PetWeaponBtn.SetActive(false);
                        PxTapGameControl.instance.m_Clontrol.m_PetWeaponBtn.SetActive(true);
                        PXSave.save(true);
                        break;
                    case 101:
                        Loading.Hide();
                        PxTapGameControl.instance.m_ItemCashItem01 += reward.amount;
                        PXSave.save(true);
                        break;
                    case 111:
                        Loading.Hide();
                        PxTapGameControl.instance.m_ItemCashItem02 += reward.amount;
                        PXSave.save(true);
                        break;
                    case 121:
                        Loading.Hide();
                        PxTapGameControl.instance.m_ItemCashItem03 += reward.amount;
                        PXSave.save(true);
                        break;
                    case 131:
                        Loading.Hide();
                        PxTapGameControl.instance.m_ItemCashItem04 += reward.amount;
                        PXSave.save(true);
                        break;
                    case 141:
                        Loading.Hide();
                        PxTapGameControl.instance.m_ItemCashItem05 += reward.amount;
                        PXSave.save(true);
                        break;
                    case 151:
                        Loading.Hide();
                        PxTapGameControl.instance.m_ItemCashItem06 += reward.amount;
                        PXSave.save(true);
                        break;
                    case 161:
                        Loading.Hide();
                        PxTapGameControl.instance.m_ItemCashItem07 += reward.amount;
                        PXSave.save(true);
                        break;
                    default:
                        Loading.Hide();
                        break;
                }

                // This notice runs right after the switch, so for ids 8 and 9 it appears before
                // their server replies arrive.
                TextEffect.Notice(TextLocalization.Language.text("earn") + " [0080DD]" + TextLocalization.Language.text(reward.item) + "[-]");
            }
        }
        else
        {
            Loading.Hide();
            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
        }
    }

    void Refresh()
    {
        for (int i = 0; i < Trophy.Length; i++)
        {
            buttons[i].SetTrophy(i);
        }
    }

    void OnDisable()
    {
        UITooltip.Hide();
    }

    public void OnEnable()
    {
        PanelName.text = TextLocalization.Language.text("dailyboss");

        if (initialized)
        {
            Refresh();
        }
        else
        {
            Init();
        }

        // The boss button shows unless the mission is both collected and achieved, and only while
        // the touch panel is active in the hierarchy.
        BossBtn.SetActive((!Daily[0].collected || !Daily[0].achieved) && PxTapGameControl.instance.m_TouchPanel.activeInHierarchy);
        BtnLabel.Text = (!Daily[0].collected || !Daily[0].achieved) ? "Mdailboss" : "completechallenge";
        NotBtnLabel.Text = (!Daily[0].collected || !Daily[0].achieved) ? "Mdailboss" : "completechallenge";
    }

    public bool CheckIsDailyBoss()
    {
        // This is the same test OnEnable uses: true until the mission is both collected and
        // achieved.
        return (!Daily[0].collected || !Daily[0].achieved);
    }

    void CheckItem09Server(string err, string message)
    {
        Loading.Hide();

        if (err != null)
        {
            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
            return;
        }
        
        // Double rewards last one day counted from the server clock, not the device clock.
        PxTapGameControl.instance.m_DoubleRewardsOverTime = ZallaDexLogin.GameServer.ServerTime.AddDays(1.0f);
        PxTapGameControl.instance.m_DoubleRewards = true;
        PXSave.save(true);
    }
    
    void CheckItem08Server(string err, string message)
    {
        if (err != null)
        {
            Loading.Hide();

            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
            return;
        }
        
        
        // Random.Range with int arguments excludes the upper bound, so the key is one of "101s" to
        // "161s"; a draw of 3 gives "131s".
        ItemName = "1" + UnityEngine.Random.Range(0, 7) + "1s";
        ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.buy,ItemName, 1), CheckGetItem08Server);
        // This save runs before the buy query answers; CheckGetItem08Server saves again after it
        // adds the item.
        PXSave.save(true);
    }
    
    void CheckGetItem08Server(string err, string message)
    {
        Loading.Hide();

        if (err != null)
        {
            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
            return;
        }

        if (ItemName != null)
        {
            // Each key adds one to its matching cash item counter, so "131s" raises
            // m_ItemCashItem04.
            switch (ItemName)
            {
                case "101s":

                    PxTapGameControl.instance.m_ItemCashItem01 += 1;
                    break;

                case "111s":

                    PxTapGameControl.instance.m_ItemCashItem02 += 1;
                    break;

                case "121s":

                    PxTapGameControl.instance.m_ItemCashItem03 += 1;
                    break;

                case "131s":

                    PxTapGameControl.instance.m_ItemCashItem04 += 1;
                    break;

                case "141s":

                    PxTapGameControl.instance.m_ItemCashItem05 += 1;
                    break;

                case "151s":

                    PxTapGameControl.instance.m_ItemCashItem06 += 1;
                    break;

                case "161s":

                    PxTapGameControl.instance.m_ItemCashItem07 += 1;
                    break;
            }


            PXSave.save(true);
        }
    }
}
