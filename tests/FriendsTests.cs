/*
 * Checks the friends screen: accepting and refusing invitations, mailing a friend and the wait
 * before a second mail, deleting a friend, the friends' skill that comes with an accepted friend,
 * coin gifts with their fee, and inviting and cancelling from rows set up directly. Each test
 * starts from a new account whose server offers the same invitations.
 */
using System;
using Xunit;
using ZallaDexLogin;

public class FriendsTests
{
	[Fact]
	public void InvitationsAreAcceptedOrRefusedAndAFriendIsMailedOnceIn120SecondsThenDeleted()
	{
		Play.NewAccount();
		Play.Do("click m_FriendBtn", "wait 1");
		// The new account's server holds two invitations, and Borin is the second.
		Assert.Equal("Borin", Play.Label("buttons2/m_nickName"));
		Assert.Equal("[m_acceptButton]", Play.Label("buttons1/m_acceptButton"));
		// Accepts the first and refuses the second through its confirmation, which leaves one
		// friend, with a mail button and the default portrait.
		Play.Do("click buttons1/m_acceptButton", "wait 1", "click buttons2/m_refuseButton", "click m_YesBtn", "wait 1");
		Assert.Null(Play.Label("buttons2/m_nickName"));
		Assert.Equal("[mailButton]", Play.Label("buttons1/mailButton"));
		Assert.Equal("[DefaultPortrait]", Play.Label("buttons1/m_playerPic"));
		Play.Do("click buttons1/mailButton");
		// The receiver field shows the friend's id with dots.
		Assert.Equal("100.200.301", Play.Label("SendMail/receiverID"));
		Play.Do("type subject Hello", "type message Thanks!", "click SendButton", "wait 1");
		Assert.Equal("mailSentAria", Play.Label("TextEffect/m_NoticeTxt"));
		Play.Do("click buttons1/mailButton", "type subject Again", "type message Hi", "click SendButton", "wait 1");
		// A second mail within the waiting time is refused.
		Assert.Equal("waitResend", Play.Label("TextEffect/m_NoticeTxt"));
		Play.Do("click SendMail/CloseButton", "click buttons1/m_deleteButton", "click m_YesBtn", "wait 1");
		Assert.Null(Play.Label("buttons1/m_nickName"));
		Assert.Equal("[noFriendYet]", Play.Label("m_emptyDataMessage"));
	}

	// The friends' skill comes with an accepted friend, not with the invitations; the bar shows it from the next sign-in.
	[Fact]
	public void TheFriendsSkillComesWithAnAcceptedFriendNotWithAnInvitation()
	{
		Play.NewAccount();
		Assert.Null(Play.Label("m_FriendSkill/m_SkillIconUI"));
		// The skill icon appears only after a new sign-in, not in the session where the friend was
		// accepted.
		Play.Do("click m_FriendBtn", "wait 1", "click buttons1/m_acceptButton", "wait 6");
		Play.Start();
		Play.Do("click LoginButton", "wait 5");
		Assert.Equal("[FriendSkill]", Play.Label("m_FriendSkill/m_SkillIconUI"));
	}

	// The coins are given through the game's own state and its report to the server.
	[Fact]
	public void ACoinGiftIsConfirmedAndPaidWithItsFeeOnlyWhenTheServerAcceptsAndAnEmptyIdIsRefused()
	{
		Play.NewAccount();
		// A receiver id made of spaces is refused.
		Play.Do("click m_FriendBtn", "wait 1", "click buttons1/m_acceptButton", "wait 1", "click buttons1/mailButton", "type receiverID  ", "type subject Hi", "type message Gift", "click SendButton");
		Assert.Equal("mailFailed", Play.Label("TextEffect/m_NoticeTxt"));
		// A gift of 100 coins with no coins to spend also fails.
		Play.Do("type receiverID 100200301", "type coin 100", "click SendButton", "click m_YesBtn", "wait 1");
		Assert.Equal("mailFailed", Play.Label("TextEffect/m_NoticeTxt"));
		PXSave.instance.coin = 1000;
		// Sets the coins and reports them to the server the way the game does before a battle
		// report.
		PxTapGameControl.instance.BeforeReportBattle();
		Play.Do("wait 1", "click SendButton");
		// A gift of 100 costs 105, so the fee is 5, and 1000 drops to 895.
		Assert.Equal("105 coin", Play.Label("ConfirmationWindow/m_CostTxt"));
		Play.Do("click m_YesBtn", "wait 1");
		Assert.Equal("mailSentAria", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.Equal(895d, (double)PXSave.instance.coin);
	}

	// The search and sent-invitation lists are not in the game's scripts: rows are set up as they would set them.
	[Fact]
	public void AnInvitedPlayerIsListedToInviteAgainAndTheInvitationCanBeCancelled()
	{
		Play.NewAccount();
		Play.Do("click m_FriendBtn", "wait 1");
		ExistFriendPanel fp = Scene.Get<ExistFriendPanel>();
		Friend cleo = new Friend { id = 100200303, nick = "Cleo|3", hero = new FriendHero(), lastSeen = GameServer.ServerTime };
		// buttons[7] is the row shown as buttons8; setting it up as a search row lets its invite
		// button run.
		fp.buttons[7].Setup(cleo, FriendPanelType.Search);
		Play.Do("click buttons8/m_inviteButton", "wait 1");
		Assert.Equal("Cleo", Play.Label("buttons3/m_nickName"));
		Assert.Equal("[m_inviteButton]", Play.Label("buttons3/m_inviteButton"));
		// The same row, set up again as a sent invitation, gets a cancel button, and cancelling
		// leaves the friend list at two entries.
		fp.buttons[7].Setup(cleo, FriendPanelType.Invite);
		Play.Do("click buttons8/m_cancelButton", "wait 1");
		Assert.Null(Play.Label("buttons3/m_nickName"));
		Assert.Equal(2, GameServer.FriendList.Length);
	}
}
