/*
 * Checks the short number text and that the confirmation window answers its caller once.
 */
using Xunit;

public class HelpersTests
{
	[Fact]
	public void BigNumbersGetTheGamesShortText()
	{
		// 999.9 gives "999", cut down rather than rounded up; from 1234 the text switches to K
		// with two decimals, then M, and at 1e15 it reaches "aa".
		Assert.Equal("999", ACValue.instance.SetString(999.9));
		Assert.Equal("1.23K", ACValue.instance.SetString(1234));
		Assert.Equal("999K", ACValue.instance.SetString(999999));
		Assert.Equal("1.00M", ACValue.instance.SetString(1e6));
		Assert.Equal("1.00aa", ACValue.instance.SetString(1e15));
	}

	[Fact]
	public void ConfirmationWindowAnswersItsCallerOnceWithTheButtonPressed()
	{
		Play.NewAccount();
		bool? answer = null;
		int calls = 0;
		// The callback counts its calls, so a second press of No shows the window answers only
		// once and then closes.
		ConfirmationWindow.Create("sure?", new ItemCost(InGameCurrency.gem, 1500), v => { answer = v; calls++; });
		Assert.Equal("sure?", Play.Label("ConfirmationWindow/m_MessageTxt"));
		Assert.StartsWith("1.50K", Play.Label("ConfirmationWindow/m_CostTxt"));
		Play.Do("click m_NoBtn", "click m_NoBtn");
		Assert.False(answer);
		Assert.Equal(1, calls);
		Assert.Null(Play.Label("ConfirmationWindow/m_MessageTxt"));
	}
}
