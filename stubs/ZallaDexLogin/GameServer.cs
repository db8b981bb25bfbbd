// Stand-in for the maker's game-server client library (ZallaDexLogin): GameServer plays the server
// for the one player of this machine. The player's state is a JSON file, GameServer.json, in the
// folder of the PlayerPrefs file; the starting content is stubs/ZallaDexLogin/ServerData.json. Every
// request is answered through its callback on a later frame, from that state. No network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;

namespace ZallaDexLogin
{
	public static class GameServer
	{
		public static PlayerInfo playerInfo = new PlayerInfo();
		public static JSONClass playerStats = new JSONClass();
		public static JSONClass Achieve = new JSONClass();
		public static JSONClass DailyDone = new JSONClass();
		public static JSONClass ItemList = new JSONClass();
		public static PetData[] PetList = new PetData[0];
		public static DailyMission[] Daily = new DailyMission[0];
		public static Trophy[] Trophy = new Trophy[0];
		public static ExchangeRate[] ExchangeRate = new ExchangeRate[0];
		public static Reward[] CheckinList = new Reward[0];
		public static Friend[] FriendList = new Friend[0];
		public static Guild[] GuildSearched = new Guild[0];
		public static QnAEntry[] QnA = new QnAEntry[0];
		public static DateTime loginTime;

		// Stand-in only, for tests: how far this machine's clock is moved on (another day, an absence).
		public static TimeSpan TestOnlyClockOffset;
		// This machine's clock as the game's frames move it on (UnityEngine.Time.Clock).
		public static DateTime ServerTime { get { return Time.Clock + TestOnlyClockOffset; } }
		// Stand-in only, for tests: while set, every request after sign-in is answered with this error, as with no network.
		public static string TestOnlyError;

		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		static readonly string[] Currencies = { "coin", "credit", "gem", "tickC", "tickR", "tickG", "TransCrystal", "Peeling" };
		static readonly System.Random s_Random = new System.Random();
		static JSONClass s_Data, s_State;
		static string s_File, s_GameKey;

		static JSONClass Data {
			get {
				if (s_Data == null) s_Data = (JSONClass)JSON.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stubs", "ZallaDexLogin", "ServerData.json")));
				return s_Data;
			}
		}

		// ---- sign-in and session ----

