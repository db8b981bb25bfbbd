/*
 * Tests the boss lobby and its fights by driving the UI through Play.Do and reading labels and
 * objects found through Host. OpenLobby and Fight are shared steps; TopPointLevel takes the tab
 * and lobby names, so the same check can run on another lobby. The failure tests set
 * GameServer.TestOnlyError between a click and the server's answer. They clear it before pressing
 * the resume confirmation. TestOnlyClockOffset is reset in a finally block so later tests see the
 * unshifted server time.
 */
using System;
using System.IO;
using SimpleJSON;
using UnityEngine;
using ZallaDexLogin;
using Xunit;

public class WeekBossTests
{
	internal static bool Shown(string i_path)
	{
		// activeInHierarchy makes an object count as hidden when any of its parents is inactive,
		// too.
		return Host.Find(i_path).activeInHierarchy;
	}

	// The weekly boss lobby: the boss quest panel's second tab (the activity boss lobby is the third).
	internal static void OpenLobby(string i_tab = "WeekTab")
	{
		Play.Do("click m_DailyBossBtn", "click " + i_tab, "wait 1");
	}

	// Enters the chosen boss's fight and waits for it to walk in (the run-away button comes with the fight).
	internal static void Fight(string i_kind = "Week")
	{
		// Button names are built from i_kind: "Week" gives m_EnterWeekBut here and m_ExitWeekBut
		// in the loop.
		Play.Do("click m_Enter" + i_kind + "But", "click m_YesBtn", "wait 4");
		// Polls in one-second steps, at most 20 times, until the exit button shows that the fight
		// has begun.
		for (int i = 0; i < 20 && !Shown("m_Exit" + i_kind + "But"); i++) Play.Do("wait 1");
		Assert.Equal("Week", Play.Label("UI_Control/m_LevelLabel"));
	}

