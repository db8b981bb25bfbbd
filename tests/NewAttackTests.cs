/*
 * Tests the tap orb and the boss swipe slash, which the save's NewAttack flags unlock. Unlocked
 * sets the save flags at indices 0, 1, 3 and 4, then opens the hero tab. Monster reads the current
 * monster on each call, so the tests keep a reference wherever the monster may change.
 */
using UnityEngine;
using Xunit;

public class NewAttackTests
{
	// A player whose save holds tiers 1 and 2 of both attacks, with the hero tab open.
	static void Unlocked()
	{
		Play.NewAccount();
		// Index 2 stays false, which leaves touch tier 3 locked for the refusal in the second
		// test.
		PXSave.instance.NewAttack[0] = PXSave.instance.NewAttack[1] = PXSave.instance.NewAttack[3] = PXSave.instance.NewAttack[4] = true;
		Play.Do("click m_ChUIMenuBut");
	}

	static Bakemono Monster { get { return PxTapGameControl.instance.m_NowBakemono; } }

	[Fact]
	public void TwentyTapsLaunchTheOrbAndABossSwipeSlashes()
	{
		Unlocked();
		Assert.Equal("Touch1", Play.Label("TouchAttackItem/m_ItemName"));
		Play.Do("click SlideAttackItem/m_ItemListBtn", "wait 0.5", "click SlideAttackItem/m_ItemBtns2", "wait 0.5");
		Assert.Equal("Slide2", Play.Label("SlideAttackItem/m_ItemName"));
		Play.Do("click m_ChUIMenuBut");

		// Tier 1: the 20th tap launches the orb, which hits for 20 taps.
		Monster.m_HP = 1000;
		Play.Do("tap 19");
		Assert.Equal("<anim01>", Play.Label("TouchAttack1/m_Spin"));
		// The monster is kept before the 20th tap so that the orb's hit is measured on that
		// monster.
		Bakemono monster = Monster;
		Play.Do("tap 1");
		double hp = monster.m_HP;
		Play.Do("wait 1");
		// The orb deals 20 taps' worth of all-touch damage, compared to 3 decimal places.
		Assert.Equal(hp - HeroForm.instance.GetAllTouchDamage() * 20, monster.m_HP, 3);

		// Ten monsters later a boss; after 5 s of its fight the slide marker shows its countdown.
		HeroForm.instance.m_AttackDamage = 1000;
		// With attack set to 1000, up to 40 rounds of a tap and a second run until m_isType
		// reaches 2, the boss fight.
		for (int i = 0; i < 40 && PxTapGameControl.instance.m_isType < 2; i++) Play.Do("tap 1", "wait 1");
		Play.Do("wait 6");
		// The countdown reads like 4.3s and is drawn fading, with alpha below 1.
		Assert.Matches(@"^[1-5]\.\ds$", Play.Label("FloatTextPanel/m_EffectTxt"));
		Assert.True(FloatTextPanel.instance.m_EffectTxt.color.a < 1f);
		Bakemono boss = Monster;
		hp = boss.m_HP;
		Play.Do("swipe SlideAttack1 SlideAttack1/m_Aims");
		// The slash must take at least 105 times the 1000 attack, unless it kills the boss first.
		Assert.True(hp - boss.m_HP >= 1000 * 105 || boss.m_HP <= 0);
		Assert.Null(Play.Label("FloatTextPanel/m_EffectTxt"));
	}

	[Fact]
	public void ALockedTierIsRefusedAndTheUpperOrbWaitsForItsTap()
	{
		Unlocked();
		Play.Do("click TouchAttackItem/m_ItemListBtn", "wait 0.5", "click TouchAttackItem/m_ItemBtns3", "wait 0.5");
		// The tier 3 choice is refused with TouchNot3Txt, and the attack state stays at tier 1.
		Assert.Equal("TouchNot3Txt", Play.Label("m_NoticeTxt"));
		Assert.Equal(1, HeroForm.instance.m_TouchAttackState);

		Play.Do("click TouchAttackItem/m_ItemListBtn", "wait 0.5", "click TouchAttackItem/m_ItemBtns2", "wait 0.5", "click m_ChUIMenuBut");
		Assert.Equal(2, HeroForm.instance.m_TouchAttackState);
		Monster.m_HP = 1000;
		Play.Do("tap 20");
		double hp = Monster.m_HP;
		Play.Do("wait 3");
		Assert.Equal("<anim02>", Play.Label("TouchAttack2/m_Spin"));
		// After 20 taps the tier 2 orb hangs spinning without dealing damage until it is clicked;
		// then it hits for 25 taps.
		Assert.Equal(hp, Monster.m_HP);
		Play.Do("click TouchAttack2", "wait 2");
		Assert.Equal(hp - HeroForm.instance.GetAllTouchDamage() * 25, Monster.m_HP, 3);
		Assert.Null(Play.Label("TouchAttack2/m_Spin"));
	}
}
