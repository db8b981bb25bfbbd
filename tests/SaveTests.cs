using System;
using System.IO;
using SimpleJSON;
using SystemSettings;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

public class SaveTests
{
	static readonly string[] Kept = { "UI_Control/m_LevelLabel", "UI_Control/m_LevelPointLabel", "UI_Control/m_MoneyLabel", "UI_Control/m_GemLabel", "PXHUD/m_LevelLabel" };

	static void SignInAgain(double i_hoursAway = 0)
	{
		Play.Start();
		GameServer.TestOnlyClockOffset = TimeSpan.FromHours(i_hoursAway);
		Play.Do("click LoginButton", "wait 5");
	}

	// Play, save with the button, restart and sign in: level, coins, gems, hero, music volume and
	// the placed emblem are as they were (the emblem once, not doubled by the second load).
	[Fact]
	public void SavedGameContinuesAfterARestart()
	{
		Play.NewAccount();
		Play.Do("click CheckinTab/CloseButton", "tap 40", "wait 3");
		PXSave.earnCurrency(InGameCurrency.coin, 100);
		Play.Do("click m_ChUIMenuBut", "click m_HeroItem/m_Btn", "click m_HeroItem/m_Btn");
		SettingData.instance.musicVolume = 0.3f;
		HeroForm.m_EMAxx.Add(101); HeroForm.m_EMAxX.Add(1f); HeroForm.m_EMAxY.Add(2f); HeroForm.m_EMCount = 1;
		string[] before = Array.ConvertAll(Kept, Play.Label);
		Assert.Equal("Lv.3", before[4]);
		Play.Do("click ButtonSave", "wait 1");
		Assert.Equal("save", Play.Label("TextEffect/m_NoticeTxt"));

		try
		{
			SignInAgain();
			Assert.Equal(before, Array.ConvertAll(Kept, Play.Label));
			Assert.Equal(0.3f, SettingData.instance.musicVolume);
			Assert.Equal(new object[] { 101 }, HeroForm.m_EMAxx.ToArray());
		}
		finally { HeroForm.m_EMAxx.Clear(); HeroForm.m_EMAxX.Clear(); HeroForm.m_EMAxY.Clear(); HeroForm.m_EMCount = 0; }
	}

	// Back after two hours with a pet: the pet is kept, and the offline coins are paid once; ten
	// minutes played after it add nothing, and the next time away runs from the last save.
	[Fact]
	public void OfflineCoinsArePaidOnceOnReturn()
	{
		Play.NewAccount();
		PXSave.earnCurrency(InGameCurrency.coin, 100);
		Play.Do("click CheckinTab/CloseButton", "click m_ChUIMenuBut", "click m_HeroItem/m_Btn", "click m_PetUIMenuBut", "click m_SummonPetField/m_Item1/m_Btn", "click ButtonSave", "wait 1");
		try
		{
			SignInAgain(2);
			Play.Do("click m_PetUIMenuBut");
			Assert.Equal("1", Play.Label("m_SummonPetField/m_Item1/m_LvText"));
			Play.Do("click m_OfflineCoinBtn");
			Assert.StartsWith("2:00:", Play.Label("OfflineAttackPanel/m_TimeTxt"));
			string offered = Play.Label("OfflineAttackPanel/m_CoinTxt");
			Assert.NotEqual("0", offered);
			Play.Do("click OfflineAttackPanel/m_CollectBtn");
			Assert.Equal("earn " + offered, Play.Label("TextEffect/m_NoticeTxt"));
			double coins = (double)PXSave.instance.coin;
			Play.Do("click m_OfflineCoinBtn", "click OfflineAttackPanel/m_CollectBtn");
			Assert.Equal(coins, (double)PXSave.instance.coin);
			Assert.Equal("offlineNoCoin", Play.Label("TextEffect/m_NoticeTxt"));
			Play.Do("wait 600", "click m_OfflineCoinBtn");
			Assert.Equal("0:00:00", Play.Label("OfflineAttackPanel/m_TimeTxt"));
			Play.Do("click OfflineAttackPanel/m_CollectBtn");
			Assert.Equal("offlineNoCoin", Play.Label("TextEffect/m_NoticeTxt"));
			Play.Do("click ButtonSave", "wait 1");

			SignInAgain(3);
			Play.Do("click m_OfflineCoinBtn");
			Assert.StartsWith("1:00:", Play.Label("OfflineAttackPanel/m_TimeTxt"));
		}
		finally { GameServer.TestOnlyClockOffset = TimeSpan.Zero; }
	}

