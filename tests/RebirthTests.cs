using Xunit;

// Rebirth for Trans Crystals. Stage 80 is reached by setting the game's own
// PXSave.NowLevel, as a player who got there has it.
public class RebirthTests
{
	static void Rebirth()
	{
		Play.Do("click m_HeroReItem/m_Btn", "click ConfirmationWindow/m_YesBtn", "wait 8");
	}

	[Fact]
	public void FromStageEightyARebirthPaysCrystalsAndPutsLevelHeroAndPetsBack()
	{
		Play.NewAccount();
		Play.Do("click m_PetUIMenuBut");
		PXSave.earnCurrency(InGameCurrency.coin, 55);
		PxTapGameControl.instance.UpdateUI();
		Play.Do("click m_SummonPetField/m_Item1/m_Btn", "click m_ChUIMenuBut", "click m_HeroItem/m_Btn", "wait 1");
		Assert.Equal("Lv.2", Play.Label("m_HeroItem/m_LvText"));
		Assert.Equal("+0 TransCrystal", Play.Label("m_HeroReItem/m_CrystalText"));
		Play.Do("click m_HeroReItem/m_Btn");
		Assert.Equal("reincarnNeed 80", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Null(Play.Label("ConfirmationWindow/m_MessageTxt"));

		PXSave.instance.NowLevel = 79;
		Play.Do("click m_HeroReItem/m_Btn");
		Assert.Equal("reincarnAsk +5 TransCrystal", Play.Label("ConfirmationWindow/m_MessageTxt"));
		Play.Do("click ConfirmationWindow/m_YesBtn", "wait 8");
		Assert.Equal("5", Play.Label("UI_Control/m_AFLabel"));
		Assert.Equal("1", Play.Label("UI_Control/m_LevelLabel"));
		Assert.Equal("0 / 10", Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.Equal("0", Play.Label("UI_Control/m_MoneyLabel"));
		Assert.Equal("Lv.1", Play.Label("m_HeroItem/m_LvText"));
		Assert.Equal("0", Play.Label("m_DPSTxt"));
		Assert.Equal(1d, (double)PXSave.instance.ReincarnCount);

		// Kept over a restart: the crystals and the rebirth; the pet is not bought any more and can be bought again.
		Play.Do("wait 6");
		Play.Start();
		Play.Do("click LoginButton", "wait 5");
		// After a rebirth, the rank event that the server runs has its button.
		Assert.Equal("[DayBattle]", Play.Label("UI_Control/m_RankBtn"));
		Play.Do("click m_RankBtn", "click m_PetUIMenuBut");
		Assert.Equal("[m_IsGotoRankPanel]", Play.Label("m_RankBtn/m_IsGotoRankPanel"));
		Assert.Equal("5", Play.Label("UI_Control/m_AFLabel"));
		Assert.Equal("0", Play.Label("m_SummonPetField/m_Item1/m_LvText"));
		Play.Do("click StatisticsButton");
		Assert.Equal("1", Play.Label("AllStatistics/m_ReincarnCount"));
		Assert.Equal("5", Play.Label("AllStatistics/m_TcCount"));
		Assert.Equal("0m ", Play.Label("AllStatistics/m_ReincarnLastTime"));
		Play.Do("click AllStatistics/CloseButton");
		PXSave.earnCurrency(InGameCurrency.coin, 50);
		PxTapGameControl.instance.UpdateUI();
		Play.Do("click m_SummonPetField/m_Item1/m_Btn", "wait 1");
		Assert.Equal("1", Play.Label("m_SummonPetField/m_Item1/m_LvText"));
	}

	[Fact]
	public void ARebirthDuringABossFightEndsTheFightAndANoLeavesAllAsItWas()
	{
		Play.NewAccount();
		for (int i = 0; i < 60 && Play.Label("UI_Control/m_LevelPointLabel") != "BOSS"; i++) Play.Do("tap 20");
		Play.Do("wait 2");
		PXSave.instance.NowLevel = 79;
		Play.Do("click m_ChUIMenuBut", "click m_HeroReItem/m_Btn", "click ConfirmationWindow/m_NoBtn", "wait 1");
		Assert.Equal("BOSS", Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.Equal(0d, (double)PXSave.instance.ReincarnCount);
		Rebirth();
		Play.Do("wait 35");
		Assert.Null(Play.Label("m_BossTimeTxt"));
		Assert.Null(Play.Label("m_BossButtxt"));
		Assert.Equal("0 / 10", Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.False(PXSave.instance.IsKillBoss);
	}

	// The skills are learned by play, the hero's level set as a player who got there has it.
	[Fact]
	public void SkillsInUseAtARebirthStopAndStayUnlearnedAndTheBestLevelKeepsTheRebirthsStage()
	{
		Play.NewAccount();
		HeroForm.instance.m_CharacterLV = 25;
		PXSave.earnCurrency(InGameCurrency.coin, 230);
		PxTapGameControl.instance.UpdateUI();
		Play.Do("click m_ChUIMenuBut", "click m_HeroSkillItem1/m_Btn", "click m_HeroSkillItem2/m_Btn", "click m_HeroSkillItem3/m_Btn",
			"click m_HeroSkill3/m_SkillIconUI", "wait 31", "click m_HeroSkill2/m_SkillIconUI", "click m_HeroSkill1/m_SkillIconUI", "wait 1");
		Assert.NotNull(Play.Label("m_HeroSkill2/m_TimeTxtUI"));
		Assert.NotNull(Play.Label("m_HeroSkill1/m_TimeTxtUI"));
		// Stage 80 is reached after the last report to the server.
		PXSave.instance.NowLevel = 79;
		Rebirth();
		// A flying reward's buff on skill 3, cooling down at the rebirth, ends with the skill unlearned.
		PxTapGameControl.instance.m_Clontrol.m_HeroSkill[2].BuffSkill();
		Play.Do("wait 30");
		Assert.Equal(0f, PxTapGameControl.instance.m_LevelSceneBG.m_SkillMask.color.a);
		Assert.Equal("0 / 10", Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.Equal("0", Play.Label("UI_Control/m_MoneyLabel"));
		Assert.Equal("Lv.0", Play.Label("m_HeroSkillItem2/m_LvText"));
		for (int i = 1; i <= 3; i++) Assert.Null(Play.Label("m_HeroSkill" + i + "/m_SkillIconUI"));
		Play.Do("click StatisticsButton");
		Assert.Equal("80", Play.Label("AllStatistics/m_MaxLevel"));

		Play.Do("click AllStatistics/CloseButton", "wait 6");
		Play.Start();
		Play.Do("click LoginButton", "wait 5");
		for (int i = 1; i <= 3; i++) Assert.Null(Play.Label("m_HeroSkill" + i + "/m_SkillIconUI"));
	}
}
