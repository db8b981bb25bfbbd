/*
 * Drives the support screen through Play.Do commands and checks the conversation by reading the
 * text dump of BugReportController. One test sends one report by the send button and one by
 * submitting the input, then reopens the screen and expects both listed. The other checks that a
 * whitespace-only report is refused and that the link button opens a page.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SupportTests
{
	/// <summary>
	/// Splits the dump into lines, trims them and drops blank ones, so the indexes used below count
	/// only visible entries.
	/// </summary>
	static string[] Lines() { return Play.Do("show BugReportController").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray(); }

	[Fact]
	public void ReportsAreSentAndListedWithTheAnswersAfterReopening()
	{
		Play.NewAccount();
		Play.Do("click m_SettingBtn", "click SupportButton", "wait 1");
		Assert.Contains(Lines(), l => l.EndsWith("customerService: Daily missions and the shop refresh every day at the server's reset hour."));
		Play.Do("type m_Input Where is my ID?", "click m_SendBtn", "wait 1", "type m_Input The boss froze.", "submit m_Input", "wait 1");
		Play.Do("click BugReportController/CloseButton", "click SupportButton", "wait 1");
		string[] lines = Lines();
		// Three lines from a new account plus the two reports, which come last in the order they
		// were sent.
		Assert.Equal(5, lines.Length);
		Assert.EndsWith("Player: Where is my ID?", lines[3]);
		Assert.EndsWith("Player: The boss froze.", lines[4]);
	}

	[Fact]
	public void AnEmptyReportIsRefusedAndTheLinkButtonOpensItsPage()
	{
		Play.NewAccount();
		Play.Do("click m_SettingBtn", "click SupportButton", "wait 1", "type m_Input   ", "click m_SendBtn", "wait 1");
		Assert.Equal("bugreportEmpty", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Equal(2, ZallaDexLogin.GameServer.QnA.Length);
		Assert.Equal(3, Lines().Length);
		Application.LastOpenedURL = null;
		Play.Do("click URLOpenButton");
		Assert.Equal("https://www.studio-games.example/", Application.LastOpenedURL);
	}
}