	// A cloud save broken (hero level 0) with no local copy falls back to the server's previous save.
	[Fact]
	public void BrokenCloudSaveWithoutALocalCopyLoadsThePreviousSave()
	{
		Play.NewAccount();
		Play.Do("click CheckinTab/CloseButton", "tap 40", "wait 3", "click ButtonSave", "wait 1");
		string points = Play.Label("UI_Control/m_LevelPointLabel");
		JSONClass broken = (JSONClass)JSON.Parse(PlayerPrefs.GetString("data"));
		broken["characterform"]["lv"].AsInt = 0;
		GameServer.uploadSave(broken.ToString(), null, true);
		Play.Do("wait 1");
		PlayerPrefs.DeleteKey("data");

		SignInAgain();
		Assert.Equal(points, Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.Equal("Lv.1", Play.Label("PXHUD/m_LevelLabel"));
	}

	// A cloud save in the encrypted format (the cipher stand-in's "plain:" text) that SaveJson wrote
	// passes its check and loads. One whose gems were changed after falls back to it, and a save at
	// hero level 0 keeps that copy (still readable) on this machine and sends it to the server.
	[Fact]
	public void EncryptedCloudSaveLoadsAndAChangedOneFallsBackToIt()
	{
		Play.NewAccount();
		Play.Do("click CheckinTab/CloseButton", "tap 40", "wait 3", "click ButtonSave", "wait 1");
		string points = Play.Label("UI_Control/m_LevelPointLabel"), good = PlayerPrefs.GetString("data");
		GameServer.uploadSave("plain:" + good, null, true);
		Play.Do("wait 1");

		SignInAgain();
		Assert.Equal(points, Play.Label("UI_Control/m_LevelPointLabel"));
		Assert.Equal("Lv.1", Play.Label("PXHUD/m_LevelLabel"));
		JSONClass changed = (JSONClass)JSON.Parse(good);
		changed["gem"].AsInt += 1000;
		GameServer.uploadSave("plain:" + changed.ToString(), null, true);
		Play.Do("wait 1");

		SignInAgain();
		Assert.Equal(points, Play.Label("UI_Control/m_LevelPointLabel"));
		HeroForm.instance.m_CharacterLV = 0;
		Play.Do("click ButtonSave", "wait 1");
		Assert.Equal("save", Play.Label("TextEffect/m_NoticeTxt"));
		string sent = null;
		GameServer.downloadSave((e, m) => sent = m);
		Play.Do("wait 1");
		Assert.Equal(1, JSON.Parse(sent)["characterform"]["lv"].AsInt);
	}

	// A save that can't be fetched (network error) or read (the server answers an empty save, three
	// tries) asks the player to resume rather than leaving the loading screen up or asking the server
	// again and again; resuming once the save is back loads it.
	[Fact]
	public void UnfetchableOrUnreadableCloudSaveAsksToResume()
	{
		Play.NewAccount();
		Play.Do("click CheckinTab/CloseButton", "tap 40", "wait 3", "click ButtonSave", "wait 1");
		string points = Play.Label("UI_Control/m_LevelPointLabel"), file = Path.Combine(Path.GetDirectoryName(PlayerPrefs.FilePath), "GameServer.json");
		JSONNode state = JSON.Parse(File.ReadAllText(file));
		string good = state["save"];
		state["save"] = "";
		File.WriteAllText(file, state.ToString());
		Play.Start();
		GameServer.TestOnlyError = "network error";
		Play.Do("click LoginButton", "wait 5");
		Assert.Equal("confirmResumeGame", Play.Label("ConfirmationWindow/m_MessageTxt"));
		Assert.Null(Play.Label("Loading/m_LoadingTxt"));

		GameServer.TestOnlyError = null;
		Play.Do("click ConfirmationWindow/m_YesBtn", "wait 5");
		Assert.Equal("confirmResumeGame", Play.Label("ConfirmationWindow/m_MessageTxt"));
		GameServer.uploadSave(good, null, true);
		Play.Do("wait 1", "click ConfirmationWindow/m_YesBtn", "wait 5");
		Assert.Equal(points, Play.Label("UI_Control/m_LevelPointLabel"));
	}
}
