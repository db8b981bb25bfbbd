/*
 * Drives the game through scripted taps, clicks and waits to check the daily boss: entering and
 * beating it, collecting a killed tier once from the daily boss panel, later days' tiers
 * (including an item the game does not know), and leaving during the time-over message. The first
 * three tests go through KillDailyBoss for each fight. The test that moves the server clock puts
 * the offset back to zero in a finally block, so later tests start on the same day.
 */
using System;
using ZallaDexLogin;
using Xunit;

public class DailyBossTests
{
	// Enters the daily boss from the battle screen and beats it (the hero made strong enough).
	static void KillDailyBoss(params string[] during)
	{
		// A damage of 1e6 lets the three taps later in this method finish the boss before its
		// timer runs out.
		HeroForm.instance.m_AttackDamage = 1e6;
		Play.Do("tap 1", "wait 4", "click m_EnterDailyBut", "wait 4");
		// Polls in one-second steps until the exit button is active, which marks the fight as
		// running; after 20 tries it goes on, and the label assert below then fails.
		for (int i = 0; i < 20 && !Host.Find("m_ExitDailyBut").activeInHierarchy; i++) Play.Do("wait 1");
		Assert.Equal("Daily", Play.Label("UI_Control/m_LevelLabel"));
		// Runs the caller's extra steps while the boss is still up, for example opening the panel
		// in the refresh test.
		Play.Do(during);
		Play.Do("tap 3", "wait 8");
		// Once the boss is dead the level label no longer reads "Daily", which shows the game has
		// left the daily level.
		Assert.NotEqual("Daily", Play.Label("UI_Control/m_LevelLabel"));
	}

	[Fact]
	public void TheKilledTierIsCollectedOnceFromThePanel()
	{
		Play.NewAccount();
		KillDailyBoss();
		Play.Do("click m_DailyBossBtn");
		Assert.Equal("Daily Boss", Play.Label("BossBtn/BtnLabel"));
		Assert.Equal("collected", Play.Label("buttons1/Btn/qtyLabel"));
		Assert.Equal("x1", Play.Label("buttons2/Btn/qtyLabel"));
		Play.Do("click BossBtn", "wait 1");
		// A new account holds 35 gems, so 45 means this tier paid 10.
		Assert.Equal("45", Play.Label("UI_Control/m_GemLabel"));
		Assert.Equal("earn 10 gem", Play.Label("TextEffect/m_NoticeTxt"));

		// A second claim of the same tier pays nothing: the gems stay at 45 and the loading
		// overlay is gone.
		Play.Do("click BossBtn", "wait 1");
		Assert.Equal("45", Play.Label("UI_Control/m_GemLabel"));
		Assert.Equal("confirmResumeGame", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Null(Play.Label("Loading/m_LoadingTxt"));
	}

	[Fact]
	public void ThePanelOpenDuringTheFightIsRefreshedAfterTheKill()
	{
		Play.NewAccount();
		KillDailyBoss("click m_DailyBossBtn");
		Assert.Equal("collected", Play.Label("buttons1/Btn/qtyLabel"));
	}

	[Fact]
	public void ASecondDaysTierPaysItsItemAndAnUnknownItemLetsTheOverlayGo()
	{
		Play.NewAccount();
		KillDailyBoss();
		// Collects the first day's tier and closes the panel before the clock moves, so only the
		// next day's tier is due.
		Play.Do("click m_DailyBossBtn", "click BossBtn", "wait 1", "click DailyBossPanel/CloseButton");
		GameServer.TestOnlyClockOffset = TimeSpan.FromDays(1);
		try
		{
			Play.Start();
			// A sign-in on a new day opens the check-in calendar, which has to be closed before
			// the battle screen can be used.
			Play.Do("click LoginButton", "wait 5", "click CheckinTab/CloseButton");
			int cash = PxTapGameControl.instance.m_ItemCashItem01;
			KillDailyBoss();
			Play.Do("click m_DailyBossBtn", "click BossBtn", "wait 1");
			Assert.Equal(cash + 1, (int)PxTapGameControl.instance.m_ItemCashItem01);
			Assert.Equal("collected", Play.Label("buttons2/Btn/qtyLabel"));

			GameServer.TestOnlyClockOffset = TimeSpan.FromDays(2);
			// Rewires the third tier to item "999" so that its claim runs the path for an item the
			// game does not know.
			DailyBossTask.Trophy[2].reward.item = "999";
			Play.Do("click DailyBossPanel/CloseButton");
			KillDailyBoss();
			Play.Do("click m_DailyBossBtn", "click BossBtn", "wait 1");
			Assert.Equal(1, GameServer.ItemList["999"].AsInt);
			Assert.Null(Play.Label("Loading/m_LoadingTxt"));
		}
		finally { GameServer.TestOnlyClockOffset = TimeSpan.Zero; }
	}

	[Fact]
	public void LeavingWhileTheTimeOverMessageShowsOnlyLeaves()
	{
		Play.NewAccount();
		// The first time-over fades its message out; the second is left while its message shows.
		Play.Do("tap 1", "wait 4", "click m_EnterDailyBut", "wait 40", "click m_EnterDailyBut", "wait 32");
		// Polls in 0.1 s steps, at most 30 times, until the timer text reaches "-0.0".
		for (int i = 0; i < 30 && Play.Label("m_BossTimeTxt") != "-0.0"; i++) Play.Do("wait 0.1");
		Play.Do("click m_ExitDailyBut", "wait 8");
		Assert.Equal("0 / 10", Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.False(PXSave.instance.IsKillBoss);
		Assert.Null(Play.Label("m_BossTimeTxt"));
		Assert.Equal(0f, LevelSceneBG.instance.m_LevelMassageFrom.color.a);
	}
}
