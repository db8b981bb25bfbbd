using ZallaDexLogin;

/// <summary>
/// The guild's skill beside the hero's skill bar: the same panel as FriendSkill, for OtherSkillForm
/// skill 1 (doubling the pets' DPS while it runs), there while the player is a member of a guild.
/// </summary>
public class GuildSkill : FriendSkill
{
	protected override int SkillIndex
	{
		get { return 1; }
	}

	protected override bool IsAvailable()
	{
		return GameServer.playerInfo.guildID > 0 && GameServer.playerInfo.guildRole > 0 && GameServer.playerInfo.guildRole < 99;
	}
}
