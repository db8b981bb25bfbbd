/*
 * Tests soul items. Bosses from level 50 drop them. Sheep are placed on the map up to a slot
 * limit, and an extra slot is bought for gems whose price grows. The tests also check that the
 * state survives a restart and the shop's refresh, that placed sheep wander, and how the
 * collection's pages reuse their rows. CollectionWithTwoSoulSheep writes gems and two items into
 * the server state and restarts so the game loads them, then opens the collection's LSP page
 * (Btn2).
 */
using ZallaDexLogin;
using Xunit;

public class SoulEquipmentTests
{
	// A player who owns soul items SOL0051 and SOL0061 (two LSP sheep, grade N) opens the collection's LSP page.
	static void CollectionWithTwoSoulSheep(int gems)
	{
		Play.NewAccount();
		// Gems are set in the server's stats; the client sees them only after the restart below.
		GameServer.playerStats["gem"].AsInt = gems;
		// Each buy goes straight to the server; the empty callback ignores the result.
		foreach (string name in new[] { "SOL0051", "SOL0061" }) GameServer.itemQuery(new ItemQuery(ItemAction.buy, name, 1), (e, m) => { });
		Play.Do("wait 1");
		Play.Start();
		Play.Do("click LoginButton", "wait 5", "click m_EmUIMenuBut", "click m_EmListBtn", "wait 1", "click m_EmSoulBtn", "wait 1", "click m_SolEmStockUI/Btn2", "wait 1");
	}

	[Fact]
	public void BossesAtLevel50AndUpDropSoulItemsWithABanner()
	{
		Play.NewAccount();
		// Reseeding with 2 makes the drops follow the same rolls on each run.
		UnityEngine.Random.InitState(2);
		PXSave.instance.NowLevel = 49;
		// The huge attack kills each monster and boss in one tap, so stages pass quickly from
		// NowLevel 49.
		HeroForm.instance.m_AttackDamage = 1e30;
		// This runs up to 400 rounds of a tap and 0.8 s until the first soul item is held.
		for (int i = 0; i < 400 && SoulEquipmentForm.instance.m_SolEmCount == 0; i++) Play.Do("tap", "wait 0.8");
		string name = SoulEquipmentForm.GetSolEmHave(0, 0);
		// The drop is one of six items SOL0011 to SOL0061 whose last digit is 1, all grade N.
		Assert.Matches("^SOL00[1-6]1$", name);
		Assert.Equal("getItem " + name, Play.Label("EquipmentEran/m_BG/m_EmTitle"));
		Assert.Equal("[N]", Play.Label("EquipmentEran/m_BG/m_EMLevel"));
		Assert.Equal("[Level1]", Play.Label("EquipmentEran/m_BG/m_EmForm"));
		Assert.Equal(1, GameServer.ItemList[name].AsInt);
		// At least one of the three bonuses is raised by the held item.
		Assert.True(SoulEquipmentForm.GetAllDamage() + SoulEquipmentForm.GetCrityDamage() + SoulEquipmentForm.GetAddCoin() > 0);
		Play.Do("wait 4");
		// The banner is gone after 4 s.
		Assert.Null(Play.Label("EquipmentEran/m_BG/m_EmTitle"));
	}

