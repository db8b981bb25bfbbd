/*
 * Shows one entry of NewAtvice.Daily: its localized description, reward icon and amount, a row of
 * progress pips, and a collect button whose colour and collider follow the entry's collected and
 * achieved flags. Collect sends the trophy name to GameServer. On success, OnCollect credits
 * currency rewards through PXSave, posts a notice, greys the button and saves. Entries pair up as
 * an even index followed by the next odd one, and CheckDailyMission moves the widget from a
 * collected even entry to its partner by calling Setup again.
 */
#pragma warning disable 0108

using UnityEngine;

using ZallaDexLogin;

using TextLocalization;

using DarkTonic.MasterAudio;

public class DailyButt : MBehaviour
{
	public CheckinButt rewardSprite;
	public UILabel desLabel;
	public UISprite[] MissonProgress;  // 0.5f 낮은 이미지 필요
	
	public UISprite collectButton;  //텍스쳐
	public UILabel ButtonTxt;  //버튼텍스트
	public UILabel collectLabel;  //복사본
	
	/// <summary>
	/// Index into NewAtvice.Daily currently shown; CheckDailyMission may move it to the odd partner
	/// of the index given to Setup.
	/// </summary>
	private int idx;
	private string trophyName;
	
	private static Color ON = new Color(1f, 1f, 1f);  //텍스쳐컬러관련
	private static Color OFF = new Color(0.5f, 0.5f, 0.5f);  //텍스쳐컬러관련
	
	public void Setup(int trophyIdx)
	{
		idx = trophyIdx;
		trophyName = NewAtvice.Daily[trophyIdx].TrophyName;

		desLabel.text = Language.text(NewAtvice.Daily[trophyIdx].TrophyName);

		for (int i = 0; i < MissonProgress.Length; i++)
		{
			MissonProgress[i].color = new Color(0f, 0f, 0f);
		}

		// The fifth character of the trophy name must be a digit, and that many pips minus one are
		// lit, so a '3' lights pips 0 and 1. A shorter name or a non-digit there throws before the
		// rest of the setup runs.
		int count = int.Parse(trophyName.Substring(4, 1)) - 1;
		for (int i = 0; i < (count); i++)
		{
			MissonProgress[i].color = new Color(1f, 1f, 1f);
		}

		rewardSprite.qtyLabel.text = NewAtvice.Daily[trophyIdx].reward.amount.ToString("N0");

		if (NewAtvice.Daily[trophyIdx].reward.rewardType == (int)RewardType.CURRENCY)
		{
			NguiUtil.SetSprite(rewardSprite.itemSprite, CheckinTab.AchieveSpriteInfo[NewAtvice.Daily[trophyIdx].reward.rewardEnum]);
			rewardSprite.Setup(CheckinTab.currencyString[NewAtvice.Daily[trophyIdx].reward.rewardEnum], -1);
		}
		else
		{
			NguiUtil.SetSprite(rewardSprite.itemSprite, CheckinTab.ItemSpriteInfo[NewAtvice.Daily[trophyIdx].reward.item]);
			rewardSprite.Setup(NewAtvice.Daily[trophyIdx].reward.item, -1);
		}

		rewardSprite.tick.enabled = NewAtvice.Daily[trophyIdx].collected;
		// A collected entry lights every pip whatever the count above gave.
		if (NewAtvice.Daily[trophyIdx].collected)
		{
			for (int i = 0; i < MissonProgress.Length; i++)
			{
				MissonProgress[i].color = new Color(1f, 1f, 1f);
			}

			collectLabel.text = Language.text("atviceover");
			ButtonTxt.color = Color.gray;
			collectButton.color = OFF;
			collectButton.collider.enabled = false;
		}
		else if (NewAtvice.Daily[trophyIdx].achieved)
		{
			collectLabel.text = Language.text("collect");
			ButtonTxt.color = Color.white;
			collectButton.color = ON;
			collectButton.collider.enabled = true;
		}
		else
		{
			collectLabel.text = NewAtvice.Daily[trophyIdx].progress;
			ButtonTxt.color = Color.gray;
			collectButton.color = OFF;
			collectButton.collider.enabled = false;
		}

		CheckDailyMission();
	}
	
	public void Collect()
	{
		Loading.WaitShow();
		GameServer.dailyQuery(trophyName, OnCollect);
	}

	private void OnCollect(string error, string message)
	{
		Loading.Hide();

		if (error == null)
		{
			NewAtvice.Daily[idx].collected = true;
			Reward reward = NewAtvice.Daily[idx].reward;
			
			MasterAudio.PlaySoundAndForget("Get");
			if (reward.rewardType == (int)RewardType.CURRENCY)
			{
				PXSave.earnCurrency((InGameCurrency)reward.rewardEnum, reward.amount);
				TextEffect.Notice(Language.text("earn") + ' ' + reward.amount.ToString("N0") + ' ' + Language.text(CheckinTab.currencyString[reward.rewardEnum]));
			}
			else
			{
				TextEffect.Notice(Language.text("earn") + " [0000D4]" + Language.text(reward.item));
			}

			// Only collecting an odd index, the second of a pair, lights every pip.
			if ((idx + 1) % 2 == 0)
			{
				for (int i = 0; i < MissonProgress.Length; i++)
				{
					MissonProgress[i].color = new Color(1f, 1f, 1f);
				}
			}

			rewardSprite.tick.enabled = true;

			collectLabel.text = Language.text("collected");
			ButtonTxt.color = Color.gray;
			collectButton.color = OFF;
			collectButton.collider.enabled = false;

			// For a collected even entry this switches the widget to its odd partner; for an odd
			// one, idx ends where it was.
			CheckDailyMission();

			// 이벤트트로피 로딩시번호맞추기위함
			if (NewAtvice.TeachTrophy[2].collected == true)
			{
				if (NewAtvice.TeachTrophy[3].achieved == false)
				{
					PXSave.instance.TeachProgress = 4;

					PxTapGameControl.instance.BeforeReportBattle();							
				}
			}	

			PXSave.save(true);
		}
	}

	public void CheckDailyMission()
	{
		// Example: idx 0 collected gives 1, which is odd, so Setup(1) runs and calls back here; if
		// 1 is collected too, idx becomes 2, is even, and steps back to 1, so the recursion goes
		// at most one level.
		if (NewAtvice.Daily[idx].collected)
		{
			idx++;
			if (idx % 2 == 0)
			{
				idx--;
			}
			else
			{
				Setup(idx);
			}
		}
		else
		{
			return;
		}
	}
}
