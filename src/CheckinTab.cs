/*
 * Drives the daily check-in panel. OnEnable works out today's day from the server's player info,
 * ticks the claimed slots and fills each button from GameServer.CheckinList, then collects today's
 * reward automatically when check-in is allowed. Collect sends the server request only for today's
 * slot. OnCheckin grants the reward locally, through PXSave for currency or through
 * PxTapGameControl counters and further item queries for items, then saves and re-runs OnEnable to
 * redraw. Reward item 8 chains two server calls, which pass the rolled item through ItemName.
 */
using UnityEngine;
using System;
using ZalladexIAP;
using ZallaDexLogin;
using TextLocalization;

public class CheckinTab : MonoBehaviour
{
    public static CheckinTab instance;

    public UILabel dayLabel;
    /// <summary>
    /// OnEnable loops over buttons.Length and reads CheckinList[i] for each index, so CheckinList
    /// needs at least as many entries as this array.
    /// </summary>
    public CheckinButt[] buttons = new CheckinButt[28];

    /// <summary>
    /// Maps each currency, keyed by its InGameCurrency value cast to int, to the SpriteInfo (a
    /// sprite name and two numbers) that OnEnable applies to currency slots; a rewardEnum with no
    /// entry here throws KeyNotFoundException.
    /// </summary>
    public static System.Collections.Generic.Dictionary<int, SpriteInfo> CheckinSpriteInfo = new System.Collections.Generic.Dictionary<int, SpriteInfo>()
    {
        { (int)InGameCurrency.silver, new SpriteInfo("o1b", 60, 78) }, 
        { (int)InGameCurrency.credit1, new SpriteInfo("jk6", 80, 64) }, 
        { (int)InGameCurrency.credit2, new SpriteInfo("o2b", 65, 71) },
        { (int)InGameCurrency.credit3, new SpriteInfo("Tc", 65, 71) },
        { (int)InGameCurrency.crystal, new SpriteInfo("o11", 70, 74) }
    };

    /// <summary>
    /// Uses the same currency keys and sprite names as CheckinSpriteInfo, with smaller numbers.
    /// </summary>
    public static System.Collections.Generic.Dictionary<int, SpriteInfo> AchieveSpriteInfo = new System.Collections.Generic.Dictionary<int, SpriteInfo>()
    {
        { (int)InGameCurrency.silver, new SpriteInfo("o1b", 30, 39) }, 
        { (int)InGameCurrency.credit1, new SpriteInfo("jk6", 36, 29) }, 
        { (int)InGameCurrency.credit2, new SpriteInfo("o2b", 30, 33) },
        { (int)InGameCurrency.credit3, new SpriteInfo("Tc", 30, 33) },
        { (int)InGameCurrency.crystal, new SpriteInfo("o11", 34, 36) }
    };
    /// <summary>
    /// Keyed by the item id string from CheckinList[i].item, and the same ids are the switch cases
    /// in OnCheckin. An item id with no entry throws in OnEnable.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, SpriteInfo> ItemSpriteInfo = new System.Collections.Generic.Dictionary<string, SpriteInfo>()
    {
        { "8", new SpriteInfo("RangeGem", 94, 76)},
        { "9", new SpriteInfo("rx03", 95, 44) },
        
        { "10", new SpriteInfo("o7a", 90, 85) },
        { "11", new SpriteInfo("o8", 70, 76) },
		
        { "101", new SpriteInfo("CS000", 90, 90) },
        { "111", new SpriteInfo("CS001", 90, 90) },
        { "121", new SpriteInfo("CS002", 90, 90) },
        { "131", new SpriteInfo("CS003", 90, 90) },
        { "141", new SpriteInfo("CS004", 90, 90) },
        { "151", new SpriteInfo("CS005", 90, 90) },
        { "161", new SpriteInfo("CS006", 90, 90) },
    };

    public static System.Collections.Generic.Dictionary<int, SpriteInfo> dailyBosscurrencySpriteInfo = new System.Collections.Generic.Dictionary<int, SpriteInfo>()
    {
        { (int)InGameCurrency.silver, new SpriteInfo("o1b", 58, 76) }, 
        { (int)InGameCurrency.credit1, new SpriteInfo("jk6", 94, 76) },
        { (int)InGameCurrency.credit2, new SpriteInfo("o2b", 70, 76) },
        { (int)InGameCurrency.credit3, new SpriteInfo("Tc", 70, 76) },
        { (int)InGameCurrency.crystal, new SpriteInfo("o11", 72, 76) }
    };

	public static System.Collections.Generic.Dictionary<string, SpriteInfo> dailyBossItemSpriteInfo = new System.Collections.Generic.Dictionary<string, SpriteInfo>()
    {
        { "8", new SpriteInfo("RangeGem", 94, 76)},
        { "9", new SpriteInfo("rx03", 107, 50) },
        
        { "10", new SpriteInfo("o7a", 80, 76) },
        { "11", new SpriteInfo("o8", 70, 76) },
		
        { "101", new SpriteInfo("CS000", 76, 76) },
        { "111", new SpriteInfo("CS001", 76, 76) },
        { "121", new SpriteInfo("CS002", 76, 76) },
        { "131", new SpriteInfo("CS003", 76, 76) },
        { "141", new SpriteInfo("CS004", 76, 76) },
        { "151", new SpriteInfo("CS005", 76, 76) },
        { "161", new SpriteInfo("CS006", 76, 76) },
    };