	[Fact]
	public void SoulSheepArePlacedAndRecalledUpToTheMapsLimitAndASlotWantsGems()
	{
		CollectionWithTwoSoulSheep(50);
		Assert.Equal("SOL0051", Play.Label("m_Page234/m_SolEmNameTxt"));
		Assert.Equal("cohtap033: 10%", Play.Label("m_Page234/m_CrityDamageTxt"));
		// Places the first row's sheep, then the cloned row's sheep.
		Play.Do("click m_SolEmItem", "click m_CallBtn", "wait 1", "click m_SolEmItem(Clone)", "click m_CallBtn", "wait 1");
		// m_SolEMAxx holds the placed item names in placing order.
		Assert.Equal(new[] { "SOL0051", "SOL0061" }, SoulEquipmentForm.m_SolEMAxx.ToArray());
		Assert.NotNull(Host.Find("SOL005(Clone)"));
		Assert.NotNull(Host.Find("SOL006(Clone)"));

		// A third placement at the limit of 2 asks for a slot at 100 gems.
		Play.Do("click m_CallBtn", "wait 1");
		Assert.Equal("100 gem", Play.Label("ConfirmationWindow/m_CostTxt"));
		Play.Do("click m_YesBtn", "wait 1");
		Assert.Equal("cannotAffordGem", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Equal(2, SoulEquipmentForm.m_SolEmMapMaxCount);
		// With 50 gems the slot is refused: the limit stays 2 and no gems are taken.
		Assert.Equal("50", Play.Label("UI_Control/m_GemLabel"));

		// Recalling the first sheep removes its name and its map object.
		Play.Do("click m_SolEmItem", "click m_CallBackBtn", "wait 1");
		Assert.Equal(new[] { "SOL0061" }, SoulEquipmentForm.m_SolEMAxx.ToArray());
		Assert.Null(Host.Find("SOL005(Clone)"));
	}

	// The shop's refresh loads the scene anew in the same run and signs in again; the two sheep are saved by play before it.
	[Fact]
	public void ABoughtSheepSlotStaysAfterTheShopsRefreshAndARestart()
	{
		// The refresh sequence reloads the scene through the shop and signs in again. It then
		// returns to the LSP page and tries a third placement.
		string[] refresh = { "click m_EmShopBtn", "wait 1", "click m_EmShopUI/m_UpdateBtn", "wait 5", "click LoginButton", "wait 5",
			"click m_EmUIMenuBut", "click m_EmListBtn", "wait 1", "click m_EmSoulBtn", "wait 1", "click m_SolEmStockUI/Btn2", "wait 1", "click m_CallBtn", "wait 1" };
		// 150 gems pay for one 100-gem slot.
		CollectionWithTwoSoulSheep(150);
		Play.Do("click m_SolEmItem", "click m_CallBtn", "wait 1", "click m_SolEmItem(Clone)", "click m_CallBtn", "wait 1");
		Play.Do(refresh);
		Assert.Equal("100 gem", Play.Label("ConfirmationWindow/m_CostTxt"));
		// The tap and the wait let play save the third placement before the count is read.
		Play.Do("click m_YesBtn", "wait 1", "click m_CallBtn", "wait 1", "tap 40", "wait 6");
		Assert.Equal(3, SoulEquipmentForm.m_SolEmMapCount);

		Play.Start();
		Play.Do("click LoginButton", "wait 5", "click m_EmUIMenuBut", "click m_EmListBtn", "wait 1", "click m_EmSoulBtn", "wait 1", "click m_SolEmStockUI/Btn2", "wait 1", "click m_CallBtn", "wait 1");
		// The next slot costs 200, 100 more than the one bought at limit 2.
		Assert.Equal("200 gem", Play.Label("ConfirmationWindow/m_CostTxt"));
		Assert.Equal(new[] { 3, 3 }, new[] { SoulEquipmentForm.m_SolEmMapCount, SoulEquipmentForm.m_SolEmMapMaxCount });
		Play.Do("click m_NoBtn", "wait 1");
		// A declined offer followed by another refresh leaves the count and limit at 3 and the
		// price at 200.
		Play.Do(refresh);
		Assert.Equal("200 gem", Play.Label("ConfirmationWindow/m_CostTxt"));
		Assert.Equal(new[] { 3, 3 }, new[] { SoulEquipmentForm.m_SolEmMapCount, SoulEquipmentForm.m_SolEmMapMaxCount });
	}

	[Fact]
	public void PlacedSoulSheepWanderOnTheMapAgainAfterARestart()
	{
		CollectionWithTwoSoulSheep(50);
		// The tap and the wait let play save the placement before the restart.
		Play.Do("click m_SolEmItem", "click m_CallBtn", "tap 40", "wait 6");
		Play.Start();
		Play.Do("click LoginButton", "wait 5");
		UnityEngine.Transform sheep = Host.Find("SOL005(Clone)").transform;
		UnityEngine.Vector3 at = sheep.position;
		// This waits up to 300 s in 10 s steps for the sheep to move.
		for (int i = 0; i < 30 && sheep.position == at; i++) Play.Do("wait 10");
		Assert.NotEqual(at, sheep.position);
		// The sheep ends inside the SP polygon and outside the Sol polygon.
		Assert.True(MovePath.IsSPPosInPolygon(sheep.position) && !MovePath.IsSolPosInPolygon(sheep.position));
	}

	[Fact]
	public void AnEmptyCategoryShowsNoItemAndTakesTheLoadingOverlayAway()
	{
		CollectionWithTwoSoulSheep(50);
		// With the WSP list emptied, the Btn3 page has nothing to show.
		SoulEquipmentForm.instance.m_SolEmWSP = new string[0];
		Play.Do("click m_SolEmStockUI/Btn3", "wait 1");
		Assert.Null(Play.Label("Loading/m_LoadingTxt"));
		// No item row is active, and the loading overlay is taken away.
		Assert.False(Host.Find("m_Page234/m_SolEmItem").activeSelf);
		Play.Do("click m_SolEmStockUI/Btn4", "wait 1");
		Assert.Equal("SOL0011", Play.Label("m_Page234/m_SolEmNameTxt"));
	}

	// The WSP page shows three items, the LSP page two: the clone hidden on LSP serves WSP again.
	[Fact]
	public void SwitchingToASmallerCategoryAndBackMakesNoNewRows()
	{
		CollectionWithTwoSoulSheep(50);
		Play.Do("click m_SolEmStockUI/Btn3", "wait 1", "click m_SolEmStockUI/Btn2", "wait 1", "click m_SolEmStockUI/Btn3", "wait 1");
		// After WSP, LSP and WSP again, the second clone is active again and no third clone
		// exists, so hidden rows are reused.
		Assert.True(Host.Find("m_SolEmItem(Clone)#2").activeInHierarchy);
		Assert.Null(Host.Find("m_SolEmItem(Clone)#3"));
	}

	[Fact]
	public void TheGradeSwitchShowsThatGradesItems()
	{
		CollectionWithTwoSoulSheep(50);
		Assert.Equal("[N]", Play.Label("m_Page234/m_SolEmItem/LevelSp"));
		// Typing R into the grade switch shows grade R items. The player owns none of them, so the
		// first shows level 0.
		Play.Do("type m_LevelSwitchBtn R", "wait 1");
		Assert.Equal("SOL0052", Play.Label("m_Page234/m_SolEmNameTxt"));
		Assert.Equal("[R]", Play.Label("m_Page234/m_SolEmItem/LevelSp"));
		Assert.Equal("Lv.0", Play.Label("m_Page234/m_SolEmLvTxt"));
	}
}
