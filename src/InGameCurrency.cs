/// <summary>
/// The game's currencies, numbered as the server's rewardEnum and CheckinTab.currencyString
/// (0 coin, 1 credit, 2 gem, 3 tickC, 5 tickG, 6 TransCrystal, 7 Peeling). The check-in and
/// trophy tables name the same numbers silver, credit1, credit2, credit3 and crystal.
/// The main names come first, so ToString("G") gives them ("coin", "gem").
/// </summary>
public enum InGameCurrency {
	coin = 0,
	credit = 1,
	gem = 2,
	tickC = 3,
	tickG = 5,
	TransCrystal = 6,
	Peeling = 7,

	silver = coin,
	credit1 = credit,
	credit2 = gem,
	credit3 = TransCrystal,
	crystal = Peeling,
}
