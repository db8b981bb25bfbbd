/*
 * Tests hero levelling with coins and the statistics screen, driving the game only through Play's
 * host commands and reading labels and save fields. The first test taps until it has enough coins
 * for two levels (5 then 6, 11 in all). It checks a tap's damage and a refused x10 buy, then
 * restarts to see the level kept. The second test plays past the first boss, checks the statistics
 * screen, and reads what Share wrote beside the test's prefs file.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Level up the hero with coins, and read the statistics screen.
public class HeroTests
{
	static double Coins()
	{
		// Read as a double so that results such as coins - 11 compare exactly with the save.
		return (double)PXSave.instance.coin;
	}

	[Fact]
	public void CoinsLevelTheHeroUpSoTapsHitHarderAndTooFewCoinsAreRefused()
	{
		Play.NewAccount();
		// The loop is bounded at 30 rounds, so a game that earns too little fails at the price
		// checks instead of hanging.
		for (int i = 0; i < 30 && Coins() < 11; i++) Play.Do("tap 30", "wait 2");
		double coins = Coins();
		Play.Do("click m_ChUIMenuBut");
		Assert.Equal("Lv.1", Play.Label("m_HeroItem/m_LvText"));
		Assert.Equal("5", Play.Label("m_HeroItem/m_SpendCoinText"));
		Play.Do("click m_HeroItem/m_Btn");
		Assert.Equal("Lv.2", Play.Label("m_HeroItem/m_LvText"));
		Assert.Equal("2", Play.Label("m_HeroItem/m_DamageText"));
		Assert.Equal("6", Play.Label("m_HeroItem/m_SpendCoinText"));
		Assert.Equal(Play.Label("UI_Control/m_MoneyLabel"), Play.Label("m_CharacterSkillField/m_CoinValue"));
		Play.Do("click m_HeroItem/m_Btn");
		Assert.Equal("Lv.3", Play.Label("m_HeroItem/m_LvText"));
		Assert.Equal("3", Play.Label("m_HeroItem/m_DamageText"));
		// The two levels cost 5 + 6 = 11, the prices shown before each press.
		Assert.Equal(coins - 11, Coins());
		Assert.Equal("Lv.3", Play.Label("PXHUD/m_LevelLabel"));
		// A tap on a standing monster deals the new damage (with the server's damage buff); no critical hit here.
		PxTapGameControl game = PxTapGameControl.instance;
		// Setting crit to 0 keeps the measured HP loss from being multiplied.
		game.m_Crit = 0;
		// This waits up to 50 steps of 0.2 s for the touch panel and a monster with more than 4
		// HP, so the tap lands on a standing monster.
		for (int i = 0; i < 50 && !(game.m_TouchPanel.activeInHierarchy && game.m_NowBakemono.m_HP > 4); i++) Play.Do("wait 0.2");
		double hp = game.m_NowBakemono.m_HP;
		Play.Do("tap 1");
		// Scaling the loss by GetDMG / GetAllTouchDamage takes the server's buff out. For example,
		// a loss of 3.6 with an all-touch damage of 3.6 gives 3.6 * 3 / 3.6 = 3. The ratio is
		// rounded to 6 places to absorb float error.
		Assert.Equal(3, System.Math.Round((hp - game.m_NowBakemono.m_HP) * HeroForm.instance.GetDMG() / HeroForm.instance.GetAllTouchDamage(), 6));

		// Ten levels at once cost 87 coins: refused, nothing paid.
		Play.Do("click m_HeroItem/m_LvUpxNBtn");
		// The x10 step changes the shown price from the next single level to 87, the cost of ten
		// levels.
		Assert.Equal("87", Play.Label("m_HeroItem/m_SpendCoinText"));
		coins = Coins();
		Play.Do("click m_HeroItem/m_Btn");
		Assert.Equal("Lv.3", Play.Label("m_HeroItem/m_LvText"));
		Assert.Equal(coins, Coins());
		Assert.Equal("cannotAfford", Play.Label("TextEffect/m_NoticeTxt"));

		// The level and damage are saved with the battle's next report (every 30 seconds).
		Play.Do("wait 36");
		// Play.Start resets statics and rebuilds the scene as a new process would, so only what
		// was reported before the 36 s wait survives.
		Play.Start();
		Play.Do("click LoginButton", "wait 5", "click m_ChUIMenuBut");
		Assert.Equal("Lv.3", Play.Label("m_HeroItem/m_LvText"));
		Assert.Equal("3", Play.Label("m_HeroItem/m_DamageText"));
	}

	[Fact]
	public void TheStatisticsScreenShowsTheTotalsAndItsShareIsKept()
	{
		Play.NewAccount();
		// The loop taps until NowLevel reaches 1, which means the first boss has been killed.
		for (int i = 0; i < 30 && PXSave.instance.NowLevel < 1; i++) Play.Do("tap 30");
		Play.Do("wait 30", "click StatisticsButton");
		Assert.Equal(PXSave.instance.KillBakemonoCount.ToString(), Play.Label("AllStatistics/m_KillBakemonoCount"));
		Assert.Equal("1", Play.Label("AllStatistics/m_KillBossCount"));
		Assert.Equal(PXSave.instance.TouchCount.ToString(), Play.Label("AllStatistics/m_TouchCount"));
		// The shown best stage is one more than NowLevel, which is 1 here.
		Assert.Equal("2", Play.Label("AllStatistics/m_MaxLevel"));
		Assert.Equal("2%", Play.Label("AllStatistics/m_NowCrit"));
		// With no rebirth yet, the last-rebirth field shows the key NotRe.
		Assert.Equal("NotRe", Play.Label("AllStatistics/m_ReincarnLastTime"));
		Play.Do("click ShareButton");
		// Play.Fresh put the prefs file in a folder for this game alone, so GameServer.json there
		// holds only this test's server state.
		string server = File.ReadAllText(Path.Combine(Path.GetDirectoryName(PlayerPrefs.FilePath), "GameServer.json"));
		Assert.Contains("TopLevel:1,petcount:0,touchattack:0", server);
		Play.Do("click AllStatistics/CloseButton");
		// Once the panel is closed, no active label matches, so Label returns null.
		Assert.Null(Play.Label("AllStatistics/m_KillBossCount"));
	}
}
