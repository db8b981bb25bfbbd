/*
 * Fills one guild row: Setup writes the guild name, the master's name before any '|', the score,
 * the member count out of 36 and an optional rank. It keeps the guild so that its buttons can pass
 * it to GuildListPanel.Instance.
 */
using UnityEngine;

using ZallaDexLogin;

public class GuildListItem : MBehaviour {

	public UILabel guildName;
	public UILabel guildMaster;
	public UILabel score;
	public UILabel memberCount;
	public UILabel rank;
	public GameObject joinButton;
	
	private Guild guild;

	public void Setup(Guild _guild, bool joinable, int _rank = 0)
	{
		guild = _guild;
		guildName.text = guild.guildName;
		guildMaster.text = guild.guildMaster.Split('|')[0];
		score.text = guild.rank.ToString("N0");
		memberCount.text = guild.memberCount.ToString() + "/36";
		if (_rank > 0) { rank.text = _rank.ToString() + '.'; }
		else { rank.text = string.Empty; }
		
		// The join button needs the caller's permission and fewer than 36 members.
		joinButton.SetActive(joinable && (guild.memberCount < 36));
		
		SetActive(true);
	}

	//======= BUTTON CLICK EVENT =======
	public void ApplytoJoin()
	{
		GuildListPanel.Instance.JoinGuild(guild.guildID);
	}
	
	public void ShowDetails()
	{
		GuildListPanel.Instance.ShowGuildDetails(guild);
	}
}
