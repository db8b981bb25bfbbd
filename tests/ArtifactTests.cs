/*
 * Checks buying and upgrading artifacts with Trans Crystals, including refusals for too few
 * crystals, the cap on owned artifacts and a max-level row. WithCrystals writes items straight
 * into GameServer.ItemList and sets crystals through a stats query before Play.Start signs in and
 * opens the artifact tab.
 */
using System.Linq;
using Xunit;
using ZallaDexLogin;

public class ArtifactTests
{
	// A player whose server holds i_crystals Trans Crystals and the artifacts i_have (AFnnn: level), signed in with the artifact tab open.
	static void WithCrystals(int i_crystals, params (int, int)[] i_have)
	{
		Play.NewAccount();
		// Each pair becomes an item whose number is padded to three digits: (3, 5) sets AF003 to
		// level 5.
		foreach ((int af, int level) in i_have) GameServer.ItemList["AF" + af.ToString("000")].AsInt = level;
		GameServer.statsQuery(new StatsQuery(StatsAction.set, "TransCrystal", i_crystals), null);
		Play.Do("wait 0.1");
		Play.Start();
		Play.Do("click LoginButton", "wait 5", "click m_AFUIMenuBut", "wait 1");
	}

	[Fact]
	public void BuyTwoArtifactsUpgradeOneTwiceAndAreRefusedWithTooFewCrystals()
	{
		WithCrystals(20);
		Assert.Equal("20", Play.Label("m_ArtifactField/m_AFValue"));
		Assert.Equal("1", Play.Label("m_AFBuyItem/m_SpendLabel"));
		Play.Do("click m_AFBuyItem", "wait 5");
		string first = Play.Label("m_ShowPanel/m_AFName");
		// The popup shows the new artifact's name in a color tag, and it lands in the first row.
		Assert.Equal("[58C0FFFF]" + Play.Label("m_AFItem1/m_AFName") + "[-]", first);
		Play.Do("click m_ShowPanel/m_BG", "click m_AFBuyItem", "wait 5", "click m_ShowPanel/m_BG");
		// The first buy costs 1 and the second 3: 20 − 1 − 3 = 16.
		Assert.Equal("16", Play.Label("m_ArtifactField/m_AFValue"));
		Assert.Equal("16", Play.Label("UI_Control/m_AFLabel"));
		Assert.NotEqual(Play.Label("m_AFItem1/m_AFName"), Play.Label("m_AFItem2/m_AFName"));
		Assert.Equal("4", Play.Label("m_AFItem1/m_SpendLabel"));

		// The two upgrades of row 1 cost 4 and 9, taking it from level 1 to 3: 16 − 4 − 9 = 3.
		Play.Do("click m_AFItem1/m_Btn", "wait 1", "click m_AFItem1/m_Btn", "wait 1");
		Assert.Equal("[00FFF4FF]3[-]", Play.Label("m_AFItem1/m_AFLv"));
		Assert.StartsWith("+20%", Play.Label("m_AFItem1/m_AFResult2"));
		Assert.Equal("16", Play.Label("m_AFItem1/m_SpendLabel"));
		Assert.Equal("3", Play.Label("m_ArtifactField/m_AFValue"));
		Assert.True(ArtifactForm.instance.GetAllAFDPS() >= 30);

		// A third buy costs 7, more than the 3 left, so no third row appears and two are still
		// owned.
		Assert.Equal("7", Play.Label("m_AFBuyItem/m_SpendLabel"));
		Play.Do("click m_AFBuyItem", "wait 5");
		Assert.Equal("3", Play.Label("UI_Control/m_AFLabel"));
		Assert.Null(Play.Label("m_AFItem3/m_AFName"));
		Assert.Equal(2, ArtifactForm.instance.GetAFHaveCount());
	}

	[Fact]
	public void ThirtyOwnedOfferNoMoreAndAMaxLevelRowNoUpgrade()
	{
		// AF000 to AF029 are owned, AF000 at level 25 and the rest at level 1.
		WithCrystals(500, Enumerable.Range(0, 30).Select(i => (i, i == 0 ? 25 : 1)).ToArray());
		Assert.Equal("cohtap1141", Play.Label("m_AFBuyItem/m_BuyLabel"));
		Assert.Equal("AF029", Play.Label("m_AFItem30/m_AFName"));
		Assert.Equal("maxlv", Play.Label("m_AFItem1/m_SpendLabel"));
		// Neither the buy nor the upgrade takes a crystal, and the row keeps level 25.
		Play.Do("click m_AFBuyItem", "click m_AFItem1/m_Btn", "wait 2");
		Assert.Equal("500", Play.Label("UI_Control/m_AFLabel"));
		Assert.Equal("[00FFF4FF]25[-]", Play.Label("m_AFItem1/m_AFLv"));
		Assert.Equal(30, ArtifactForm.instance.GetAFHaveCount());
	}
}
