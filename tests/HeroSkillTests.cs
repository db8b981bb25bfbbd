using UnityEngine;
using Xunit;

public class HeroSkillTests
{
	// A hero of that level with those coins, the hero tab open and up to date.
	static void Hero(int i_lv, double i_coin)
	{
		Play.NewAccount();
		HeroForm.instance.m_CharacterLV = i_lv;
		PXSave.instance.coin = i_coin;
		Play.Do("click m_ChUIMenuBut");
		PxTapGameControl.instance.UIUpdateNOW();
	}

	static double Kills { get { return PXSave.instance.KillBakemonoCount; } }

	[Fact]
	public void SkillsAreLearnedLevelledFiredAndCoolDown()
	{
		Hero(30, 200);
		Play.Do("click m_HeroSkillItem1/m_Btn", "click m_HeroSkillItem2/m_Btn", "click m_HeroSkillItem1/m_Btn");
		Assert.Equal("Lv.2", Play.Label("m_HeroSkillItem1/m_LvText"));
		Assert.Equal("Lv.1", Play.Label("m_HeroSkillItem2/m_LvText"));
		Assert.Equal(200d - 35 - 50 - 70, (double)PXSave.instance.coin);
		Assert.Equal("[SK002]", Play.Label("m_HeroSkill2/m_SkillIconUI"));

		// The first skill winds up for 3 s, then its burst (10 x (level + 1) taps) kills the monster.
		double kills = Kills;
		Play.Do("click m_HeroSkill1/m_SkillIconUI", "wait 1");
		Assert.Equal("00:01", Play.Label("m_HeroSkill1/m_TimeTxtUI"));
		Play.Do("wait 3");
		Assert.Equal(kills + 1, Kills);
		Assert.StartsWith("09:5", Play.Label("m_HeroSkill1/m_TimeTxtUI"));

		// The second one hits for 30 s, then cools down; a press then is refused.
		Play.Do("click m_HeroSkill2/m_SkillIconUI", "wait 10");
		Assert.Equal("00:19", Play.Label("m_HeroSkill2/m_TimeTxtUI"));
		Assert.True(Kills > kills + 1);
		Play.Do("wait 21", "click m_HeroSkill2/m_SkillIconUI", "wait 1");
		Assert.Equal(3, HeroSkillForm.GetSkillState(1));
		Assert.StartsWith("09:2", Play.Label("m_HeroSkill2/m_TimeTxtUI"));

		// A long press shows the skill's tooltip.
		Assert.DoesNotContain(Host.Show(null), l => l.StartsWith("tooltip: "));
		Play.Do("press m_HeroSkill2/m_SkillIconUI 1");
		Assert.Contains(Host.Show(null), l => l.StartsWith("tooltip: 【[CCCC00]cohtap0040[-]】"));
	}

	[Fact]
	public void ASkillNeedsItsHeroLevelAndItsCoins()
	{
		Hero(4, 1000);
		Play.Do("click m_HeroSkillItem1/m_Btn");
		Assert.Equal("needHeroLv 5", Play.Label("m_NoticeTxt"));
		Assert.Equal(0, HeroSkillForm.GetSkillLv(0));
		Hero(5, 34);
		Play.Do("click m_HeroSkillItem1/m_Btn");
		Assert.Equal("cannotAfford", Play.Label("m_NoticeTxt"));
		Assert.Equal(0, HeroSkillForm.GetSkillLv(0));
		Assert.Equal(34d, (double)PXSave.instance.coin);
	}

	[Fact]
	public void TheFirstSkillWindingUpOutlastsAPauseOfTheBattleAndClearsTheScreen()
	{
		Hero(10, 100);
		Play.Do("click m_HeroSkillItem1/m_Btn", "click m_HeroSkill1/m_SkillIconUI", "wait 1");
		Bakemono monster = PxTapGameControl.instance.m_NowBakemono;
		double hp = monster.m_HP;
		// What the weekly boss, the map editor and an artifact's reveal do to the skill bar, and undo.
		foreach (HeroSkill s in PxTapGameControl.instance.m_Clontrol.m_HeroSkill) s.SkillOrBuffStop(false);
		Play.Do("wait 0.5");
		foreach (HeroSkill s in PxTapGameControl.instance.m_Clontrol.m_HeroSkill) s.SkillOrBuffStop(true);
		Play.Do("wait 4");
		Assert.True(monster.m_HP < hp);
		Assert.Equal(0f, PxTapGameControl.instance.m_LevelSceneBG.m_SkillMask.color.a);
		Assert.Equal(3, HeroSkillForm.GetSkillState(0));
	}
}
