/*
 * Checks the equipment shop: gem prices, buys limited to once a day, a box that reveals one
 * emblem, refusal when gems are short, a buy whose daily mark fails and is marked on resume, and a
 * multi-buy offer counted up to its limit. WithGems sets the server's gem stat and signs in fresh,
 * so the game loads that value. SignIn reopens the shop after a restart, which is how the tests
 * check what survives a new session.
 */
using Xunit;
using ZallaDexLogin;

public class EquipmentShopTests
{
	// A player whose server holds i_gems gems, signed in with the equipment tab's shop open.
	static void WithGems(int i_gems)
	{
		Play.NewAccount();
		// Sets the server's stat directly; the short wait lets the request finish before the
		// sign-in reads it.
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "gem", i_gems), null);
		Play.Do("wait 0.1");
		SignIn();
	}

	static void SignIn()
	{
		Play.Start();
		Play.Do("click LoginButton", "wait 5", "click m_EmUIMenuBut");
		// The shop's gem label does not exist until the list is opened.
		Assert.Null(Play.Label("m_EmShopUI/m_Gem"));
		Play.Do("click m_EmListBtn", "wait 1");
		// A local scale of one shows the list panel has finished opening.
		Assert.Equal(UnityEngine.Vector3.one, Host.Find("m_EmListUI").transform.localScale);
		Play.Do("click m_EmShopBtn", "wait 1");
	}

	[Fact]
	public void BuyAnItemAndABoxOnceADayWhileTheGemsLast()
	{
		WithGems(200);
		Play.Do("click m_EmShopUI/m_Item2");
		Assert.Equal("50", Play.Label("m_EmShopUI/m_SpGemTxt"));
		Assert.Equal("EMtxt011: WP201\nEMtxt012: cohtap1275%", Play.Label("m_EmShopUI/m_NameAbyTxt"));
		Play.Do("click m_EmShopUI/m_Btn", "wait 2");
		// Item 2 costs 50, so 200 drops to 150. Its button text then changes to 21119, the same
		// text checked again after the re-sign-in below.
		Assert.Equal("150", Play.Label("m_EmShopUI/m_Gem"));
		Assert.Equal("21119", Play.Label("m_EmShopUI/m_BtnTxt"));
		Assert.Equal("EMtxt018 : 1", Play.Label("m_EquipmentField/m_AllEMLevel"));

		Play.Do("click m_EmShopUI/m_Item4", "click m_EmShopUI/m_Btn", "wait 3");
		// The box costs 50 more, 150 down to 100. It fills only its first slot, and the emblem
		// level rises to 2.
		Assert.Equal("100", Play.Label("UI_Control/m_GemLabel"));
		Assert.Null(Play.Label("m_BoxEM/m_Item2/m_Equipment"));
		Play.Do("click m_BoxEM/m_Item1");
		Assert.StartsWith("WP", Play.Label("m_BoxEM/m_EmInfo/m_NameTxt"));
		Assert.Equal("EMtxt018 : 2", Play.Label("m_EquipmentField/m_AllEMLevel"));

		// A second buy of item 2 spends nothing: the gems stay at 100 when item 6 is then refused.
		Play.Do("click m_BoxEM/CloseButton", "click m_EmShopUI/m_Item2", "click m_EmShopUI/m_Btn", "wait 2");
		Play.Do("click m_EmShopUI/m_Item6", "click m_EmShopUI/m_Btn");
		Assert.Equal("cannotAffordGem", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Equal("100", Play.Label("m_EmShopUI/m_Gem"));

		SignIn();
		Assert.Equal("EMtxt018 : 2", Play.Label("m_EquipmentField/m_AllEMLevel"));
		Play.Do("click m_EmShopUI/m_Item4");
		Assert.Equal("21119", Play.Label("m_EmShopUI/m_BtnTxt"));
	}

	// The server makes the exchange, then the daily mark that follows fails.
	[Fact]
	public void ABuyWhoseDailyMarkFailsIsMarkedOnResumeAndNotOfferedAgain()
	{
		WithGems(200);
		// The 0.03 s wait lets the exchange reach the server before the error is set, so only the
		// daily mark that follows fails.
		Play.Do("click m_EmShopUI/m_Item2", "click m_EmShopUI/m_Btn", "wait 0.03");
		GameServer.TestOnlyError = "network error";
		Play.Do("wait 1");
		Assert.Equal("confirmResumeGame", Play.Label("ConfirmationWindow/m_MessageTxt"));
		GameServer.TestOnlyError = null;
		// Answering yes to the resume prompt makes the mark. The gems and level show the exchange
		// happened once, and after a new sign-in the item is still shown as bought.
		Play.Do("click m_YesBtn", "wait 1");
		Assert.Equal("150", Play.Label("m_EmShopUI/m_Gem"));
		Assert.Equal("21119", Play.Label("m_EmShopUI/m_BtnTxt"));
		Assert.Equal("EMtxt018 : 1", Play.Label("m_EquipmentField/m_AllEMLevel"));
		SignIn();
		Play.Do("click m_EmShopUI/m_Item2");
		Assert.Equal("21119", Play.Label("m_EmShopUI/m_BtnTxt"));
	}

	[Fact]
	public void AMultiBuyOfferCountsItsBuysAcrossASignInUpToItsLimit()
	{
		WithGems(200);
		Play.Do("click m_EmShopUI/m_Item7");
		// The button counts this offer's buys against its limit of 3.
		Assert.Equal("buy( 0 / 3 )", Play.Label("m_EmShopUI/m_BtnTxt"));
		Play.Do("click m_EmShopUI/m_Btn", "wait 2");
		Assert.Equal("buy( 1 / 3 )", Play.Label("m_EmShopUI/m_BtnTxt"));
		// The count carries over a new sign-in. After the third buy the button text changes, a
		// further press spends nothing, and the gems end at 140 with Peeling at 3.
		SignIn();
		Play.Do("click m_EmShopUI/m_Item7", "click m_EmShopUI/m_Btn", "wait 2", "click m_EmShopUI/m_Btn", "wait 2");
		Assert.Equal("21119", Play.Label("m_EmShopUI/m_BtnTxt"));
		Play.Do("click m_EmShopUI/m_Btn", "wait 2");
		Assert.Equal("140", Play.Label("m_EmShopUI/m_Gem"));
		Assert.Equal(3, (int)PXSave.instance.Peeling);
	}
}
