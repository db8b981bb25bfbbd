// Stand-in for the maker's game-server client library (ZallaDexLogin): the data classes, requests,
// enums and callback types that GameServer (the stand-in server) hands to the game. Missions and
// trophies read "achieved" and "progress" from the counters the server keeps.
using System;
using UnityEngine;

namespace ZallaDexLogin
{
	public delegate void ZallaDexProfileCallback(string error, string message);
	public delegate void ZallaDexProfileDailyBossCallback();
	public delegate void GenericCallback<T>(T value);

	public enum ItemAction { buy, use, draw }
	public enum StatsAction { earn, spend, set }
	public enum PetAction { buyPet, levelUpPet, liveDeadPet }
	public enum PetStatus { alive, dead, using_Revivepet, battle }
	public enum WeeklyBossAction { wbcpCheck, cpup, draw }
	public enum FriendAction { add, confirm, delete, cxlAdd }
	public enum GuildAction { list, search, create, join, cxlJoin }
	public enum ChatChannel { Guild }

	public class ItemQuery
	{
		internal ItemAction action; internal string item; internal int amount;
		public ItemQuery(ItemAction action, string item, int amount) { this.action = action; this.item = item; this.amount = amount; }
	}

	public class StatsQuery
	{
		internal StatsAction action; internal string key; internal double amount;
		public StatsQuery(StatsAction action, string key, double amount) { this.action = action; this.key = key; this.amount = amount; }
	}

	public class PetQuery
	{
		internal PetAction action; internal string pet; internal int addLevel, skills = -1; internal PetStatus status; internal DateTime time;
		public PetQuery(PetAction action, string pet) { this.action = action; this.pet = pet; }
		public PetQuery(PetAction action, string pet, int addLevel, int skills, PetStatus status) : this(action, pet) { this.addLevel = addLevel; this.skills = skills; this.status = status; }
		public PetQuery(PetAction action, string pet, PetStatus status, DateTime time) : this(action, pet) { this.status = status; this.time = time; }
	}

	public class WeeklyBossQuery
	{
		internal WeeklyBossAction action; internal string boss; internal int cp;
		public WeeklyBossQuery(WeeklyBossAction action, string boss, int cp) { this.action = action; this.boss = boss; this.cp = cp; }
	}

	// rewardType 0: currency number rewardEnum; otherwise the item id "item".
	public class Reward
	{
		public int rewardType;
		public int rewardEnum;
		public int amount;
		public string item;
	}

	// What a mission or trophy waits for: a counter (source:key) reaching the target.
	public abstract class Goal
	{
		public string TrophyName;
		public bool collected;
		public Reward reward;
		internal string counter;
		internal double target;
		public bool achieved { get { return GameServer.Counter(counter) >= target; } }
		public string progress { get { return Math.Min(Math.Floor(GameServer.Counter(counter)), target).ToString("N0") + "/" + target.ToString("N0"); } }
	}

	public class DailyMission : Goal
	{
		public int count;
	}

	public class Trophy : Goal { }

	public class ExchangeRate
	{
		public string from;
		public string to;
		public int pay;
		public int receive;
		public string readme;
		public string remarks;
	}

	public class PlayerInfo
	{
		public int id;
		public string nick;
		public int guildID;
		public int guildRole;	// 0 applied, 1 master, 2 member
		public DateTime guildTime;	// when the player last left a guild
		public int checkinTotal;
		public bool canCheckin { get { return GameServer.CanCheckIn(); } }
		public int checkinRow { get { return GameServer.CheckinRow(); } }
	}

	public class PetData
	{
		public string type;
		public int level;
		public int rank;
		public int status;	// the pet's state as the game keeps it: 1, 2 alive, 3 dead until cooldown1
		public DateTime cooldown1;
	}

	public class FriendHero
	{
		public string type;
	}

	// friendship 0: invited me, 1: I invited, 2: friends
	public class Friend
	{
		public int id;
		public string fbid;
		public int friendship;
		public FriendHero hero;
		public string nick;
		public int toplevel;
		public DateTime lastSeen;
	}

	public class Guild
	{
		public int guildID;
		public string guildName;
		public string guildMaster;
		public int memberCount;
		public int rank;
		public int xp;
		public string motto;
	}

	public class Ranking
	{
		public int rank;
		public string nick;
		public int score;
		public bool isMe;
	}

	public class QnAEntry
	{
		public bool isQuery;
		public string message;
	}
}
