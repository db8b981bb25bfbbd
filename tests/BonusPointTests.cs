using System;
using Xunit;
using ZallaDexLogin;

public class BonusPointTests
{
	// A player with equipment level 200 (free points: 2 for artifacts, 1 for skills, 1 for
	// equipment), i_gems gems and the artifacts i_artifacts, signed in with the equipment tab open.
	static void WithPoints(int i_gems, params string[] i_artifacts)
	{
		Play.NewAccount();
		GameServer.ItemList["WP101"].AsInt = 200;
		foreach (string af in i_artifacts) GameServer.ItemList[af].AsInt = 1;
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "gem", i_gems), null);
		Play.Do("wait 0.1");
		Play.Start();
		Play.Do("click LoginButton", "wait 5", "click m_EmUIMenuBut", "wait 1");
	}

	/// <summary>
	/// The first row has a fixed path. Later rows are clones under m_Parent, so with two artifacts
	/// Second names the second row.
	/// </summary>
	const string First = "m_EMlevelUpUI/m_Item/", Second = "m_Parent/m_Item(Clone)/";

	[Fact]
	public void GivePointsToTwoArtifactsSaveAndResetForGemsBeforeTheCooldown()
	{
		WithPoints(60, "AF016", "AF017");
		Assert.Equal("EMtxt027:2", Play.Label("m_EquipmentField/m_AFFreeUpValue"));
		Play.Do("click m_SetAFPointsBtn", "wait 1");
		Assert.Equal("Lv.1(+0)", Play.Label(Second + "m_LvTxt"));
		// Three adds against two artifact points: the third gets a notice, and each row stays at
		// +1.
		Play.Do("click " + First + "m_AddBtn", "click " + Second + "m_AddBtn", "click " + Second + "m_AddBtn");
		Assert.Equal("EMtxt030", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Equal("Lv.1(+1)", Play.Label(First + "m_LvTxt"));
		Assert.Equal("Lv.1(+1)", Play.Label(Second + "m_LvTxt"));
		Play.Do("click m_EMlevelUpUI/m_SetBtn", "wait 1");
		Assert.Equal("EMtxt027:0", Play.Label("m_EquipmentField/m_AFFreeUpValue"));
		// The timer starts just under twelve hours, so a reset right away is charged.
		Assert.StartsWith("waitAction11:59:", Play.Label("m_EMlevelUpUI/m_TimeTxt"));
		// The point also shows on the artifact tab, as 1(+1).
		Assert.Equal("[00FFF4FF]1(+1)[-]", ArtifactsRow());

		Play.Do("click m_EMlevelUpUI/m_ResetBtn");
		// The reset costs 50 of the 60 gems, leaving 10, and both points come back.
		Assert.Equal("50 gem", Play.Label("ConfirmationWindow/m_CostTxt"));
		Play.Do("click ConfirmationWindow/m_YesBtn", "wait 1");
		Assert.Equal("10", Play.Label("m_EquipmentField/m_GemValue"));
		Assert.Equal("Lv.1(+0)", Play.Label(First + "m_LvTxt"));
		Assert.Equal("EMtxt027:2", Play.Label("m_EquipmentField/m_AFFreeUpValue"));

		// A second reset inside the new cooldown needs 50 gems with only 10 held. It is refused,
		// and the +1 stays.
		Play.Do("click " + First + "m_AddBtn", "click m_EMlevelUpUI/m_SetBtn", "wait 1", "click m_EMlevelUpUI/m_ResetBtn", "click ConfirmationWindow/m_YesBtn");
		Assert.Equal("cannotAffordGem", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Equal("Lv.1(+1)", Play.Label(First + "m_LvTxt"));
		Assert.Equal("10", Play.Label("UI_Control/m_GemLabel"));
	}

	[Fact]
	public void ASkillLearnedWithoutTheOneBeforeItTakesItsPoint()
	{
		WithPoints(0);
		// Level 30 and 1000 coins let the hero learn the second skill while the first is still
		// unlearned.
		HeroForm.instance.m_CharacterLV = 30;
		PXSave.instance.coin = 1000;
		Play.Do("click m_ChUIMenuBut", "click m_HeroSkillItem2/m_Btn", "click m_EmUIMenuBut", "wait 1", "click m_SetSkillPointsBtn", "wait 1");
		Play.Do("click " + First + "m_AddBtn", "click m_EMlevelUpUI/m_SetBtn", "wait 1");
		Assert.Equal("Lv.1(+1)", Play.Label(First + "m_LvTxt"));
		Assert.Equal("EMtxt027:0", Play.Label("m_EquipmentField/m_SkillFreeUpValue"));
		// The point lands on index 1, the second skill's slot.
		Assert.Equal(1, (int)EquipmentForm.instance.m_SkillPoints[1]);
	}

	/// <summary>
	/// Visits the artifact tab and returns to the equipment tab, handing back the first artifact
	/// row's level label.
	/// </summary>
	static string ArtifactsRow()
	{
		Play.Do("click m_AFUIMenuBut", "wait 1");
		string row = Play.Label("m_AFItem1/m_AFLv");
		Play.Do("click m_EmUIMenuBut", "wait 1");
		return row;
	}

	[Fact]
	public void ALoneArtifactHasItsRowEquipmentTakesAPointAndAResetAfterTheCooldownIsFree()
	{
		WithPoints(60, "AF016");
		Play.Do("click m_SetAFPointsBtn", "wait 1");
		// With one artifact, the first row holds AF016.
		Assert.Equal("AF016", Play.Label(First + "m_ItemNameTxt"));
		Play.Do("click " + First + "m_AddBtn", "click m_EMlevelUpUI/m_SetBtn", "wait 1", "click m_EMlevelUpUI/m_CloseBtn");

		Play.Do("click m_SetEMPointsBtn", "wait 1", "click " + First + "m_AddBtn", "click m_EMlevelUpUI/m_SetBtn", "wait 1");
		// Equipment level 200 plus the one point shows as Lv.200(+1).
		Assert.Equal("Lv.200(+1)", Play.Label(First + "m_LvTxt"));
		Assert.Equal("EMtxt027:0", Play.Label("m_EquipmentField/m_EMFreeUpValue"));

		// Thirteen hours is past the cooldown. The reset opens no confirmation window, clears the
		// point and keeps all 60 gems.
		GameServer.TestOnlyClockOffset = TimeSpan.FromHours(13);
		try
		{
			Play.Do("click m_EMlevelUpUI/m_CloseBtn", "click m_SetAFPointsBtn", "wait 1", "click m_EMlevelUpUI/m_ResetBtn", "wait 1");
			Assert.Null(Play.Label("ConfirmationWindow/m_MessageTxt"));
			Assert.Equal("Lv.1(+0)", Play.Label(First + "m_LvTxt"));
			Assert.Equal("60", Play.Label("UI_Control/m_GemLabel"));
		}
		finally { GameServer.TestOnlyClockOffset = TimeSpan.Zero; }
	}
}
