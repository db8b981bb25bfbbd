using Xunit;
using ZallaDexLogin;

public class GuildTests
{
	// A rebirth and 50 gems take long to reach: the game's own state is set and reported to the server as the game does.
	static void RebirthAndGems(int gems)
	{
		PXSave.instance.ReincarnCount = 1;
		PXSave.instance.gem = gems;
		PxTapGameControl.instance.BeforeReportBattle();
		Play.Do("wait 1", "click m_FriendBtn", "click GuildButton", "wait 1");
	}

	[Fact]
	public void AGuildIsCreatedItsChatSendsAndListsAndItIsFoundByName()
	{
		Play.NewAccount();
		RebirthAndGems(60);
		Assert.Equal("1.", Play.Label("GuildList/button/rank"));
		Assert.Equal(3, GameServer.GuildSearched.Length);
		// A name already taken: the coins the server was given for the fee are taken back.
		double coin = GameServer.playerStats["coin"].AsDouble;
		Play.Do("click createButton", "type createName Woolly Knights", "submit createName", "wait 1");
		Assert.Equal(coin, GameServer.playerStats["coin"].AsDouble);
		Play.Do("click createButton", "type createName Sheep Lovers", "submit createName", "wait 1");
		Assert.Equal("[FF0000]guildChatGreet[-]", Play.Label("MyGuild/textList"));
		Assert.Equal(10, (int)PXSave.instance.gem);
		Play.Do("type myInput Hello guild!", "submit myInput", "type myInput Boss at nine?", "submit myInput", "wait 1");
		Play.Do("click GuildControl/CloseButton", "click GuildButton", "wait 1");
		Assert.Equal(new[] { "[FF0000]guildChatGreet[-]", "Player: Hello guild!", "Player: Boss at nine?" }, Scene.Get<GuildControl>().MyGuild.GetComponent<GuildChat>().textList.lines);
		Play.Do("click GuildListButton", "wait 1", "type search sheep", "submit search", "wait 1");
		Assert.Equal("Sheep Lovers", Play.Label("GuildList/button/guildName"));
		Assert.Equal("1/36", Play.Label("GuildList/button/memberCount"));
		Assert.Null(Play.Label("button(Clone)/guildName"));
		Assert.Equal("[backButton]", Play.Label("backButton"));
	}

	[Fact]
	public void CreatingNeedsARebirthGemsAndANameAndAnApplicationCanBeCancelled()
	{
		Play.NewAccount();
		Play.Do("click m_FriendBtn", "click GuildButton", "wait 1", "click createButton", "type createName Wool", "submit createName", "wait 1");
		Assert.Equal("22005_0", Play.Label("TextEffect/m_NoticeTxt"));
		RebirthAndGems(40);
		Play.Do("click createButton", "type createName Wool", "submit createName", "wait 1");
		Assert.Equal("cannotAfford", Play.Label("TextEffect/m_NoticeTxt"));
		RebirthAndGems(60);
		Play.Do("click createButton", "type createName  ", "submit createName", "wait 1");
		Assert.Equal(60, (int)PXSave.instance.gem);
		Assert.Equal("[createButton]", Play.Label("createButton"));
		Play.Do("click GuildList/button/joinButton", "wait 1");
		Assert.Equal("[cxlJoinButton]", Play.Label("cxlJoinButton"));
		Assert.Null(Play.Label("GuildList/button/joinButton"));
		Play.Do("click cxlJoinButton", "wait 1");
		Assert.Equal("[createButton]", Play.Label("createButton"));
		Assert.Equal(0, GameServer.playerInfo.guildID);
		// The server's session is lost before the fee's request: the overlay goes away with the notice.
		GameServer.Release();
		Play.Do("type createName Wool", "submit createName", "wait 1");
		Assert.Equal("Connection failed", Play.Label("TextEffect/m_NoticeTxt"));
		Assert.False(Loading.instance.gameObject.activeSelf);
	}

	// Another device of the player writes in the chat: the open chat polls it in, also after a failed poll; a closed one stops polling. A line not sent says so.
	[Fact]
	public void TheOpenChatPollsNewMessagesAndAClosedOneStops()
	{
		Play.NewAccount();
		RebirthAndGems(60);
		Play.Do("click createButton", "type createName Flockmates", "submit createName", "wait 1");
		GuildChat chat = Scene.Get<GuildControl>().MyGuild.GetComponent<GuildChat>();
		GameServer.sendChat("From my tablet", ChatChannel.Guild, null);
		Play.Do("wait 4");
		Assert.Equal("Player: From my tablet", chat.textList.lines[1]);
		Play.Do("click GuildControl/CloseButton", "wait 4");
		GameServer.sendChat("While away", ChatChannel.Guild, null);
		Play.Do("wait 8");
		Assert.Equal(2, chat.textList.lines.Count);
		Play.Do("click GuildButton", "wait 1");
		Assert.Equal("Player: While away", chat.textList.lines[2]);
		// A poll that fails (no network) does not end the polling.
		GameServer.TestOnlyError = "network error";
		Play.Do("wait 4");
		GameServer.TestOnlyError = null;
		GameServer.sendChat("After the outage", ChatChannel.Guild, null);
		Play.Do("wait 8");
		Assert.Equal("Player: After the outage", chat.textList.lines[3]);
		// A line the server does not take is shown with a notice that it failed.
		GameServer.TestOnlyError = "network error";
		Play.Do("type myInput Anyone?", "submit myInput", "wait 1");
		Assert.Equal("Connection failed", Play.Label("TextEffect/m_NoticeTxt"));
	}
}
