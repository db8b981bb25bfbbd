/*
 * Each time it is enabled, shows MyGuild for a player with a guild id and a role from 1 to 98, and
 * GuildList otherwise, including roles 0 and 99; the static Instance lets GuildListPanel reach
 * both.
 */
using UnityEngine;

using ZallaDexLogin;

public class GuildControl : MonoBehaviour 
{
	public static GuildControl Instance;

	public GameObject MyGuild;
	public GameObject GuildList;

	public UILabel subject;

	void OnDisable()
	{
	}

	void Awake() { Instance = this; }

	void OnEnable() 
	{
		if ((GameServer.playerInfo.guildID > 0) && (GameServer.playerInfo.guildRole > 0) && (GameServer.playerInfo.guildRole < 99))
		{
			MyGuild.SetActive(true);
			GuildList.SetActive(false);
		}
		else
		{
			MyGuild.SetActive(false);
			GuildList.SetActive(true);
		}
	}
}
