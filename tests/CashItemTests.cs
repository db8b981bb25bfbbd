/*
 * Tests the gem-bought boosts on the other-items tab: their price and effects, refusal when gems
 * run short, vouchers spent instead of gems, and a running boost's end time across a restart. The
 * voucher test moves the server clock a day ahead and restores it in finally.
 */
using System;
using ZallaDexLogin;
using Xunit;

public class CashItemTests
{
	// Gems the player got elsewhere in the game (the server and the local count both hold them).
	static void GiveGems(int n)
	{
		PXSave.earnCurrency(InGameCurrency.gem, n);
		GameServer.playerStats["gem"].AsDouble += n;
	}

	[Fact]
	public void BoostsBoughtWithGemsRunAndTooFewGemsAreRefused()
	{
		Play.NewAccount();
		// A new account holds 35 gems, 80 with these 45. Item 1 costs 20, leaving 60.
		GiveGems(45);
		Play.Do("click m_OtUIMenuBut");
		Assert.Equal("80", Play.Label("m_OtherItemField/m_GemValue"));
		Play.Do("click m_Item1/m_Btn", "wait 1");
		Assert.Equal("60", Play.Label("m_OtherItemField/m_GemValue"));
		Assert.Equal("0", Play.Label("UI_Control/m_MoneyLabel"));
		// Within nine seconds item 1's effect brings the coins from 0 to 6.00K.
		Play.Do("wait 9");
		Assert.Equal("6.00K", Play.Label("UI_Control/m_MoneyLabel"));

		string hp = Play.Label("UI_Control/m_BakemonoHP");
		// Item 3 costs 40 (60 → 20) and changes the monster's HP within a second.
		Play.Do("click m_Item3/m_Btn", "wait 1");
		Assert.Equal("20", Play.Label("UI_Control/m_GemLabel"));
		Assert.NotEqual(hp, Play.Label("UI_Control/m_BakemonoHP"));

		// Item 2 costs more than the 20 left. The refusal leaves the local and server gem counts
		// at 20, and its flag stays off.
		Play.Do("click m_Item2/m_Btn", "wait 1");
		Assert.Equal("cannotAffordGem", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Equal("20", Play.Label("UI_Control/m_GemLabel"));
		Assert.Equal(20, GameServer.playerStats["gem"].AsInt);
		Assert.False(PxTapGameControl.instance.m_isCashSkill2);
	}

	[Fact]
	public void AVoucherHeldIsSpentInsteadOfGems()
	{
		Play.NewAccount();
		GameServer.TestOnlyClockOffset = TimeSpan.FromDays(1);
		try
		{
			Play.Start();
			Play.Do("click LoginButton", "wait 5", "click CheckinTab/CloseButton", "click m_OtUIMenuBut");
			// After a sign-in a day later, one voucher for item 1 is held.
			Assert.Equal("x 1", Play.Label("m_Item1/m_FreeValue/m_FreeCountTxt"));
			Play.Do("click m_Item1/m_Btn", "wait 10");
			// The voucher is used instead of gems, so the gems stay at 35 and the server's 101
			// count drops to 0.
			Assert.Equal("35", Play.Label("UI_Control/m_GemLabel"));
			Assert.Equal("6.00K", Play.Label("UI_Control/m_MoneyLabel"));
			Assert.Null(Play.Label("m_Item1/m_FreeValue/m_FreeCountTxt"));
			// With the voucher gone, the row shows its gem price of 20 again.
			Assert.Equal("20", Play.Label("m_Item1/m_GemValue/m_GemTxt"));
			Assert.Equal(0, GameServer.ItemList["101"].AsInt);
		}
		finally { GameServer.TestOnlyClockOffset = TimeSpan.Zero; }
	}

	[Fact]
	public void ARunningBoostIsNotSoldAgainAndItsEndTimeSurvivesARestart()
	{
		Play.NewAccount();
		GiveGems(45);
		// Pressing item 3 again while it runs gets a notice, and only the first 40 gems are taken
		// (80 → 40).
		Play.Do("click m_OtUIMenuBut", "click m_Item3/m_Btn", "wait 1", "click m_Item3/m_Btn", "wait 1");
		Assert.Equal("og", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Equal("40", Play.Label("UI_Control/m_GemLabel"));
		DateTime end = PxTapGameControl.instance.m_CashSkillTouchOverTime;

		Play.Start();
		Play.Do("click LoginButton", "wait 5");
		// The times are compared as text, so any part finer than ToString prints is not checked.
		Assert.Equal(end.ToString(), PxTapGameControl.instance.m_CashSkillTouchOverTime.ToString());
		string hp = Play.Label("UI_Control/m_BakemonoHP");
		Play.Do("wait 1");
		// The HP still changes within a second of the new sign-in, so the boost is running again.
		Assert.NotEqual(hp, Play.Label("UI_Control/m_BakemonoHP"));
	}
}