    /// <summary>
    /// Indexed by rewardEnum, so the order must follow the numeric InGameCurrency values. Each
    /// entry is both the slot's tooltip key and the localization key in the earn notice.
    /// </summary>
    public static string[] currencyString = {
				                                "coin",
				                                "credit",
				                                "gem",
				                                "tickC",
				                                "tickR",
				                                "tickG",
				                                "TransCrystal",
                                                "Peeling",
                                                "RandomCP",
                                                "DoubleRewards",
                                                "PetRandomUP",
                                                "PetRandomHUP"    
                                            };
	
    /// <summary>
    /// One-based number of the current check-in day, so today's slot index is day - 1.
    /// </summary>
    int day;
    private string ItemName;
    private static System.Collections.Generic.Dictionary<string, int> bfw;

    static CheckinTab()
    {
    }
	
	void Awake()
	{
		// Set in Awake so that CheckinButt can reach Collect through the static instance.
		instance = this;
	}
	
	void OnEnable()
	{
		// For example, checkinRow 5 with canCheckin true gives day 6: slots 0-4 get ticked, slot 5
		// is left open and collected below. With canCheckin false, day is 5 and slot 4 gets ticked
		// as already claimed.
		day = ZallaDexLogin.GameServer.playerInfo.checkinRow + (ZallaDexLogin.GameServer.playerInfo.canCheckin ? 1 : 0);
		
		// The clamp keeps day - 1 within the 28 button slots.
		if (day > 28)
        {
			day = 28;
		}

		for (int i = 0; i < day - 1; i++ )
		{
			buttons[i].tick.enabled = true;
		}
		if (!ZallaDexLogin.GameServer.playerInfo.canCheckin)
        {
			buttons[day-1].tick.enabled = true;
		}
		
		for (int i = 0; i < buttons.Length; i++ )
		{
			// Adding a char to a string gives a string, and "N0" groups thousands without
			// decimals, so an amount of 1500 shows as "x1,500" under an English culture.
			buttons[i].qtyLabel.text = 'x' + ZallaDexLogin.GameServer.CheckinList[i].amount.ToString("N0");
			
			if (ZallaDexLogin.GameServer.CheckinList[i].rewardType == (int)RewardType.CURRENCY)
			{
				buttons[i].itemSprite.SetSprite( CheckinSpriteInfo[ ZallaDexLogin.GameServer.CheckinList[i].rewardEnum ] );
                // For currency, the tooltip key comes from currencyString and the button id is the
                // slot index i.
                buttons[i].Setup(currencyString[ZallaDexLogin.GameServer.CheckinList[i].rewardEnum], i);
			}
			else
			{
				buttons[i].itemSprite.SetSprite( ItemSpriteInfo[ ZallaDexLogin.GameServer.CheckinList[i].item ] );
        		// For items, the item id string is itself the tooltip key, just as OnCheckin uses
        		// it as the localization key for the earn notice.
        		buttons[i].Setup(ZallaDexLogin.GameServer.CheckinList[i].item, i);
            }
        }
		
		// Opening the panel claims today's reward without a tap while check-in is still allowed.
		if (ZallaDexLogin.GameServer.playerInfo.canCheckin)
        {
			Collect(day-1);
		}
    }
    
    /// <summary>
    /// Returns the text between 『 and 』, so "x『Gem』" gives "Gem". A 『 at index 0 fails the begin
    /// &gt; 0 test, and the input then comes back unchanged.
    /// </summary>
    string fixItemString(string item)
    {
        int begin = item.IndexOf('『');
        int end = item.IndexOf('』');
        if (begin > 0 && end > 0)
            return item.Substring(begin + 1, end - begin - 1);
        else
            return item;
    }
	
	void OnDisable()
	{
		// Hides any tooltip left open by a held button when the panel closes.
		UITooltip.Hide();
	}
	
	public void Collect(int _day)
	{
		if (!ZallaDexLogin.GameServer.playerInfo.canCheckin)
			return;

		// _day is a zero-based slot index and day is one-based, so only today's slot passes.
		if (_day + 1 != day)
			return;
		
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		
		// The loading overlay stays up until a reward branch, or the callback it chains to, calls
		// Loading.Hide.
		Loading.WaitShow();
		ZallaDexLogin.GameServer.checkIn(OnCheckin);
	}

