using System;
using ZallaDexLogin;
using Xunit;

public class ActivityBossTests
{
	[Fact]
	public void TwoTiersAreFoughtOneRunFromOneKilledAfterARefill()
	{
		Play.NewAccount();
		// The exit button shows only while an event run is on: hidden before the fight, shown
		// during it, hidden again after leaving.
		Assert.False(WeekBossTests.Shown("m_ExitActivityBut"));
		WeekBossTests.OpenLobby("ActivityTab");
		Assert.Equal("Event Boss", Play.Label("m_ActivityBossUI/m_PanelName"));
		Assert.StartsWith("WB10", Play.Label("m_ActivityBossUI/Boss2/Name"));
		// A new account starts with 3 of 3 points. One run costs one, so the results read 2 / 3
		// after the exit.
		Assert.Equal("3 / 3", Play.Label("m_ActivityBossUI/m_CPValue"));
		Play.Do("scroll m_BossScrollView -700 0");
		Assert.Equal("[R]", Play.Label("m_ABLevel"));
		WeekBossTests.Fight("Activity");
		Assert.True(WeekBossTests.Shown("m_ExitActivityBut"));
		// Twenty taps wound the boss without a kill, then the exit button ends the run early.
		Play.Do("tap 20", "wait 2", "click m_ExitActivityBut", "wait 3");
		Assert.False(WeekBossTests.Shown("m_ExitActivityBut"));
		Assert.Equal("2 / 3", Play.Label("m_WeekBossResultsUI/m_CPValueTxt"));
		Play.Do("click m_BackBtn", "wait 6");

		WeekBossTests.OpenLobby("ActivityTab");
		// The boss keeps the damage from the earlier run, so its HP is no longer full.
		Assert.NotEqual("420K / 420K", Play.Label("m_ActivityBossUI/Boss2/HPValue"));
		// The refill brings the points back to 3 / 3 and leaves the gem label at 5.
		Play.Do("scroll m_BossScrollView 700 0", "click m_UseCP3Btn", "click m_EnterActivityBut", "click m_YesBtn", "wait 2");
		Assert.Equal("3 / 3", Play.Label("m_ActivityBossUI/m_CPValue"));
		Assert.Equal("5", Play.Label("UI_Control/m_GemLabel"));
		WeekBossTests.Fight("Activity");
		// A hundred and sixty taps and eleven seconds finish the wounded boss, and the exit button
		// is gone once the run ends.
		Play.Do("tap 160", "wait 11");
		Assert.Equal("cohtap822", Play.Label("m_WeekBossResultsUI/m_TitleTxt"));
		Assert.False(WeekBossTests.Shown("m_ExitActivityBut"));

		Play.Do("click m_BackBtn", "wait 6");
		WeekBossTests.OpenLobby("ActivityTab");
		// After the kill, another refill button gives only a notice.
		Play.Do("click m_UseCP5Btn");
		Assert.Equal("cohtap808", Play.Label("TextEffect/m_NoticeTxt"));
	}

	[Fact]
	public void AtTheTopPointLevelTheBarStaysFullAfterARefillAndAPointComingBack()
	{
		WeekBossTests.TopPointLevel("ActivityTab", "m_ActivityBossUI");
	}

	[Fact]
	public void TheServerBuffShowsItsBonusesAndAKillPaysTheBoostedCoins()
	{
		Play.NewAccount();
		Play.Do("click m_ServerBuffBtn");
		Assert.Equal("Damage +10%", Play.Label("m_BuffTxt1"));
		Assert.Equal("Coins +20%", Play.Label("m_BuffTxt2"));
		Assert.Equal("Double reward chance 1%", Play.Label("m_BuffTxt3"));
		Assert.StartsWith("Time left ", Play.Label("ServerBuffActivity/m_Txt"));
		// A level-1 monster pays 1 coin (6 on the artifact's tenfold roll), 20% more with the buff.
		Assert.Contains(PxTapGameControl.instance.m_BossMoney, new[] { 1.2, 7.2 });
	}

	[Fact]
	public void OutsideTheirDatesNeitherEventRuns()
	{
		Play.NewAccount();
		// Play.Start signs in again under the shifted clock, which falls outside both events'
		// dates.
		GameServer.TestOnlyClockOffset = new DateTime(2100, 1, 2) - DateTime.Now;
		try
		{
			Play.Start();
			Play.Do("click LoginButton", "wait 5", "click CheckinTab/CloseButton");
			Assert.False(WeekBossTests.Shown("m_ServerBuffBtn"));
			// With no buff running, the hero's buff coin bonus stays at zero.
			Assert.Equal(0, HeroForm.instance.m_AddCoinServerBuff);
			Play.Do("click m_DailyBossBtn", "click ActivityTab", "wait 1");
			Assert.Equal("The event is not running now", Play.Label("TextEffect/m_NoticeTxt"));
			Assert.False(WeekBossTests.Shown("m_EnterActivityBut"));
		}
		finally { GameServer.TestOnlyClockOffset = TimeSpan.Zero; }
	}
}
