using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Tap the monster, earn coins, clear stages.
public class BattleTests
{
	static double HP()
	{
		return double.Parse(Play.Label("UI_Control/m_BakemonoHP").Replace(" HP", ""));
	}

	[Fact]
	public void TapsKillMonstersForCoinsAndTenKillsAndTheBossClearTheLevel()
	{
		List<string> log = new List<string>();
		Engine.Log = log.Add;
		Play.NewAccount();
		Assert.Equal("29 HP", Play.Label("UI_Control/m_BakemonoHP"));
		Play.Do("tap 5");
		Assert.InRange(HP(), 1, 28);
		Play.Do("tap 30", "wait 3");
		Assert.Equal("1 / 10", Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.Equal("1", Play.Label("UI_Control/m_MoneyLabel"));
		for (int i = 0; i < 40 && Play.Label("UI_Control/m_LevelLabel") != "2"; i++) Play.Do("tap 30");
		Assert.Equal("2", Play.Label("UI_Control/m_LevelLabel"));
		Assert.Equal(1d, (double)PXSave.instance.KillBossCount);
		Assert.DoesNotContain(log, l => l.Contains("Exception"));
	}

	[Fact]
	public void AMoneyMonsterKnowsItsTypeAndCountsAsAMoneyKill()
	{
		Play.NewAccount();
		// Past level 11 and with a sure money chance, the next monster is the money monster.
		PXSave.instance.NowLevel = 11;
		PxTapGameControl.instance.m_MoneyBossShow = 100;
		HeroForm.instance.m_AttackDamage = 1e9;
		Play.Do("tap 1", "wait 4");
		Assert.Equal("SP112(Clone)", Play.Label("UI_Control/m_BakemonoName"));
		Play.Do("tap 1", "wait 1");
		Assert.Equal(1d, (double)PXSave.instance.KillMoneyBakemonoCount);
		Assert.Equal(2d, (double)PXSave.instance.KillBakemonoCount);
	}

	[Fact]
	public void APetHitsEachSecondAndTapsWithNoMonsterStandingDoNothing()
	{
		Play.Fresh();
		Play.Do("tap 3");
		Play.Do("click NewAccountButton", "wait 1", "click CloseButton", "wait 5");
		Play.Do("click m_PetUIMenuBut");
		// The coins land as a kill's coins do.
		PXSave.earnCurrency(InGameCurrency.coin, 50);
		PxTapGameControl.instance.UpdateUI();
		Play.Do("click m_SummonPetField/m_Item1/m_Btn", "wait 1");
		Assert.Equal("1", Play.Label("m_SummonPetField/m_Item1/m_LvText"));
		Assert.Equal("5", Play.Label("m_DPSTxt"));
		double hp = HP();
		Play.Do("wait 2");
		Assert.True(HP() < hp);
		Assert.Equal(0d, (double)PXSave.instance.TouchCount);
		// The pets kill it; while the next monster walks in, taps hit nothing.
		for (int i = 0; i < 100 && PXSave.instance.KillBakemonoCount < 1f; i++) Play.Do("wait 0.1");
		Assert.Equal(1d, (double)PXSave.instance.KillBakemonoCount);
		Play.Do("tap 5");
		Assert.Equal(0d, (double)PXSave.instance.TouchCount);
		Assert.Equal(1d, (double)PXSave.instance.KillBakemonoCount);
		// A dead pet (as a boss leaves it) deals nothing.
		PetForm.instance.m_State[0] = 3;
		Play.Do("wait 3");
		hp = HP();
		Play.Do("wait 2");
		Assert.Equal("0", Play.Label("m_DPSTxt"));
		Assert.Equal(hp, HP());
	}
}
