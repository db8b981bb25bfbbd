using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

public class PetTests
{
	static double Coin { get { return PXSave.instance.coin; } }

	// Coins as the battle would have earned them, with the open tab brought up to date.
	static void Give(double i_coin)
	{
		PXSave.instance.coin = i_coin;
		PxTapGameControl.instance.UIUpdateNOW();
	}

	// Presses a row's button and returns the coins it took.
	static double Spent(string i_click)
	{
		double before = Coin;
		Play.Do("click " + i_click, "wait 0.1");
		return before - Coin;
	}

	[Fact]
	public void PetsAreBoughtLevelledAndLearnAtThePricesShownAndDealTheirDps()
	{
		Play.NewAccount();
		Play.Do("click m_PetUIMenuBut");
		Assert.Null(Play.Label("m_Item2/m_PetName"));
		Give(3000);
		Assert.Equal("PT002", Play.Label("m_Item2/m_PetName"));
		Assert.Equal("50", Play.Label("m_Item1/m_SpendCoinText"));
		Assert.Equal(50d, Spent("m_Item1/m_Btn"));
		Assert.Equal("1", Play.Label("m_Item1/m_LvText"));
		Assert.Equal("5", Play.Label("m_Item1/m_DpsText"));

		Bakemono monster = PxTapGameControl.instance.m_NowBakemono;
		double hp = monster.m_HP;
		Play.Do("wait 1.5");
		Assert.True(monster.m_HP < hp && (hp - monster.m_HP) % 5 == 0);

		Assert.Equal(300d, Spent("m_Item2/m_Btn"));
		Assert.Equal(Play.Label("UI_Control/m_MoneyLabel"), Play.Label("m_SummonPetField/m_CoinValue"));
		Assert.Equal("54", Play.Label("m_Item1/m_SpendCoinText"));
		Assert.Equal(54d, Spent("m_Item1/m_Btn"));
		Assert.Equal("2", Play.Label("m_Item1/m_LvText"));

		Play.Do("click m_SummonPetField/m_LvUpxNBtn");
		Assert.Equal("x10", Play.Label("m_SummonPetField/m_LvUpxNText"));
		double shown = double.Parse(Play.Label("m_Item1/m_SpendCoinText"));
		Assert.Equal(shown, Spent("m_Item1/m_Btn"));
		Assert.Equal("12", Play.Label("m_Item1/m_LvText"));

		// Level 10 reached: the button learns the first skill, which raises the pet's DPS.
		Assert.Equal("cohtap101", Play.Label("m_Item1/m_BtnTitle"));
		string dps = Play.Label("m_Item1/m_DpsText");
		Assert.Equal(double.Parse(Play.Label("m_Item1/m_SpendCoinText")), Spent("m_Item1/m_Btn"));
		Assert.Equal(1, PetForm.GetSkillCount(0));
		Assert.NotEqual(dps, Play.Label("m_Item1/m_DpsText"));

		// x100 costs more than the coins: the greyed button takes no press.
		Play.Do("click m_SummonPetField/m_LvUpxNBtn");
		Assert.Equal(0d, Spent("m_Item1/m_Btn"));
		Assert.Equal("12", Play.Label("m_Item1/m_LvText"));
	}

	[Fact]
	public void TheMaxStepBuysAsManyLevelsAsTheCoinsPayForAndNoMore()
	{
		Play.NewAccount();
		Play.Do("click m_PetUIMenuBut");
		Give(1000);
		Play.Do("click m_Item1/m_Btn", "wait 0.1");
		Play.Do("click m_SummonPetField/m_LvUpxNBtn", "click m_SummonPetField/m_LvUpxNBtn", "click m_SummonPetField/m_LvUpxNBtn");
		Assert.Equal("Max", Play.Label("m_SummonPetField/m_LvUpxNText"));
		double shown = double.Parse(Play.Label("m_Item1/m_SpendCoinText"));
		double before = Coin;
		Assert.Equal(shown, Spent("m_Item1/m_Btn"));
		Assert.True(shown <= before && PetForm.GetLv(0) > 2);
	}

