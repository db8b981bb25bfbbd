/*
 * Checks the emblems: buying two in the shop, placing one on the map for gems, refusing a second
 * slot the gems do not cover, removing and cancelling placements, and the share counters written
 * to the server's state. It also checks that a placement survives a restart, that a mouse drag
 * works where no touches exist, and that a drop outside the map's range is ignored. Every test
 * begins with TwoEmblemsInTheStock. Active counts a missing object as inactive.
 */
using UnityEngine;
using ZallaDexLogin;
using Xunit;

public class EmblemTests
{
	// A new player with gems (got elsewhere in the game) buys emblems WP101 and WP201 in the shop and opens the stock.
	static void TwoEmblemsInTheStock(int gems)
	{
		Play.NewAccount();
		// A new account starts with 35 gems, so the save and the server's stat are each raised by
		// gems - 35. For 300 that is 265, and the two sides then agree.
		PXSave.earnCurrency(InGameCurrency.gem, gems - 35);
		GameServer.playerStats["gem"].AsDouble += gems - 35;
		Play.Do("click m_EmUIMenuBut", "click m_EmListBtn", "wait 1", "click m_EmShopBtn", "wait 1", "click m_EmShopUI/m_Item1", "click m_EmShopUI/m_Btn", "wait 2", "click m_EmShopUI/m_Item2", "click m_EmShopUI/m_Btn", "wait 2",
			"click m_EmListBtn", "wait 1", "click m_EmStockBtn", "wait 1");
	}

	/// <summary>
	/// Checks for null first, so a path that finds nothing gives false instead of throwing.
	/// </summary>
	static bool Active(string path) { return Host.Find(path) != null && Host.Find(path).activeInHierarchy; }

	[Fact]
	public void EmblemsArePlacedRemovedAndCancelledAndASlotIsBoughtWithGems()
	{
		TwoEmblemsInTheStock(300);
		Play.Do("click m_ListBtn", "wait 1");
		// Only the two bought emblems' buttons carry the new mask; the third does not.
		Assert.True(Active("m_EqBtn1/NewMask") && Active("m_EqBtn2/NewMask"));
		Assert.False(Active("m_EqBtn3/NewMask"));
		Assert.Equal("[New]", Play.Do("show m_EqItem/m_NewMask").Split(": ")[1].Trim());
		Play.Do("click m_ListBtn", "wait 1", "click m_EqItem");
		Assert.False(Active("m_EqItem/m_NewMask"));
		Assert.Equal("WP101", Play.Label("m_EmStockUI/NameTxt"));

		Play.Do("click EditorBtn", "wait 1", "click m_YesBtn", "wait 1");
		// Confirming the editor's prompt spends gems for the slot, and the label then reads 120.
		Assert.Equal("120", Play.Label("UI_Control/m_GemLabel"));
		Play.Do("click EditorBtn", "drag 101(Clone) 540 800", "click ApplyButton");
		// The drop point is turned into world space through the sheep camera at depth 1. The
		// emblem's saved x has to match it to three decimals.
		Vector3 at = PxTapGameControl.instance.m_SheepCamera.ScreenToWorldPoint(new Vector3(540, 800, 1));
		Assert.Equal(at.x, (float)HeroForm.m_EMAxX[0], 3);
		Assert.Equal("All damage+2%", Play.Label("m_EmStockUI/m_AllAby"));

		Play.Do("click m_ListBtn", "wait 1", "click m_EqBtn2", "wait 1", "click m_EqItem", "click EditorBtn", "click m_YesBtn", "wait 1");
		// With too few gems left, the second slot is refused: the gems stay at 120 and only one
		// slot exists.
		Assert.Equal("cannotAffordGem", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Equal("120", Play.Label("UI_Control/m_GemLabel"));
		Assert.Equal(1, HeroForm.m_EMMaxCount);

		Play.Do("click m_ListBtn", "wait 1", "click m_EqBtn1", "wait 1", "click m_EqItem", "click DeleteBtn", "wait 1");
		// Deleting empties the placed list, destroys the clone and brings the all-damage bonus
		// back to 0%.
		Assert.Empty(HeroForm.m_EMAxx);
		Assert.Null(Host.Find("101(Clone)"));
		Assert.Equal("All damage+0%", Play.Label("m_EmStockUI/m_AllAby"));

		// Cancelling the editor places nothing and brings the top UI back.
		Play.Do("click m_ListBtn", "wait 1", "click m_EqBtn2", "wait 1", "click m_EqItem", "click EditorBtn", "click CancelButton", "wait 1");
		Assert.Empty(HeroForm.m_EMAxx);
		Assert.Null(Host.Find("201(Clone)"));
		Assert.True(Active("UI_Control/m_TopUI"));

		Play.Do("click m_EmStockUI/m_FBShareBtn");
		// The server's state is read from GameServer.json in the same folder as the PlayerPrefs
		// file.
		string state = System.IO.File.ReadAllText(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(PlayerPrefs.FilePath), "GameServer.json"));
		Assert.Contains("EMtxt002:2,EMtxt003:0,EMtxt004:0", state);
	}

	[Fact]
	public void PlacedEmblemsAreSavedAndStandOnTheMapAfterARestart()
	{
		TwoEmblemsInTheStock(300);
		Play.Do("click m_EqItem", "click EditorBtn", "wait 1", "click m_YesBtn", "wait 1", "click EditorBtn", "drag 101(Clone) 540 800", "click ApplyButton", "tap 40", "wait 6");
		float x = (float)HeroForm.m_EMAxX[0];

		Play.Start();
		Play.Do("click LoginButton", "wait 5");
		GameObject placed = Host.Find("101(Clone)");
		Assert.NotNull(placed);
		Assert.Equal(x, placed.transform.position.x, 3);
		// After the restart the single placed WP101 still gives its 2% all-damage bonus.
		Assert.Equal(2f, EquipmentForm.GetAllDamage());
		Assert.Equal(1, HeroForm.m_EMMaxCount);
	}

	[Fact]
	public void AnEmblemIsDraggedWithAMouseWhereNoTouchesExist()
	{
		TwoEmblemsInTheStock(300);
		Play.Do("click m_EqItem", "click EditorBtn", "wait 1", "click m_YesBtn", "wait 1", "click EditorBtn");
		// Turns touches off so the drag has to go through the mouse path.
		Input.TestOnlyNoTouch = true;
		Play.Do("drag 101(Clone) 540 800");
		Assert.Equal(PxTapGameControl.instance.m_SheepCamera.ScreenToWorldPoint(new Vector3(540, 800, 1)), Host.Find("101(Clone)").transform.position);
	}

	[Fact]
	public void AnEmblemDraggedOutsideTheMapsRangeStaysWhereItWas()
	{
		TwoEmblemsInTheStock(300);
		Play.Do("click m_EqItem", "click EditorBtn", "wait 1", "click m_YesBtn", "wait 1", "click EditorBtn", "drag 101(Clone) 10 10");
		// A drag to (10, 10) falls outside the allowed range, so the emblem keeps the position (0,
		// 5, 1) it had before the drag.
		Assert.Equal(new Vector3(0, 5, 1), Host.Find("101(Clone)").transform.position);
	}
}