	[Fact]
	public void TwoBossesAreFoughtWithOneAndThreePointsOneRunFromOneKilled()
	{
		Play.NewAccount();
		OpenLobby();
		Assert.Equal("39.0K / 39.0K", Play.Label("Boss1/HPValue"));
		Assert.Equal("3 / 3", Play.Label("m_WeekBossUI/m_CPValue"));
		Play.Do("scroll m_BossScrollView -700 0");
		Assert.Equal("x10", Play.Label("m_WBItemTcCount"));
		Fight();
		Assert.True(Shown("m_ExitWeekBut"));
		// The 20 taps give the 1.00K total damage checked in the results.
		Play.Do("tap 20", "wait 2");
		string hp = Play.Label("UI_Control/m_BakemonoHP");
		Assert.NotEqual("420K HP", hp);
		Play.Do("click m_ExitWeekBut", "wait 3");
		Assert.False(Shown("m_ExitWeekBut"));
		Assert.Equal("cohtap823", Play.Label("m_WeekBossResultsUI/m_TitleTxt"));
		Assert.Equal("Total damage 1.00K", Play.Label("m_WeekBossResultsUI/m_TotalDMGTxt"));
		// A label such as "400K HP" becomes "Boss HP left 400K / 420K".
		Assert.Equal("Boss HP left " + hp.Replace(" HP", " / 420K"), Play.Label("m_WeekBossResultsUI/m_WBLeftHPTxt"));
		// The fight spent one point, taking 3 / 3 to 2 / 3.
		Assert.Equal("2 / 3", Play.Label("m_WeekBossResultsUI/m_CPValueTxt"));
		Play.Do("click m_BackBtn", "wait 6");
		Assert.Equal("1", Play.Label("UI_Control/m_LevelLabel"));

		OpenLobby();
		Assert.Equal(hp.Replace(" HP", " / 420K"), Play.Label("Boss2/HPValue"));
		Play.Do("scroll m_BossScrollView 700 0", "click m_UseCP3Btn", "click m_EnterWeekBut");
		// With two points left, a three-point entry costs 30 gems, taking the new account's 35 to
		// 5.
		Assert.Equal("30 gem", Play.Label("ConfirmationWindow/m_CostTxt"));
		Play.Do("click m_YesBtn", "wait 2");
		Assert.Equal("3 / 3", Play.Label("m_WeekBossUI/m_CPValue"));
		Assert.Equal("5", Play.Label("UI_Control/m_GemLabel"));
		// Attack with three points is five times the 50 shown after the refusal at the end.
		Assert.Equal("Attack 250", Play.Label("m_WBAttack"));
		Fight();
		Play.Do("tap 160", "wait 11");
		Assert.Equal("cohtap822", Play.Label("m_WeekBossResultsUI/m_TitleTxt"));
		Assert.Equal("0 / 3", Play.Label("m_WeekBossResultsUI/m_CPValueTxt"));

		Play.Do("click m_BackBtn", "wait 6");
		OpenLobby();
		Play.Do("click m_UseCP5Btn");
		// With no points left, the five-point choice is refused, and attack stays at 50.
		Assert.Equal("cohtap808", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Equal("Attack 50", Play.Label("m_WBAttack"));
	}

	[Fact]
	public void TheRankButtonHiddenForTheFightComesBackAfterIt()
	{
		Play.NewAccount();
		// Puts the rank button into its shown state before the fight, so its hiding and return can
		// be checked.
		PxTapGameControl.instance.m_RankisStart = 1;
		PXSave.instance.ReincarnCount = 1;
		PxTapGameControl.instance.m_Clontrol.m_RankBtn.SetActive(true);
		OpenLobby();
		Fight();
		Assert.False(Shown("UI Root/UI_Control/m_RankBtn"));
		Play.Do("click m_ExitWeekBut", "wait 3", "click m_BackBtn", "wait 6");
		Assert.True(Shown("UI Root/UI_Control/m_RankBtn"));
	}

	[Fact]
	public void AnItemUseLostToTheNetworkIsSentAgainOnResume()
	{
		Play.NewAccount();
		OpenLobby();
		Fight();
		// The draw is answered on the frame after the click; the network goes before the item use's answer.
		Play.Do("tap 20", "wait 2", "click m_ExitWeekBut", "wait 0.03");
		GameServer.TestOnlyError = "network error";
		Play.Do("wait 3");
		Assert.Equal("confirmResumeGame", Play.Label("ConfirmationWindow/m_MessageTxt"));
		// The loading overlay must be gone while the resume question waits.
		Assert.Null(Play.Label("Loading/m_LoadingTxt"));
		GameServer.TestOnlyError = null;
		Play.Do("click m_YesBtn", "wait 3");
		// The resent item use counts the 1K damage: 39.0K less 1.0K leaves 38.0K.
		Assert.Equal("Boss HP left 38.0K / 39.0K", Play.Label("m_WeekBossResultsUI/m_WBLeftHPTxt"));
	}

	[Fact]
	public void AFailedRefillForTheNextFightAsksToResume()
	{
		Play.NewAccount();
		OpenLobby();
		Fight();
		Play.Do("tap 20", "wait 2", "click m_ExitWeekBut", "wait 3");
		GameServer.ItemList["WBNHP"].AsInt = 0;	// as if the boss had been beaten
		GameServer.TestOnlyError = "network error";
		// Continuing refills the boss HP set to zero above, and that request fails.
		Play.Do("click m_ContinueBtn", "wait 1");
		Assert.Equal("confirmResumeGame", Play.Label("ConfirmationWindow/m_MessageTxt"));
		Assert.Null(Play.Label("Loading/m_LoadingTxt"));
		GameServer.TestOnlyError = null;
		Play.Do("click m_YesBtn", "wait 1");
		Assert.Equal("Challenge with 1 CP?", Play.Label("ConfirmationWindow/m_MessageTxt"));
		// After resuming, the refill has restored the 39.0K boss.
		Assert.Equal("39000", GameServer.ItemList["WBNHP"].Value);
	}

	[Fact]
	public void AFailedHPRefillInTheLobbyAsksToResume()
	{
		Play.NewAccount();
		// The lobby's check is answered one frame after the click; the network goes before the refills' answers.
		Play.Do("click m_DailyBossBtn", "click WeekTab", "wait 0.03");
		GameServer.TestOnlyError = "network error";
		Play.Do("wait 1");
		Assert.Equal("confirmResumeGame", Play.Label("ConfirmationWindow/m_MessageTxt"));
		// The failed refill leaves this boss at zero until the resume succeeds.
		Assert.Equal("0 / 120M", Play.Label("Boss6/HPValue"));
		GameServer.TestOnlyError = null;
		Play.Do("click m_YesBtn", "wait 1");
		Assert.Equal("120M / 120M", Play.Label("Boss6/HPValue"));
	}

	[Fact]
	public void AtTheTopPointLevelTheBarStaysFullAfterARefillAndAPointComingBack()
	{
		TopPointLevel("WeekTab", "m_WeekBossUI");
	}

	// At the top CP level (10) the lobby's bar is full, after a point comes back and after a refill, and so is the result's after a fight.
	internal static void TopPointLevel(string i_tab, string i_lobby)
	{
		Play.NewAccount();
		string file = Path.Combine(Path.GetDirectoryName(PlayerPrefs.FilePath), "GameServer.json");
		JSONNode state = JSON.Parse(File.ReadAllText(file));
		// Saved server state before the restart: no points, a top of 10, five experience, and the
		// next point due in 30 minutes.
		state["challenge"] = JSON.Parse("{\"cp\":0,\"cpmax\":10,\"cpxp\":5,\"next\":\"" + GameServer.ServerTime.AddMinutes(30).ToString("yyyy-MM-dd HH:mm:ss") + "\"}");
		File.WriteAllText(file, state.ToString());
		Play.Start();
		Play.Do("click LoginButton", "wait 5");
		OpenLobby(i_tab);
		UIProgressBar bar = Host.Find(i_lobby + "/m_CPExpbar").GetComponent<UIProgressBar>();
		// At the top level the bar is full even with zero points.
		Assert.Equal(1f, bar.value);
		// A 31-minute shift passes the due time, so one point comes back, giving 1 / 10.
		GameServer.TestOnlyClockOffset = TimeSpan.FromMinutes(31);
		try
		{
			Play.Do("wait 2");
			Assert.Equal("1 / 10", Play.Label(i_lobby + "/m_CPValue"));
			Assert.Equal(1f, bar.value);
			Play.Do("click m_AddCPValue", "click m_YesBtn", "wait 2");
			Assert.Equal("10 / 10", Play.Label(i_lobby + "/m_CPValue"));
			Assert.Equal(1f, bar.value);
			Fight(i_tab.Replace("Tab", ""));
			// "WeekTab" gives the button name m_ExitWeekBut.
			Play.Do("click m_Exit" + i_tab.Replace("Tab", "But"), "wait 9");
			Assert.Equal("(1)", Play.Label("m_WeekBossResultsUI/m_CPExp"));
		}
		finally { GameServer.TestOnlyClockOffset = TimeSpan.Zero; }
	}
}
