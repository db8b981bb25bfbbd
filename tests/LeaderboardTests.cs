/*
 * Tests drive the leaderboard and rank-button UI through Play clicks, then check labels and row
 * state. The first test starts on a fresh account's level board, saves a higher level, and then
 * visits the top view, the friends view and the player's own-level board. The second switches the
 * battle screen between its buttons and the rank information.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
	/// <summary>
	/// First throws when no active row shows "Player", so any view without the player's row fails
	/// the test here.
	/// </summary>
	static LeaderBoardRow Mine { get { return Scene.Get<LeaderBoardController>().rows.First(r => r.gameObject.activeSelf && r.playerName.text == "Player"); } }

	// The player's level board: their row in red among the others, the rank rising once a higher
	// level is reported; the top and friends views and another score key.
	[Fact]
	public void LevelBoardShowsThePlayersRankRisingWithTheLevel()
	{
		Play.NewAccount();
		Play.Do("click CheckinTab/CloseButton", "click m_MessageObj/m_CloseBtn", "click m_LeaderboardBtn");
		Assert.Equal("No.9", Play.Label("LeaderBoardController/myRank"));
		Assert.Equal("Lv1", Play.Label("LeaderBoardController/myScore"));
		Assert.Equal(Color.red, Mine.playerName.color);
		Assert.Equal("No.9", Mine.rank.text);

		PXSave.instance.NowLevel = 5;
		// The new level appears on the board after the save click, a wait and reopening the board.
		Play.Do("click LeaderBoardController/CloseButton", "click ButtonSave", "wait 1", "click m_LeaderboardBtn");
		Assert.Equal("No.7", Play.Label("LeaderBoardController/myRank"));
		Assert.Equal("Lv6", Play.Label("LeaderBoardController/myScore"));
		Assert.Equal("6", Mine.score.text);

		Play.Do("click LeaderBoardController/top");
		Assert.Equal("Elin", Play.Label("LeaderBoardController/rowTemplate/playerName"));
		Assert.Equal(Color.black, Mine.playerName.color);
		Play.Do("click LeaderBoardController/friend");
		Assert.Equal("Player", Play.Label("LeaderBoardController/rowTemplate/playerName"));
		// In the friends view the template row holds the player and no cloned rows are listed.
		Assert.DoesNotContain("(Clone)/playerName", Play.Do("show LeaderBoardController"));
		Play.Do("click LeaderBoardController/myLv");
		Assert.Equal("myLvldrboard", Play.Label("LeaderBoardController/boardName"));
		Assert.Equal("1", Play.Label("LeaderBoardController/myScore"));
	}

	// The battle screen switches between its buttons and the rank information.
	[Fact]
	public void RankButtonsSwitchBetweenTheButtonsAndTheRankInformation()
	{
		Play.NewAccount();
		RankButton back = Scene.Get<RankButton>();
		Play.Do("click RankInfoButton");
		// Each click swaps which of the two is active.
		Assert.False(back.m_Button[0].activeSelf);
		Assert.True(back.m_RankInfo.gameObject.activeSelf);
		Play.Do("click RankButton");
		Assert.True(back.m_Button[0].activeSelf);
		Assert.False(back.m_RankInfo.gameObject.activeSelf);
	}
}
