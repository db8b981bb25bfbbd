using System;
using System.Linq;
using Xunit;
using ZallaDexLogin;

public class CheckinTests
{
	static void StartOnDay(int i_day)
	{
		Play.Start();
		GameServer.TestOnlyClockOffset = TimeSpan.FromDays(i_day);
		Play.Do("click LoginButton", "wait 5");
	}

	// The calendar opens at the start of each new day, pays that day's reward and ticks it; a
	// second start on the same day pays nothing.
	[Fact]
	public void CheckinPaysEachDayOnceAndTicksIt()
	{
		Play.NewAccount();
		Assert.Equal("[tick]", Play.Label("CheckinTab/buttons1/tick"));
		Assert.Null(Play.Label("CheckinTab/buttons2/tick"));
		Assert.Equal("35", Play.Label("UI_Control/m_GemLabel"));
		try
		{
			StartOnDay(0);
			Assert.Null(Play.Label("CheckinTab/buttons1/tick"));
			Assert.Equal("35", Play.Label("UI_Control/m_GemLabel"));
			StartOnDay(1);
			Assert.Equal("[tick]", Play.Label("CheckinTab/buttons2/tick"));
			Assert.Equal(1, (int)PxTapGameControl.instance.m_ItemCashItem01);
			Assert.Equal(2, GameServer.playerInfo.checkinTotal);
		}
		finally { GameServer.TestOnlyClockOffset = TimeSpan.Zero; }
	}

	// A check-in the server does not answer lets the overlay go with a notice; the day stays due and is collected from its button.
	[Fact]
	public void AFailedCheckinLetsTheOverlayGoWithANotice()
	{
		Play.NewAccount();
		try
		{
			GameServer.TestOnlyClockOffset = TimeSpan.FromDays(1);
			GameServer.TestOnlyError = "network error";
			Play.Do("click CheckinTab/CloseButton");
			PXHUD.instance.FinishCheckin();
			Play.Do("wait 1");
			Assert.Null(Play.Label("Loading/m_LoadingTxt"));
			Assert.Equal("confirmResumeGame", Play.Label("TextEffect/m_NoticeTxt"));
			GameServer.TestOnlyError = null;
			Play.Do("click CheckinTab/buttons2", "wait 1");
			Assert.Equal("[tick]", Play.Label("CheckinTab/buttons2/tick"));
		}
		finally { GameServer.TestOnlyClockOffset = TimeSpan.Zero; }
	}

	// Day 23 pays item 161 and takes the loading overlay away; the cash items drawn on days 7 and 21 are gifts, the server takes no gems for them.
	[Fact]
	public void Day23CreditsItem161()
	{
		Play.NewAccount();
		try
		{
			int had = 0;
			for (int day = 1; day < 23; day++)
			{
				had = PxTapGameControl.instance.m_ItemCashItem07;
				GameServer.TestOnlyClockOffset = TimeSpan.FromDays(day);
				Play.Do("click CheckinTab/CloseButton");
				PXHUD.instance.FinishCheckin();
				Play.Do("wait 1");
			}
			Assert.Equal("[tick]", Play.Label("CheckinTab/buttons23/tick"));
			Assert.Equal(had + 1, (int)PxTapGameControl.instance.m_ItemCashItem07);
			Assert.Null(Play.Label("Loading/m_LoadingTxt"));
			Assert.Equal((int)PXSave.instance.gem, GameServer.playerStats["gem"].AsInt);
		}
		finally { GameServer.TestOnlyClockOffset = TimeSpan.Zero; }
	}
}