		// An empty pid makes a new account with a fresh id (it replaces the one this machine kept);
		// otherwise the account kept here signs in when its id is pid. Answers the id.
		public static void login(string pid, ZallaDexProfileCallback callback)
		{
			LaterFrame.Run(() => {
				string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)), "GameServer.json");
				JSONClass state = null;
				try { if (File.Exists(file)) state = JSON.Parse(File.ReadAllText(file)) as JSONClass; } catch (FormatException) { }
				if (string.IsNullOrEmpty(pid)) state = NewAccount(state);
				else if (state == null || state["id"].Value != pid.Trim()) { if (callback != null) callback("unknown id", null); return; }
				s_State = state;
				s_File = file;
				loginTime = ServerTime;
				Fill();
				Save();
				if (callback != null) callback(null, playerInfo.id.ToString());
			});
		}

		public static void Release()
		{
			s_State = null;
			LaterFrame.Clear();
		}

		public static void setGame(string key, string version) { s_GameKey = key + "/" + version; }

		public static void updatePKey(ZallaDexProfileCallback callback)
		{
			string key = s_GameKey + "/" + Guid.NewGuid().ToString("N");
			LaterFrame.Run(() => callback(null, key));
		}

		public static void SetLang(string lang)
		{
			if (s_State == null) return;
			s_State["lang"] = lang;
			Save();
		}

		// The server's texts (event dates and settings) as a language file.
		public static void getLanguage(ZallaDexProfileCallback callback)
		{
			string text = Data["serverText"].ToString();
			LaterFrame.Run(() => callback(null, text));
		}

		public static void LoadServerTime(ZallaDexProfileCallback callback)
		{
			LaterFrame.Run(() => callback(null, Stamp(ServerTime)));
		}

		public static void Internetconnection(ZallaDexProfileDailyBossCallback callback)
		{
			LaterFrame.Run(() => callback());
		}

		// Stand-in only, for tests: VIP comes from a purchase, which never completes here.
		public static void TestOnlyGrantVip(int days)
		{
			if (s_State == null) return;
			Achieve["vip"].AsInt = days;
			Save();
		}

		// ---- items, stats, pets ----

		public static void itemQuery(ItemQuery q, ZallaDexProfileCallback callback)
		{
			Request(callback, () => {
				if (string.IsNullOrEmpty(q.item) || q.amount < 0) return Fail("invalid item query");
				int have = ItemList[q.item].AsInt;
				var answer = new JSONClass();
				if (q.action == ItemAction.buy) {
					ExchangeRate rate = ExchangeRate.FirstOrDefault(e => e.to == q.item);
					if (rate != null && !Pay(rate.from, (double)rate.pay * q.amount)) return Fail("Invalid result length0");
					have += q.amount;
				} else {
					if (have < q.amount) return Fail("not enough " + q.item);
					have -= q.amount;
					if (q.action == ItemAction.draw) {
						string[] left = Enumerable.Range(0, 30).Select(i => "AF" + i.ToString("000")).Where(k => ItemList[k].AsInt <= 0).ToArray();
						if (q.item != "AFbuy" || left.Length == 0) return Fail("nothing to draw");
						string got = left[s_Random.Next(left.Length)];
						ItemList[got].AsInt = 1;
						answer["result"][0]["result"] = got;
					}
				}
				ItemList[q.item].AsInt = have;
				answer["item"] = q.item;
				answer["qty"].AsInt = have;
				return Ok(answer.ToString());
			});
		}

		public static void statsQuery(StatsQuery q, ZallaDexProfileCallback callback)
		{
			Request(callback, () => {
				if (string.IsNullOrEmpty(q.key)) return Fail("no stat");
				double v = playerStats[q.key].AsDouble;
				if (q.action == StatsAction.earn) v += q.amount;
				else if (q.action == StatsAction.set) v = q.amount;
				else if (q.amount > v) return Fail("not enough " + q.key);
				else v -= q.amount;
				// A rebirth (the prestige count rising) takes the player's pets back and is dated.
				if (q.key == "PrestigeCount" && q.amount > playerStats[q.key].AsDouble) { s_State["pets"] = new JSONArray(); PetList = Pets(); playerStats["LastTransTime"] = Stamp(ServerTime); }
				playerStats[q.key].AsDouble = v;
				return Ok(playerStats[q.key].Value);
			});
		}

		public static void petQuery(PetQuery q, ZallaDexProfileCallback callback)
		{
			Request(callback, () => {
				JSONArray pets = Arr(s_State, "pets");
				JSONNode pet = Items(pets).FirstOrDefault(p => p["type"].Value == q.pet);
				if (q.action == PetAction.buyPet) {
					if (pet != null) return Fail("pet already owned");
					pet = new JSONClass();
					pet["type"] = q.pet;
					pet["level"].AsInt = 1;
					pet["rank"].AsInt = 0;
					pet["status"].AsInt = 1;
					pets.Add(pet);
				} else if (pet == null) {
					return Fail("pet not owned");
				} else if (q.action == PetAction.levelUpPet) {
					// Skills only grow, but evolving (passing level 1000) starts them anew.
					bool evolves = pet["level"].AsInt <= 1000 && pet["level"].AsInt + q.addLevel > 1000;
					if (q.addLevel < 0 || (q.skills < pet["rank"].AsInt && !evolves)) return Fail("invalid level-up");
					pet["level"].AsInt = pet["level"].AsInt + q.addLevel;
					pet["rank"].AsInt = q.skills;
					pet["status"].AsInt = q.status == PetStatus.alive ? 1 : 2;
				} else {
					bool dead = q.status == PetStatus.dead && q.time > ServerTime;
					pet["status"].AsInt = dead ? 3 : q.status == PetStatus.alive || q.status == PetStatus.using_Revivepet ? 1 : 2;
					pet["cooldown"] = Stamp(q.time);
				}
				PetList = Pets();
				return Ok(pet.ToString());
			});
		}

		// ---- missions, trophies, check-in ----

		public static void dailyQuery(string name, ZallaDexProfileCallback callback)
		{
			Request(callback, () => Claim(Daily.FirstOrDefault(d => d.TrophyName == name), "dailyCollected"));
		}

		public static void trophyQuery(string name, ZallaDexProfileCallback callback)
		{
			Request(callback, () => Claim(Trophy.FirstOrDefault(t => t.TrophyName == name), "trophyCollected"));
		}

		public static void checkIn(ZallaDexProfileCallback callback)
		{
			Request(callback, () => {
				if (!CanCheckIn()) return Fail("already checked in today");
				int row = CheckinRow();
				Reward reward = CheckinList[Math.Min(row, CheckinList.Length - 1)];
				Grant(reward);
				JSONClass c = Obj(s_State, "checkin");
				c["row"].AsInt = row + 1;
				c["total"].AsInt = c["total"].AsInt + 1;
				c["last"] = Day(ServerTime);
				playerInfo.checkinTotal = c["total"].AsInt;
				return Ok(RewardText(reward));
			});
		}

		internal static bool CanCheckIn()
		{
			return s_State != null && s_State["checkin"]["last"].Value != Day(ServerTime);
		}

		// Days checked in on the current 28-day calendar; a full one starts over on the next day.
		internal static int CheckinRow()
		{
			int row = s_State == null ? 0 : s_State["checkin"]["row"].AsInt;
			return row >= 28 && CanCheckIn() ? 0 : row;
		}

		// The counter a mission waits for: source:key (see ServerData.json).
		internal static double Counter(string spec)
		{
			if (s_State == null || spec == null || spec.IndexOf(':') < 0) return 0;
			CheckDay();
			string key = spec.Substring(spec.IndexOf(':') + 1);
			switch (spec.Substring(0, spec.IndexOf(':'))) {
				case "daily": return Math.Max(0, DailyDone[key].AsDouble - s_State["dailyBase"][key].AsDouble);
				case "today": return Math.Max(0, Achieve[key].AsDouble - s_State["todayBase"][key].AsDouble);
				case "achieve": return Achieve[key].AsDouble;
				case "stats": return playerStats[key].AsDouble;
			}
			return 0;
		}

		// ---- shop, ads ----

		public static void currencyExchangeTap(string from, string to, int pay, string remarks, string readme, Action<string, JSONClass> callback)
		{
			Request(callback, () => {
				ExchangeRate rate = ExchangeRate.FirstOrDefault(e => e.from == from && e.to == to && e.pay == pay && e.remarks == remarks && e.readme == readme);
				if (rate == null) return Fail("unknown exchange");
				if (!Pay(from, pay)) return Fail("not enough " + from);
				var answer = new JSONClass();
				answer["to"] = to;
				if (to.EndsWith("Box")) {
					JSONArray pool = Data["boxPool"].AsArray;
					int total = Items(pool).Sum(p => p["weight"].AsInt);
					for (int i = 0; i < rate.receive; i++) {
						int roll = s_Random.Next(total), k = 0;
						while (roll >= pool[k]["weight"].AsInt) roll -= pool[k++]["weight"].AsInt;
						answer["wpInfo"][i]["toCur"] = pool[k]["toCur"].Value;
						answer["wpInfo"][i]["readme"] = pool[k]["readme"].Value;
						Add(playerStats, pool[k]["readme"].Value, 1);
						Add(ItemList, pool[k]["toCur"].Value, 1);
					}
				} else {
					Add(playerStats, readme, rate.receive);
					if (!Currencies.Contains(to)) Add(ItemList, to, rate.receive);
				}
				Add(DailyDone, readme + "BuyLimit", 1);
				return Ok(answer);
			});
		}

		public static void adGetGem(Action<string, JSONClass> callback)
		{
			Request(callback, () => {
				int gem = s_Random.Next(1, 11);
				Add(playerStats, "gem", gem);
				var answer = new JSONClass();
				answer["getGem"].AsInt = gem;
				return Ok(answer);
			});
		}

		public static void shareToFB(string link, string title, string caption, string message, string picture)
		{
			if (s_State == null) return;
			var post = new JSONClass();
			post["link"] = link;
			post["title"] = title;
			post["caption"] = caption;
			post["message"] = message;
			post["picture"] = picture;
			post["time"] = Stamp(ServerTime);
			Arr(s_State, "shared").Add(post);
			Save();
		}

		// ---- weekly and activity bosses: challenge points and the draw ----

		public static void weeklyBossQuery(WeeklyBossQuery q, ZallaDexProfileCallback callback)
		{
			Request(callback, () => {
				JSONNode wb = Data["weeklyBoss"];
				JSONClass cp = ChallengePoints();
				var answer = new JSONClass();
				if (q.action == WeeklyBossAction.cpup) {
					if (ItemList["cpup"].AsInt < 1) return Fail("no CP refill bought");
					ItemList["cpup"].AsInt = ItemList["cpup"].AsInt - 1;
					cp["cp"].AsInt = cp["cpmax"].AsInt;
					cp["next"] = "";
				} else if (q.action == WeeklyBossAction.draw) {
					if (q.cp < 1 || q.cp > cp["cp"].AsInt) return Fail("not enough CP");
					if (cp["cp"].AsInt >= cp["cpmax"].AsInt) cp["next"] = Stamp(ServerTime.AddMinutes(wb["cpRegenMinutes"].AsInt));
					cp["cp"].AsInt = cp["cp"].AsInt - q.cp;
					cp["cpxp"].AsInt = cp["cpxp"].AsInt + q.cp;
					while (cp["cpmax"].AsInt < wb["cpTop"].AsInt && cp["cpxp"].AsInt >= cp["cpmax"].AsInt * wb["xpPerLevel"].AsInt) {
						cp["cpxp"].AsInt = cp["cpxp"].AsInt - cp["cpmax"].AsInt * wb["xpPerLevel"].AsInt;
						cp["cpmax"].AsInt = cp["cpmax"].AsInt + 1;
					}
					answer["info"]["reward"][0] = BossReward(q.boss);
				} else {
					foreach (JSONNode b in wb["bosses"].AsArray) {
						var row = new JSONClass();
						row["bossNumber"] = b["bossNumber"].Value;
						row["bossHP"].AsDouble = b["bossHP"].AsDouble;
						row["reward01result"] = "SOL" + b["bossNumber"].Value.Substring(2);
						row["reward02qty"].AsInt = b["tc"].AsInt;
						answer["info"]["wbInfo"].Add(row);
					}
				}
				JSONClass info = new JSONClass();
				info["cp"].AsInt = cp["cp"].AsInt;
				info["cpmax"].AsInt = cp["cpmax"].AsInt;
				info["cpxp"].AsInt = cp["cpxp"].AsInt;
				info["cpnext"].AsInt = cp["cpmax"].AsInt * wb["xpPerLevel"].AsInt;
				info["lt"].AsInt = wb["lt"].AsInt;
				// The next point's time in minutes since 1970, as the lobby reads it (it takes 3 hours off).
				info["cpt"].AsInt = cp["next"].Value == "" ? 0 : (int)Math.Ceiling((Parse(cp["next"]).AddHours(3) - new DateTime(1970, 1, 1)).TotalMinutes);
				answer["info"]["cpInfo"] = info;
				return Ok(answer.ToString());
			});
		}

		// The player's challenge points, with those that came back since the last look.
		static JSONClass ChallengePoints()
		{
			JSONNode wb = Data["weeklyBoss"];
			JSONClass cp = Obj(s_State, "challenge");
			if (cp["cpmax"] == null) { cp["cp"].AsInt = wb["cpStart"].AsInt; cp["cpmax"].AsInt = wb["cpStart"].AsInt; cp["cpxp"].AsInt = 0; cp["next"] = ""; }
			while (cp["next"].Value != "" && Parse(cp["next"]) <= ServerTime) {
				cp["cp"].AsInt = cp["cp"].AsInt + 1;
				cp["next"] = cp["cp"].AsInt >= cp["cpmax"].AsInt ? "" : Stamp(Parse(cp["next"]).AddMinutes(wb["cpRegenMinutes"].AsInt));
			}
			return cp;
		}

		// A beaten boss (its name ends in its tier's digit at [5]) gives crystals or, by chance, its soul item.
		static JSONClass BossReward(string boss)
		{
			var reward = new JSONClass();
			reward["qty"].AsInt = 0;
			if (boss == null || boss.Length < 6 || boss == "WBnull") return reward;
			JSONArray bosses = Data["weeklyBoss"]["bosses"].AsArray;
			JSONNode tier = bosses[Math.Max(0, Math.Min(bosses.Count - 1, boss[5] - '1'))];
			if (s_Random.Next(100) < tier["soulChance"].AsInt) {
				string soul = "SOL" + boss.Substring(2);
				reward["type"].AsInt = 1;
				reward["qty"].AsInt = 1;
				reward["result"] = soul;
				Add(ItemList, soul, 1);
			} else {
				reward["type"].AsInt = 0;
				reward["qty"].AsInt = tier["tc"].AsInt;
				reward["result"] = "TransCrystal";
				Add(playerStats, "TransCrystal", tier["tc"].AsInt);
			}
			return reward;
		}

		// ---- friends ----

		public static void friendQuery(FriendAction action, string id, ZallaDexProfileCallback callback)
		{
			Request(callback, () => {
				int pid;
				if (!int.TryParse(id, out pid) || Player(pid) == null) return Fail("unknown id");
				JSONClass friends = Obj(s_State, "friends");
				string k = pid.ToString();
				int was = friends[k] == null ? -1 : friends[k].AsInt;
				if (action == FriendAction.add) {
					if (was == 1 || was == 2) return Fail(was == 2 ? "already friends" : "already invited");
					friends[k].AsInt = was == 0 ? 2 : 1;
				} else if (action == FriendAction.confirm) {
					if (was == 0) friends[k].AsInt = 2;
					else if (was != 1) return Fail("no invitation");	// 1: the invitation is sent again
				} else if (action == FriendAction.delete) {
					if (was != 0 && was != 2) return Fail("not a friend");
					friends.Remove(k);
				} else {
					if (was != 1) return Fail("no invitation sent");
					friends.Remove(k);
				}
				FriendList = Friends();
				return Ok(k);
			});
		}

		public static void LoadFbProfilePic(string fbid, Action<string, Texture2D> callback)
		{
			LaterFrame.Run(() => callback("no picture for " + fbid, null));
		}

		// ---- guilds and their chat ----

		public static void guildQuery(GuildAction action, ZallaDexProfileCallback callback) { GuildRequest(action, null, 0, callback); }
		public static void guildQuery(GuildAction action, string text, ZallaDexProfileCallback callback) { GuildRequest(action, text, 0, callback); }
		public static void guildQuery(GuildAction action, int guildID, ZallaDexProfileCallback callback) { GuildRequest(action, null, guildID, callback); }

		static void GuildRequest(GuildAction action, string text, int guildID, ZallaDexProfileCallback callback)
		{
			Request(callback, () => {
				JSONClass mine = Obj(s_State, "guild");
				List<Guild> all = Guilds();
				bool inGuild = mine["id"].AsInt > 0, left = mine["role"].AsInt == 99;
				bool waiting = left && (ServerTime - Parse(mine["time"])).TotalHours < 24;
				text = text == null ? "" : text.Trim();
				if (action == GuildAction.list || action == GuildAction.search) {
					GuildSearched = all.Where(g => g.guildName.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).OrderByDescending(g => g.rank).ToArray();
					return Ok(GuildSearched.Length.ToString());
				}
				if (action == GuildAction.create) {
					if (text == "") return Fail("empty name");
					if (all.Any(g => string.Equals(g.guildName, text, StringComparison.OrdinalIgnoreCase))) return Fail("name taken");
					if ((inGuild && !left) || waiting) return Fail("cannot create now");
					if (playerStats["gem"].AsDouble < 50) return Fail("not enough gem");
					if (!Pay("coin", 10000)) return Fail("not enough coin");
					var g = new JSONClass();
					g["guildID"].AsInt = all.Max(x => x.guildID) + 1;
					g["guildName"] = text;
					g["master"].AsInt = s_State["id"].AsInt;
					g["members"][0].AsInt = s_State["id"].AsInt;
					g["rank"].AsInt = 0;
					g["xp"].AsInt = 0;
					g["motto"] = "";
					Arr(s_State, "guilds").Add(g);
					mine["id"].AsInt = g["guildID"].AsInt;
					mine["role"].AsInt = 1;
				} else if (action == GuildAction.join) {
					Guild g = all.FirstOrDefault(x => x.guildID == guildID);
					if (g == null) return Fail("unknown guild");
					if ((inGuild && !left) || waiting) return Fail("cannot apply now");
					if (g.memberCount >= 36) return Fail("guild full");
					mine["id"].AsInt = guildID;
					mine["role"].AsInt = 0;
				} else {
					if (!inGuild || mine["role"].AsInt != 0) return Fail("no application");
					mine["id"].AsInt = 0;
				}
				FillPlayerInfo();
				return Ok(mine["id"].Value);
			});
		}

		public static void readChat(Action<string, JSONClass> callback, ChatChannel channel, int lastID)
		{
			Request(callback, () => {
				if (MyGuild() == 0) return Fail("not in a guild");
				JSONArray chat = Arr(Obj(s_State, "chat"), MyGuild().ToString());
				var answer = new JSONClass();
				answer["array"] = new JSONArray();
				for (int i = chat.Count - 1; i >= 0 && answer["array"].Count < 50; i--)
					if (chat[i]["chatID"].AsInt > lastID) answer["array"].Add(chat[i]);
				return Ok(answer);
			});
		}

		public static void sendChat(string message, ChatChannel channel, ZallaDexProfileCallback callback)
		{
			Request(callback, () => {
				if (MyGuild() == 0) return Fail("not in a guild");
				if (string.IsNullOrWhiteSpace(message)) return Fail("empty message");
				var line = new JSONClass();
				line["chatID"].AsInt = s_State["chatSeq"].AsInt + 1;
				line["nick"] = s_State["nick"].Value;
				line["msg"] = message;
				s_State["chatSeq"].AsInt = line["chatID"].AsInt;
				Arr(Obj(s_State, "chat"), MyGuild().ToString()).Add(line);
				return Ok(line["chatID"].Value);
			});
		}

		// ---- mail and customer support ----

		public static void sendMail(int receiver, string subject, string message, long coin, ZallaDexProfileCallback callback)
		{
			Request(callback, () => {
				JSONNode to = Player(receiver);
				string nick = receiver == s_State["id"].AsInt ? s_State["nick"].Value : to == null ? null : to["nick"].Value;
				if (nick == null) return Fail("unknown id");
				if (string.IsNullOrWhiteSpace(subject) || string.IsNullOrWhiteSpace(message) || coin < 0) return Fail("invalid mail");
				if (coin > 0 && !Pay("coin", coin)) return Fail("not enough coin");
				JSONArray mails = Arr(s_State, "mail");
				var mail = new JSONClass();
				mail["id"].AsInt = mails.Count + 1;
				mail["to"].AsInt = receiver;
				mail["subject"] = subject;
				mail["message"] = message;
				mail["coin"].AsDouble = coin;
				mail["time"] = Stamp(ServerTime);
				mails.Add(mail);
				return Ok(nick + "|" + mail["id"].Value);
			});
		}

		public static void sendQnA(string message, ZallaDexProfileCallback callback)
		{
			Request(callback, () => {
				if (string.IsNullOrWhiteSpace(message)) return Fail("empty report");
				var q = new JSONClass();
				q["isQuery"].AsBool = true;
				q["message"] = message;
				q["time"] = Stamp(ServerTime);
				Arr(s_State, "qna").Add(q);
				QnA = Questions();
				return Ok(QnA.Length.ToString());
			});
		}

		public static void getQnA(ZallaDexProfileCallback callback)
		{
			Request(callback, () => {
				QnA = Questions();
				return Ok(QnA.Length.ToString());
			});
		}

		// ---- saved game ----

		public static void uploadSave(string save, ZallaDexProfileCallback callback, bool mustSave)
		{
			Request(callback, () => {
				if (string.IsNullOrEmpty(save)) return Fail("empty save");
				if (s_State["save"] != null) s_State["oldSave"] = s_State["save"].Value;
				s_State["save"] = save;
				s_State["savedAt"] = Stamp(ServerTime);
				return Ok("saved " + s_State["savedAt"].Value);
			});
		}

		public static void downloadSave(ZallaDexProfileCallback callback) { Request(callback, () => Saved("save")); }

		public static void DownLoadOldSave(ZallaDexProfileCallback callback) { Request(callback, () => Saved("oldSave")); }

		static Answer Saved(string key)
		{
			return s_State[key] == null ? Fail("no " + key) : Ok(s_State[key].Value);
		}

		// ---- leaderboards: the player's reported scores among the other players' ----

		public static Ranking[] readLeaderboardTop(string key) { return Board(key, false).Take(100).ToArray(); }

		public static Ranking[] readLeaderboard(string key)
		{
			List<Ranking> board = Board(key, false);
			int me = board.FindIndex(r => r.isMe);
			return board.Skip(me < 0 ? 0 : Math.Max(0, Math.Min(me - 50, board.Count - 100))).Take(100).ToArray();
		}

		public static Ranking[] readLeaderboardFriends(string key)
		{
			List<Ranking> board = Board(key, true);
			for (int i = 0; i < board.Count; i++) board[i].rank = i + 1;
			return board.Take(100).ToArray();
		}

		public static int readMyRank(string key)
		{
			Ranking me = Board(key, false).Find(r => r.isMe);
			return me == null ? 0 : me.rank;
		}

		public static int readMyScore(string key)
		{
			if (s_State == null) return 0;
			return (int)Math.Min(int.MaxValue, playerStats[key] != null ? playerStats[key].AsDouble : Achieve[key].AsDouble);
		}

		static List<Ranking> Board(string key, bool friendsOnly)
		{
			var board = new List<Ranking>();
			if (s_State == null) return board;
			int mine = readMyScore(key);
			if (mine > 0) board.Add(new Ranking { nick = s_State["nick"].Value, score = mine, isMe = true });
			foreach (JSONNode p in Data["players"].AsArray) {
				if (friendsOnly && s_State["friends"][p["id"].Value].AsInt != 2) continue;
				if (p["scores"][key].AsInt > 0) board.Add(new Ranking { nick = p["nick"].Value.Split('|')[0], score = p["scores"][key].AsInt });
			}
			board = board.OrderByDescending(r => r.score).ThenBy(r => r.isMe).ToList();
			for (int i = 0; i < board.Count; i++) board[i].rank = i + 1;
			return board;
		}

		// ---- state ----

		static JSONClass NewAccount(JSONClass old)
		{
			int id;
			do id = s_Random.Next(100000000, 1000000000); while ((old != null && old["id"].AsInt == id) || Player(id) != null);
			var s = new JSONClass();
			s["id"].AsInt = id;
			s["nick"] = Data["newPlayer"]["nick"].Value;
			s["created"] = Stamp(ServerTime);
			s["stats"] = JSON.Parse(Data["newPlayer"]["stats"].ToString());
			foreach (JSONNode p in Data["players"].AsArray)
				if (p["invitesMe"].AsBool) s["friends"][p["id"].Value].AsInt = 0;
			return s;
		}

		// Builds what the game reads from the signed-in player's state and the starting content.
		static void Fill()
		{
			playerStats = Obj(s_State, "stats");
			Achieve = Obj(s_State, "achieve");
			DailyDone = Obj(s_State, "daily");
			ItemList = Obj(s_State, "items");
			// The bought sheep slots are listed from the start (0 before any is bought): each sign-in sets the game's slot cap from
			// this item (PXSave.UpdateStats) before the free slots are added to it (SoulEquipmentForm.CheckInitSolEm).
			if (ItemList["SolItemAmount"] == null) ItemList["SolItemAmount"].AsInt = 0;
			Daily = Items(Data["daily"]).Select(d => MakeGoal(new DailyMission(), d["name"], d["count"], d["target"].AsDouble, d["reward"], "dailyCollected")).ToArray();
			var trophies = new List<Trophy>();
			foreach (JSONNode g in Data["trophyGroups"].AsArray)
				for (int t = 0; t < 5; t++)
					trophies.Add(MakeGoal(new Trophy(), "M0" + g["group"].Value + (t + 1), g["count"], g["targets"][t].AsDouble, Data["trophyTierRewards"][t], "trophyCollected"));
			foreach (JSONNode d in Data["trophies"].AsArray)
				trophies.Add(MakeGoal(new Trophy(), d["name"], d["count"], d["target"].AsDouble, d["reward"], "trophyCollected"));
			Trophy = trophies.ToArray();
			ExchangeRate = Items(Data["exchange"]).Select(e => new ExchangeRate {
				from = e["from"], to = e["to"], pay = e["pay"].AsInt, receive = e["receive"].AsInt, readme = e["readme"], remarks = e["remarks"] }).ToArray();
			CheckinList = Items(Data["checkin"]).Select(MakeReward).ToArray();
			PetList = Pets();
			FriendList = Friends();
			GuildSearched = new Guild[0];
			QnA = Questions();
			FillPlayerInfo();
			CheckDay();
		}

		static T MakeGoal<T>(T goal, string name, string counter, double target, JSONNode reward, string book) where T : Goal
		{
			goal.TrophyName = name;
			goal.counter = counter;
			goal.target = target;
			goal.reward = MakeReward(reward);
			goal.collected = s_State[book][name].AsBool;
			return goal;
		}

		static Reward MakeReward(JSONNode r)
		{
			var reward = new Reward { amount = r["n"].AsInt };
			if (r["item"] != null) { reward.rewardType = 1; reward.item = r["item"]; }
			else reward.rewardEnum = r["cur"].AsInt;
			return reward;
		}

		static string RewardText(Reward r)
		{
			return (r.rewardType == 0 ? Currencies[r.rewardEnum] : r.item) + " x" + r.amount;
		}

		static void Grant(Reward r)
		{
			if (r.rewardType == 0) Add(playerStats, Currencies[r.rewardEnum], r.amount);
			else Add(ItemList, r.item, r.amount);
		}

		static Answer Claim(Goal goal, string book)
		{
			if (goal == null) return Fail("unknown mission");
			if (s_State[book][goal.TrophyName].AsBool) return Fail("already collected");
			if (!goal.achieved) return Fail("not achieved");
			Obj(s_State, book)[goal.TrophyName].AsBool = true;
			goal.collected = true;
			Grant(goal.reward);
			return Ok(RewardText(goal.reward));
		}

		// A new day (from the reset hour): daily counts start again from what they are now, daily
		// missions and the shop's buy counts are open again.
		static void CheckDay()
		{
			string today = Day(ServerTime);
			if (s_State == null || s_State["day"].Value == today) return;
			if (s_State["day"] != null) {
				var dailyBase = new JSONClass();
				foreach (KeyValuePair<string, JSONNode> kv in DailyDone) {
					if (kv.Key.EndsWith("BuyLimit")) DailyDone.Remove(kv.Key);
					else dailyBase[kv.Key].AsDouble = kv.Value.AsDouble;
				}
				var todayBase = new JSONClass();
				foreach (KeyValuePair<string, JSONNode> kv in Achieve) todayBase[kv.Key].AsDouble = kv.Value.AsDouble;
				s_State["dailyBase"] = dailyBase;
				s_State["todayBase"] = todayBase;
				s_State.Remove("dailyCollected");
				foreach (DailyMission d in Daily) { d.collected = false; d.count = 0; }
			}
			s_State["day"] = today;
			Save();
		}

		static void FillPlayerInfo()
		{
			JSONNode g = s_State["guild"];
			playerInfo.id = s_State["id"].AsInt;
			playerInfo.nick = s_State["nick"];
			playerInfo.guildID = g["id"].AsInt;
			playerInfo.guildRole = g["role"].AsInt;
			playerInfo.guildTime = g["time"] == null ? new DateTime() : Parse(g["time"]);
			playerInfo.checkinTotal = s_State["checkin"]["total"].AsInt;
		}

		static PetData[] Pets()
		{
			return Items(Arr(s_State, "pets")).Select(p => new PetData {
				type = p["type"], level = p["level"].AsInt, rank = p["rank"].AsInt, status = p["status"].AsInt,
				cooldown1 = p["cooldown"] == null ? new DateTime() : Parse(p["cooldown"]) }).ToArray();
		}

		static Friend[] Friends()
		{
			DateTime created = Parse(s_State["created"]);
			var friends = new List<Friend>();
			foreach (KeyValuePair<string, JSONNode> kv in Obj(s_State, "friends")) {
				JSONNode p = Player(int.Parse(kv.Key));
				friends.Add(new Friend { id = p["id"].AsInt, fbid = p["fbid"], friendship = kv.Value.AsInt, hero = new FriendHero { type = p["hero"] },
					nick = p["nick"], toplevel = p["scores"]["playerLvl"].AsInt, lastSeen = created.AddHours(-p["lastSeenHours"].AsDouble) });
			}
			return friends.ToArray();
		}

		static List<Guild> Guilds()
		{
			var all = new List<Guild>();
			foreach (JSONNode g in Items(Data["guilds"]).Concat(Items(Arr(s_State, "guilds")))) {
				JSONNode master = Player(g["master"].AsInt);
				all.Add(new Guild { guildID = g["guildID"].AsInt, guildName = g["guildName"], motto = g["motto"], rank = g["rank"].AsInt, xp = g["xp"].AsInt,
					memberCount = g["members"].Count, guildMaster = master != null ? master["nick"].Value : s_State["nick"].Value });
			}
			return all;
		}

		static int MyGuild()
		{
			JSONNode g = s_State["guild"];
			return g["role"].AsInt > 0 && g["role"].AsInt < 99 ? g["id"].AsInt : 0;
		}

		// Newest first: the player's reports, then the support's standing answers.
		static QnAEntry[] Questions()
		{
			return Items(Arr(s_State, "qna")).Reverse().Concat(Items(Data["qna"]))
				.Select(q => new QnAEntry { isQuery = q["isQuery"].AsBool, message = q["message"] }).ToArray();
		}

		static JSONNode Player(int id)
		{
			return Items(Data["players"]).FirstOrDefault(p => p["id"].AsInt == id);
		}

		static bool Pay(string currency, double amount)
		{
			if (playerStats[currency].AsDouble < amount) return false;
			playerStats[currency].AsDouble = playerStats[currency].AsDouble - amount;
			return true;
		}

		static void Add(JSONClass node, string key, double amount)
		{
			node[key].AsDouble = node[key].AsDouble + amount;
		}

		static IEnumerable<JSONNode> Items(JSONNode array)
		{
			for (int i = 0; i < array.Count; i++) yield return array[i];
		}

		static JSONClass Obj(JSONClass parent, string key)
		{
			var n = parent[key] as JSONClass;
			if (n == null) { n = new JSONClass(); parent[key] = n; }
			return n;
		}

		static JSONArray Arr(JSONClass parent, string key)
		{
			var n = parent[key] as JSONArray;
			if (n == null) { n = new JSONArray(); parent[key] = n; }
			return n;
		}

		static string Day(DateTime t) { return t.AddHours(-Data["dailyResetHour"].AsInt).ToString("yyyy-MM-dd", Inv); }
		static string Stamp(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss", Inv); }
		static DateTime Parse(string s) { DateTime t; return DateTime.TryParse(s, Inv, DateTimeStyles.None, out t) ? t : new DateTime(); }

		static void Save()
		{
			if (s_State == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(s_File));
			File.WriteAllText(s_File, s_State.ToString());
		}

		// ---- answering on a later frame ----

		struct Answer { public string error; public object message; }
		static Answer Ok(object message) { return new Answer { message = message }; }
		static Answer Fail(string error) { return new Answer { error = error }; }

		static void Request(ZallaDexProfileCallback callback, Func<Answer> work)
		{
			Later((e, m) => { if (callback != null) callback(e, (string)m); }, work);
		}

		static void Request(Action<string, JSONClass> callback, Func<Answer> work)
		{
			Later((e, m) => { if (callback != null) callback(e, (JSONClass)m); }, work);
		}

		static void Later(Action<string, object> answer, Func<Answer> work)
		{
			LaterFrame.Run(() => {
				if (s_State == null) { answer("not signed in", null); return; }
				if (TestOnlyError != null) { answer(TestOnlyError, null); return; }
				CheckDay();
				Answer a = work();
				Save();
				answer(a.error, a.error == null ? a.message : null);
			});
		}
	}

	// Runs the stand-ins' answers on a later frame, from a hidden object "GameServer" (made again
	// when a scene load destroyed it; what was asked before the load is still answered, as a server's would be).
	internal static class LaterFrame
	{
		static Runner s_Runner;
		static List<Action> s_Due = new List<Action>(), s_Next = new List<Action>();

		internal static void Run(Action action)
		{
			if (s_Runner == null) {
				s_Runner = new GameObject("GameServer").AddComponent<Runner>();
			}
			s_Next.Add(action);
		}

		internal static void Clear()
		{
			s_Due.Clear();
			s_Next.Clear();
		}

		sealed class Runner : MonoBehaviour
		{
			void Update()
			{
				List<Action> due = s_Due;
				s_Due = s_Next;
				s_Next = new List<Action>();
				foreach (Action action in due) {
					try { action(); } catch (Exception e) { Debug.LogError(e); }
				}
			}
		}
	}
}