	[Fact]
	public void APetAtLevel1000EvolvesAndItsSkillsStartAnew()
	{
		Play.NewAccount();
		Play.Do("click m_PetUIMenuBut");
		Give(100);
		Play.Do("click m_Item1/m_Btn", "wait 0.1");
		// Levelled to 1000 with its seven skills, as the server keeps it.
		GameServer.petQuery(new PetQuery(PetAction.levelUpPet, "PT001", 999, 7, PetStatus.alive), null);
		PetForm.instance.m_Lv[0] = 1000;
		PetForm.instance.m_SkillCount[0] = 7;
		Give(1e40);
		Assert.Equal("cohtap109", Play.Label("m_Item1/m_BtnTitle"));
		// A refused request leaves the pet unevolved, with its skills.
		Play.Do("wait 0.1");
		GameServer.TestOnlyError = "network error";
		Play.Do("click m_Item1/m_Btn", "wait 0.1");
		GameServer.TestOnlyError = null;
		Assert.Equal(0, PetForm.GetEvolution(0));
		Assert.Equal(7, PetForm.GetSkillCount(0));
		Assert.Equal(1e40, Coin);
		Give(1e40);
		Play.Do("click m_Item1/m_Btn", "wait 0.1");
		Assert.Equal("1001", Play.Label("m_Item1/m_LvText"));
		Assert.Equal(0, PetForm.GetSkillCount(0));
		Play.Start();
		Play.Do("click LoginButton", "wait 3");
		Assert.Equal(1001, PetForm.GetLv(0));
		Assert.Equal(1, PetForm.GetEvolution(0));
	}

	[Fact]
	public void ADeadPetRevivesForGemsWhenTheyAreEnoughOrWhenItsTimeEnds()
	{
		Play.NewAccount();
		Play.Do("click m_PetUIMenuBut");
		Give(1000);
		Play.Do("click m_Item1/m_Btn", "wait 0.1", "click m_Item2/m_Btn", "wait 0.1");
		// A boss kills both pets (the server keeps their revive times); the game starts again.
		GameServer.petQuery(new PetQuery(PetAction.liveDeadPet, "PT001", PetStatus.dead, GameServer.ServerTime.AddSeconds(1000)), null);
		GameServer.petQuery(new PetQuery(PetAction.liveDeadPet, "PT002", PetStatus.dead, GameServer.ServerTime.AddSeconds(30)), null);
		Play.Do("wait 0.1");
		Play.Start();
		Play.Do("click LoginButton", "wait 2", "click m_PetUIMenuBut");
		Assert.Equal(3, PetForm.GetPetState(0));
		Assert.Equal("cohtap107", Play.Label("m_Item1/m_BtnTitle"));
		Assert.Equal("cohtap107", Play.Label("m_Item2/m_BtnTitle"));
		Assert.Equal("59", Play.Label("m_Item1/m_SpendCoinText"));

		// 59 gems are more than the player has: refused.
		Play.Do("click m_Item1/m_Btn", "wait 0.1");
		Assert.Equal("cannotAffordGem", Play.Label("m_NoticeTxt"));
		Assert.Equal(3, PetForm.GetPetState(0));

		PXSave.instance.gem = 100;
		Play.Do("wait 1", "click m_Item1/m_Btn", "wait 0.1");
		Assert.Equal(1, PetForm.GetPetState(0));
		Assert.Equal(41, (int)PXSave.instance.gem);

		// The second pet comes back by itself when its time ends.
		Assert.Equal(3, PetForm.GetPetState(1));
		Play.Do("wait 30");
		Assert.Equal(1, PetForm.GetPetState(1));
		Assert.Equal("1", Play.Label("m_Item2/m_LvText"));
	}