	void OnCheckin(string error, string message)
	{
		if (error == null)
		{
			// day has not changed since Collect, so this is the reward the server just confirmed.
			Reward reward = ZallaDexLogin.GameServer.CheckinList[day-1];
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get");
			
			if (reward.rewardType == (int)RewardType.CURRENCY)
			{
				PXSave.earnCurrency((InGameCurrency)reward.rewardEnum, reward.amount);
				TextEffect.Notice(TextLocalization.Language.text("earn") + ' ' + reward.amount.ToString("N0") + ' '  + TextLocalization.Language.text(currencyString[reward.rewardEnum]));
                Loading.Hide();
			}
			else
			{
				// Item ids are numeric strings. int.Parse turns them into switch cases that match
				// the ItemSpriteInfo keys.
				int rewardItem = int.Parse(reward.item);
				switch (rewardItem)
				{
                //十選一
                case 8:
                    // Item 8 is granted by a server use request; CheckItem08Server continues the
                    // flow.
                    ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.use, reward.item, reward.amount), CheckItem08Server);
                    break;
                case 9:
                    // Item 9 is granted by a server use request; CheckItem09Server switches on
                    // double rewards when it succeeds.
                    ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.use, reward.item, reward.amount), CheckItem09Server);
                    break;
				//砲台 
				case 10:
					Loading.Hide();
					PxTapGameControl.instance.ShowPetUP(reward.amount);
                    break;
				//武器
				case 11:
					Loading.Hide();
                    PxTapGameControl.instance.m_ItemPetUPWeapon += reward.amount;
                    // Turning the button off and on again makes Unity run its OnDisable and
                    // OnEnable, so it picks up the new weapon count.
                    PxTapGameControl.instance.m_Clontrol.m_PetWeaponBtn.SetActive(false);
                    PxTapGameControl.instance.m_Clontrol.m_PetWeaponBtn.SetActive(true);
                    break;
                //砲台屬性加強
                case 101:
				Loading.Hide();
                    PxTapGameControl.instance.m_ItemCashItem01 +=  reward.amount;
                    break;
				case 111:
				Loading.Hide();
                    PxTapGameControl.instance.m_ItemCashItem02 +=  reward.amount;
                    break;
				case 121:
				Loading.Hide();
                    PxTapGameControl.instance.m_ItemCashItem03 +=  reward.amount;
                    break;
				case 131:
				Loading.Hide();
                    PxTapGameControl.instance.m_ItemCashItem04 +=  reward.amount;
                    break;
				case 141:
				Loading.Hide();
                    PxTapGameControl.instance.m_ItemCashItem05 +=  reward.amount;
                    break;
				case 151:
				Loading.Hide();
                    PxTapGameControl.instance.m_ItemCashItem06 +=  reward.amount;
                    break;
				case 161:
				Loading.Hide();
                    PxTapGameControl.instance.m_ItemCashItem07 +=  reward.amount;
                    break;
				default:
					break;
				}
				
				// [0080DD] ... [-] is NGUI color markup around the localized item name. For items
				// 8 and 9 the notice appears before their server callbacks return.
				TextEffect.Notice(TextLocalization.Language.text("earn") + " [0080DD]" + TextLocalization.Language.text(rewardItem.ToString()) + "[-]");
				
			}

            PXSave.save(true);

            // Re-running OnEnable redraws the ticks and labels from the updated player info.
            OnEnable();
		}
		else
		{
			Loading.Hide();
			TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
		}
	}
    
    void CheckItem09Server(string err, string message)
    {
        Loading.Hide();
        if (err != null)
        {
            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
            return;
        }
        // Double rewards stay active until 24 hours after the current server time.
        PxTapGameControl.instance.m_DoubleRewardsOverTime = ZallaDexLogin.GameServer.ServerTime.AddHours(24);
	    PxTapGameControl.instance.m_DoubleRewards = true;
    }

    //十選一
    void CheckItem08Server(string err, string message)
    {
        if (err != null)
        {
            Loading.Hide();
            TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
            return;
        }

		// The int overload of Random.Range excludes its upper bound, so the middle digit is 0-6
		// and ItemName is "101" through "161". For example, 3 gives "131", the same ids as the
		// counters below.
		ItemName = "1" + UnityEngine.Random.Range(0,7)  + "1";
		// The buy request sends the rolled id with an "s" suffix and quantity 1. Loading stays up
		// until CheckGetItem08Server.
		ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.buy,(ItemName + "s"),  1), CheckGetItem08Server);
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
        // Adds one to the counter that matches the rolled item, and then saves again.
        if (ItemName != null)
        {
            switch (ItemName)
            {
                case "101":
                    PxTapGameControl.instance.m_ItemCashItem01 += 1;
                    break;
                case "111":
                    PxTapGameControl.instance.m_ItemCashItem02 += 1;
                    break;
                case "121":
                    PxTapGameControl.instance.m_ItemCashItem03 += 1;
                    break;
                case "131":
                    PxTapGameControl.instance.m_ItemCashItem04 += 1;
                    break;
                case "141":
                    PxTapGameControl.instance.m_ItemCashItem05 += 1;
                    break;
                case "151":
                    PxTapGameControl.instance.m_ItemCashItem06 += 1;
                    break;
                case "161":
                    PxTapGameControl.instance.m_ItemCashItem07 += 1;
                    break;

            }

		    PXSave.save(true);
        }
	}
}