	// An artifact upgraded in a dead pet's last second prices its revive again: at no gems, never below.
	[Fact]
	public void InItsLastSecondADeadPetRevivesForNoGemsAndNeverForMore()
	{
		Play.NewAccount();
		Play.Do("click m_PetUIMenuBut");
		Give(50);
		Play.Do("click m_Item1/m_Btn", "wait 0.1");
		GameServer.ItemList["AF000"].AsInt = 1;
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "TransCrystal", 20), null);
		GameServer.petQuery(new PetQuery(PetAction.liveDeadPet, "PT001", PetStatus.dead, GameServer.ServerTime.AddSeconds(100)), null);
		Play.Do("wait 0.1");
		Play.Start();
		Play.Do("click LoginButton", "wait 5", "click m_PetUIMenuBut");
		// Just after the countdown's tick, the clock moves on to half a second before the revive time.
		string shown = Play.Label("m_Item1/m_BtnText");
		for (int i = 0; i < 40 && Play.Label("m_Item1/m_BtnText") == shown; i++) Play.Do("wait 0.03");
		GameServer.TestOnlyClockOffset = Convert.ToDateTime(PetForm.GetRebornTime(0)) - GameServer.ServerTime - TimeSpan.FromSeconds(0.5);
		try
		{
			Play.Do("click m_AFUIMenuBut", "click m_AFItem1/m_Btn", "wait 0.1", "click m_PetUIMenuBut");
			Assert.Equal(3, PetForm.GetPetState(0));
			Assert.Equal("0", Play.Label("m_Item1/m_SpendCoinText"));
			Play.Do("click m_Item1/m_Btn", "wait 0.1");
			Assert.Equal(35, (int)PXSave.instance.gem);
		}
		finally { GameServer.TestOnlyClockOffset = TimeSpan.Zero; }
	}

	// The shop's pet level-up item raises the pet owned by a level, and the server keeps it.
	[Fact]
	public void ThePetLevelUpItemRaisesAnOwnedPetAndTheLevelIsKept()
	{
		Play.NewAccount();
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "gem", 40), null);
		Play.Do("click m_PetUIMenuBut");
		Give(50);
		Play.Do("click m_Item1/m_Btn", "wait 0.1");
		Play.Start();
		Play.Do("click LoginButton", "wait 5", "click m_EmUIMenuBut", "click m_EmListBtn", "wait 1", "click m_EmShopBtn", "wait 1", "click m_EmShopUI/m_Item8", "click m_EmShopUI/m_Btn", "wait 2");
		Assert.Equal("PT001 Lv 2", Play.Label("TextEffect/m_NoticeTxt"));
		Play.Start();
		Play.Do("click LoginButton", "wait 5", "click m_PetUIMenuBut");
		Assert.Equal("2", Play.Label("m_Item1/m_LvText"));
	}

	[Fact]
	public void AWeaponItemStrengthensOnePetsWeaponAndIsSpent()
	{
		Play.NewAccount();
		// A reward of one weapon item, as the check-in gives it.
		GameServer.ItemList["11"].AsInt = 1;
		PxTapGameControl.instance.m_ItemPetUPWeapon += 1;
		PxTapGameControl.instance.m_Clontrol.m_PetWeaponBtn.SetActive(true);
		Play.Do("click m_PetWeaponBtn", "wait 0.5");
		Assert.Equal(1, PetForm.instance.m_StrengthenCount.Sum());
		int pet = Array.IndexOf(PetForm.instance.m_StrengthenCount, 1);
		Assert.Equal(0, GameServer.ItemList["11"].AsInt);
		Assert.Equal(1, GameServer.ItemList[PetForm.GetName(pet)].AsInt);
		Assert.StartsWith("stp1/33", Play.Label("PetWeapon/m_AllTxt"));
		Assert.False(PxTapGameControl.instance.m_Clontrol.m_PetWeaponBtn.activeSelf);

		Play.Do("click PetWeapon/" + pet);
		Assert.Equal("+50% DPS", Play.Label("PetWeapon/m_Txt"));
	}
}
