// The game server stand-in's social requests: mail, friends, ranking and league, daily missions,
// achievements, and the attendance and notice given at login. Mail, friends, scores and the like
// are kept in store sections by player id; a reward is added to the stored player once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	static partial class Handlers
	{
		const int ALREADY_DONE = -301, NOT_FOUND = -302;

		// giftType (UIAtlasManager.eType) of a mail to the stored player's field it adds to.
		static readonly Dictionary<int, string> s_GiftFields = new Dictionary<int, string> {
			{ 0, "m_Money" }, { 1, "m_Cash" }, { 2, "m_Stamina" }, { 6, "m_lotteryPoint" }, { 7, "m_Exp" }, { 9, "m_lotteryHighCoupon" }, { 10, "m_lotteryCoupon" } };
		// UIAtlasManager.eType's names, in order: a sheet's reward type names its giftType.
		static readonly string[] s_GiftTypes = { "Money", "Cash", "Stamina", "Item", "temp1", "temp2", "PresentPoint", "ExpPoint", "InstantItem", "HighTicket", "Ticket", "GMText", "Stance", "STicket", "MTicket" };

		public static void MessageList(Request r)
		{
			r.Reply["messages"] = List(r, "mail", Id(r));
		}

		public static void MessageReceive(Request r)
		{
			JsonData mail = List(r, "mail", Id(r));
			JsonData message = mail.Cast<JsonData>().FirstOrDefault(x => Int(x["messageID"]) == Int(r.Body["messageID"]));
			if (message == null)
			{
				r.Fail(ALREADY_DONE, "This mail has already been received.");
				return;
			}
			Receive(r, message);
			r.Reply["itemOriginalID"] = message["itemID"];
			Lobby(r);
		}

		public static void MessageReceiveAll(Request r)
		{
			foreach (JsonData message in List(r, "mail", Id(r)).Cast<JsonData>().ToList())
				Receive(r, message);
			Lobby(r);
		}

		// Attendance (one stamp a day, its reward sent as mail), the notice (its text, link and date, for the
		// image notice too) and the league; called by Login. Whether today was stamped and the notice are
		// for this login only, not stored.
		static void Attend(Request r)
		{
			JsonData days = r.Store.Section("attendDays"), notice = r.Store.Section("notice"), reply = new JsonData();
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			reply["m_Attend"] = !days.ContainsKey(Id(r)) || (string)days[Id(r)] != today;
			if ((bool)reply["m_Attend"])
			{
				days[Id(r)] = today;
				List<Dictionary<string, string>> table = Sheet(r, "Attend");
				int count = Field(r, "m_AttendCount") % table.Count + 1;
				Dictionary<string, string> row = table[count - 1];
				JsonData gift = Gift(row["type"], int.Parse(row["value"]));
				SendMail(r, Id(r), Int(gift["giftType"]), Int(gift["itemID"]), Int(gift["amount"]), null, "~AttendReward");
				r.Player["m_AttendCount"] = count;
				r.Player["m_AttendRemainDays"] = table.Count - count;
				CountMissions(r, "Event", "Attend", null, 1);
			}
			reply["m_bShowNotice"] = notice.ContainsKey("text");
			reply["m_NoticeText"] = notice.ContainsKey("text") ? notice["text"] : "";
			reply["m_NoticeTexUrl"] = notice.ContainsKey("url") ? notice["url"] : "";
			reply["m_NoticeInfo"] = new JsonData();
			reply["m_NoticeInfo"]["title"] = reply["m_NoticeText"];
			reply["m_NoticeInfo"]["url"] = reply["m_NoticeTexUrl"];
			reply["m_NoticeInfo"]["createDate"] = notice.ContainsKey("date") ? notice["date"] : DateTime.Today.ToString("s");
			r.Reply["player"] = reply;
			r.Player["m_LeagueGrade"] = League(r.Player);
		}

		// Today's daily missions with the player's counts, under Reply["missions"]; called by Lobby.
		static void Missions(Request r)
		{
			r.Reply["missions"] = JsonMapper.ToObject(Store.Json(TodayMissions(r)));
		}

		// Counts an action toward today's missions of its kind whose target is "All" or this one; a score
		// counts as the day's best.
		static void CountMissions(Request r, string type1, string type2, string target, int amount)
		{
			foreach (JsonData mission in TodayMissions(r))
			{
				Dictionary<string, string> row = Row(r, "DailyMission", "index", mission["index"].ToString());
				if (row["missionType1"] == type1 && row["missionType2"] == type2 && (row["target"] == "All" || row["target"] == target))
					mission["count"] = type2 == "Score" ? Math.Max(Int(mission["count"]), amount) : Int(mission["count"]) + amount;
			}
		}

		// The player's missions of today, made anew each day.
		static JsonData TodayMissions(Request r)
		{
			JsonData missions = r.Store.Section("missions");
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			if (!missions.ContainsKey(Id(r)) || (string)missions[Id(r)]["day"] != today)
			{
				missions[Id(r)] = JsonMapper.ToObject("{\"list\":[]}");
				missions[Id(r)]["day"] = today;
				foreach (Dictionary<string, string> row in Sheet(r, "DailyMission"))
				{
					JsonData mission = JsonMapper.ToObject("{\"count\":0,\"done\":false}");
					mission["missionID"] = int.Parse(row["index"]);
					mission["index"] = int.Parse(row["index"]);
					missions[Id(r)]["list"].Add(mission);
				}
			}
			return missions[Id(r)]["list"];
		}

		// A daily mission's reward, times the day's factor, once, when its count reached the target.
		public static void Mission(Request r)
		{
			JsonData mission = r.Store.Section("missions")[Id(r)]["list"].Cast<JsonData>().First(x => Int(x["missionID"]) == Int(r.Body["missionID"]));
			Dictionary<string, string> row = Row(r, "DailyMission", "index", mission["index"].ToString());
			if ((bool)mission["done"] || Int(r.Body["count"]) < int.Parse(row["targetValue"]))
			{
				r.Fail(ALREADY_DONE, (bool)mission["done"] ? "This reward has already been received." : "This mission is not complete.");
				return;
			}
			mission["done"] = true;
			mission["count"] = r.Body["count"];
			int value = (int)(int.Parse(row["rewardValue1"]) * Num(r.Body["factor"]));
			if (row["rewardType"] == "Mystique" || row["rewardType"] == "Artifact" || row["rewardType"] == "Stance")
				r.Changed(Add(r, row["rewardValue1"]));
			else
				r.Changed(Add(r, Array.IndexOf(s_GiftTypes, row["rewardType"]), value));
		}

		// Keeps the highest progress of each achievement type.
		public static void Achievement(Request r)
		{
			foreach (string type in r.Body["progress"].Keys)
				if (!r.Player["m_AchievementInfos"].ContainsKey(type) || Int(r.Player["m_AchievementInfos"][type]) < Int(r.Body["progress"][type]))
					r.Player["m_AchievementInfos"][type] = Int(r.Body["progress"][type]);
			r.Changed("m_AchievementInfos");
		}

		// An achievement's cash reward, once, when its progress reached the step.
		public static void AchievementReward(Request r)
		{
			Dictionary<string, string> row = Row(r, "Achievement", "index", r.Body["index"].ToString());
			JsonData done = List(r, "achievementsDone", Id(r));
			if (done.Cast<JsonData>().Any(x => Int(x) == Int(r.Body["index"])) || Int(r.Body["count"]) < float.Parse(row["step"]))
			{
				r.Fail(ALREADY_DONE, "This reward can't be received.");
				return;
			}
			done.Add(Int(r.Body["index"]));
			r.Changed(Add(r, 1, int.Parse(row["reward"])));
		}

		// The players of the player's league by their stored score, and once after a league closed, the
		// player's last league (its grade and the player's rank there, 0 for none) with its reward paid. A guest
		// (no stored player) gets the league a new player starts in with no one listed: UIUserInfoPanel colours a
		// listed player by the own grade (PlayerInfo.m_LeagueGrade), which a guest has only from this reply.
		public static void RankingList(Request r)
		{
			CloseLeague(r);
			JsonData scores = r.Store.Section("scores");
			JsonData ranking = new JsonData();
			ranking.SetJsonType(JsonType.Array);
			foreach (JsonData player in Players(r).Where(x => r.Player != null && League(x) == Field(r, "m_LeagueGrade"))
				.OrderByDescending(x => scores.ContainsKey(x["m_PlayerID"].ToString()) ? Int(scores[x["m_PlayerID"].ToString()]) : 0))
			{
				JsonData info = Simple(r, player);
				info["rank"] = ranking.Count + 1;
				ranking.Add(info);
			}
			r.Reply["ranking"] = ranking;
			r.Reply["league"] = new JsonData();
			r.Reply["league"]["grade"] = r.Player == null ? 5 : Field(r, "m_LeagueGrade");
			r.Reply["nextLeagueTime"] = (int)(DateTime.Parse((string)r.Store.Section("league")["start"]).AddDays(7) - DateTime.Now).TotalSeconds;
			if (r.Player == null)
				return;
			r.Reply["league"]["rank"] = ranking.Cast<JsonData>().First(x => Int(x["userID"]) == Int(r.Player["m_PlayerID"]))["rank"];
			r.Changed("m_LeagueGrade");
			JsonData last = r.Store.Section("lastLeague");
			if (!last.ContainsKey(Id(r)))
				return;
			r.Reply["lastLeague"] = last[Id(r)];
			((IDictionary)last).Remove(Id(r));
			int rank = Int(r.Reply["lastLeague"]["rank"]);
			if (rank == 0)
				return;
			// The reward of the rank as UIRankResult reads the sheet, added as a mail's gift is; as that adds a
			// booster to the client's own inventory too, the reply leaves the stored one out.
			Dictionary<string, string> row = Row(r, "Rank", "index", r.Reply["lastLeague"]["grade"].ToString());
			string[] reward = row[rank <= 3 ? new[] { "first", "second", "third" }[rank - 1] : rank < 11 ? "tenthOver" : rank < 51 ? "fiftiethOver" : "hundredthOver"].Split(' ');
			Receive(r, Gift(reward[0], int.Parse(reward[1])));
			((IDictionary)r.Reply["player"]).Remove("m_BoosterItemInventory");
		}

		// Closes the league once the week begun at the store's league start is over: in each grade the players
		// with a score rank by it; the sheet's first `up` go a grade up, those past `down` or with no score a
		// grade down (as UIUserInfoPanel marks them), within the sheet's grades. Each player whose rank or grade
		// counts keeps the last league for the next ranking list (an earlier one not yet shown stays, with its
		// reward, until that list shows it); the scores and the week start anew.
		static void CloseLeague(Request r)
		{
			JsonData league = r.Store.Section("league"), scores = r.Store.Section("scores");
			string monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7)).ToString("yyyy-MM-dd");
			if (!league.ContainsKey("start"))
				league["start"] = monday;
			if (DateTime.Parse((string)league["start"]).AddDays(7) > DateTime.Now)
				return;
			List<Dictionary<string, string>> grades = Sheet(r, "Rank");
			foreach (IGrouping<int, JsonData> group in Players(r).GroupBy(League).ToList())
			{
				Dictionary<string, string> row = grades.First(x => int.Parse(x["index"]) == group.Key);
				List<JsonData> ranked = group.Where(x => scores.ContainsKey(x["m_PlayerID"].ToString())).OrderByDescending(x => Int(scores[x["m_PlayerID"].ToString()])).ToList();
				foreach (JsonData player in group)
				{
					int rank = ranked.IndexOf(player) + 1;
					int grade = rank != 0 && rank <= int.Parse(row["up"]) ? group.Key - 1 : rank == 0 || rank > int.Parse(row["down"]) ? group.Key + 1 : group.Key;
					grade = grades.Any(x => int.Parse(x["index"]) == grade) ? grade : group.Key;
					if (rank == 0 && grade == group.Key)
						continue;
					JsonData last = new JsonData();
					last["grade"] = group.Key;
					last["rank"] = rank;
					if (!r.Store.Section("lastLeague").ContainsKey(player["m_PlayerID"].ToString()))
						r.Store.Section("lastLeague")[player["m_PlayerID"].ToString()] = last;
					player["m_LeagueGrade"] = grade;
				}
			}
			r.Store.Root["scores"] = JsonMapper.ToObject("{}");
			league["start"] = monday;
		}

		public static void RequestUserDetailInfo(Request r)
		{
			JsonData user = r.Store.Player(Int(r.Body["targetID"]));
			JsonData detail = new JsonData();
			detail["nickname"] = user["m_Nickname"];
			detail["level"] = user["m_Level"];
			detail["leagueGrade"] = League(user);
			detail["character"] = Short(Stance(user));
			detail["skills"] = Shorts(user, "m_MystiqueInfos", "m_EquipedMystiques");
			detail["treasures"] = Shorts(user, "m_ArtifactInfos", "m_EquipedArtifacts");
			r.Reply["detail"] = detail;
		}

		public static void FriendList(Request r)
		{
			r.Reply["player"] = new JsonData();
			r.Reply["player"]["m_FriendInfos"] = Users(r, List(r, "friends", Id(r)));
			r.Reply["player"]["m_FriendRequestInfos"] = Users(r, List(r, "friendRequests", Id(r)));
			r.Reply["player"]["m_friendRequestCount"] = List(r, "friendRequests", Id(r)).Count;
		}

		// Up to ten players who are neither the player, a friend, nor asked either way.
		public static void FriendSuggest(Request r)
		{
			JsonData suggested = new JsonData();
			suggested.SetJsonType(JsonType.Array);
			foreach (JsonData player in Players(r))
				if (Int(player["m_PlayerID"]) != Int(r.Player["m_PlayerID"]) && !Known(r, Int(player["m_PlayerID"])) && suggested.Count < 10)
					suggested.Add(Int(player["m_PlayerID"]));
			r.Reply["player"] = new JsonData();
			r.Reply["player"]["m_FriendFindInfos"] = Users(r, suggested);
		}

		// Asks another player: the request waits in that player's list.
		public static void FriendRequest(Request r)
		{
			int target = Int(r.Body["targetID"]);
			if (r.Store.Player(target) == null || Known(r, target))
				r.Fail(ALREADY_DONE, "You can't ask this player.");
			else
				List(r, "friendRequests", target.ToString()).Add(Int(r.Player["m_PlayerID"]));
		}

		// Accepts a waiting request: each player becomes the other's friend.
		public static void FriendRequestAdmit(Request r)
		{
			int target = Int(r.Body["targetID"]);
			if (!Remove(List(r, "friendRequests", Id(r)), target))
			{
				r.Fail(NOT_FOUND, "This request is no longer waiting.");
				return;
			}
			List(r, "friends", Id(r)).Add(target);
			List(r, "friends", target.ToString()).Add(Int(r.Player["m_PlayerID"]));
			Remove(List(r, "friendRequests", target.ToString()), Int(r.Player["m_PlayerID"]));
		}

		// Ends a friendship on both sides, or denies a waiting request.
		public static void FriendDelete(Request r)
		{
			int target = Int(r.Body["targetID"]);
			if (!Remove(List(r, "friends", Id(r)), target) & !Remove(List(r, "friendRequests", Id(r)), target))
				r.Fail(NOT_FOUND, "This player is not your friend.");
			Remove(List(r, "friends", target.ToString()), Int(r.Player["m_PlayerID"]));
		}

		// One stamina to a friend's mail, once a day for each friend.
		public static void FriendGift(Request r)
		{
			string target = r.Body["targetID"].ToString();
			JsonData gifts = r.Store.Section("friendGifts");
			if (!gifts.ContainsKey(Id(r)))
				gifts[Id(r)] = new JsonData();
			if (!List(r, "friends", Id(r)).Cast<JsonData>().Any(x => x.ToString() == target)
				|| gifts[Id(r)].ContainsKey(target) && DateTime.Parse((string)gifts[Id(r)][target]).AddDays(1) > DateTime.Now)
			{
				r.Fail(ALREADY_DONE, "You can't send a gift to this player now.");
				return;
			}
			gifts[Id(r)][target] = DateTime.Now.ToString("s");
			SendMail(r, target, 2, 0, 1, (string)r.Player["m_Nickname"], "~FriendGift");
		}

		static IEnumerable<JsonData> Players(Request r)
		{
			return r.Store.Players.Keys.Select(id => r.Store.Players[id]);
		}

		static string Id(Request r)
		{
			return r.Player["m_PlayerID"].ToString();
		}

		// A player's list in a store section, made empty the first time.
		static JsonData List(Request r, string section, string id)
		{
			JsonData lists = r.Store.Section(section);
			if (!lists.ContainsKey(id))
			{
				lists[id] = new JsonData();
				lists[id].SetJsonType(JsonType.Array);
			}
			return lists[id];
		}

		static bool Remove(JsonData list, int id)
		{
			JsonData found = list.Cast<JsonData>().FirstOrDefault(x => Int(x) == id);
			if (found != null)
				((IList)list).Remove(found);
			return found != null;
		}

		static bool Known(Request r, int id)
		{
			return List(r, "friends", Id(r)).Cast<JsonData>().Concat(List(r, "friendRequests", Id(r)).Cast<JsonData>()).Any(x => Int(x) == id)
				|| List(r, "friendRequests", id.ToString()).Cast<JsonData>().Any(x => x.ToString() == Id(r));
		}

		static int League(JsonData player)
		{
			return player.ContainsKey("m_LeagueGrade") && Int(player["m_LeagueGrade"]) != 0 ? Int(player["m_LeagueGrade"]) : 5;
		}

		// A sheet's reward (a type such as Money, Gold, Cash, Item, Booster<n>, Ticket (a draw coupon) or a
		// draw ticket, STicket or MTicket, and its value) as a mail's gift.
		static JsonData Gift(string type, int value)
		{
			bool booster = type.StartsWith("Booster");
			JsonData gift = new JsonData();
			gift["giftType"] = booster ? 8 : Array.IndexOf(s_GiftTypes, type == "Gold" ? "Money" : type);
			gift["itemID"] = booster ? int.Parse(type.Substring(7)) : type == "Item" ? value : 0;
			gift["amount"] = type == "Item" ? 1 : value;
			return gift;
		}

		static void SendMail(Request r, string to, int giftType, int itemID, int amount, string nickname, string text)
		{
			JsonData counter = r.Store.Section("mailIDs");
			counter["last"] = counter.ContainsKey("last") ? Int(counter["last"]) + 1 : 1;
			JsonData message = new JsonData();
			message["messageID"] = counter["last"];
			message["giftType"] = giftType;
			message["itemID"] = itemID;
			message["amount"] = amount;
			if (nickname != null)
				message["nickname"] = nickname;
			message["text"] = text;
			message["receiveLimitTime"] = 30 * 24 * 3600;
			List(r, "mail", to).Add(message);
		}

		// Takes a message out of the player's mail and adds its gift to the stored player; a draw ticket
		// (13 the rare draw, 14 the normal one, as the client shows them) adds the artifact drawn, as the
		// message's itemID.
		static void Receive(Request r, JsonData message)
		{
			((IList)List(r, "mail", Id(r))).Remove(message);
			int gift = Int(message["giftType"]);
			if (gift == 3 || gift == 4 || gift == 5 || gift == 12)
				r.Changed(Add(r, message["itemID"].ToString()));
			else if (gift == 13 || gift == 14)
			{
				message["itemID"] = int.Parse((string)DrawArtifact(r, gift == 13 ? 2 : 1)["itemIndex"]);
				r.Changed("m_ArtifactInfos");
			}
			else if (gift == 8)
			{
				JsonData booster = r.Player["m_BoosterItemInventory"].Cast<JsonData>().FirstOrDefault(x => Int(x["instantItemID"]) == Int(message["itemID"]));
				if (booster == null)
				{
					booster = JsonMapper.ToObject("{\"amount\":0,\"randomItemID\":0}");
					booster["instantItemID"] = Int(message["itemID"]);
					r.Player["m_BoosterItemInventory"].Add(booster);
				}
				booster["amount"] = Int(booster["amount"]) + Int(message["amount"]);
				r.Changed("m_BoosterItemInventory");
			}
			else if (s_GiftFields.ContainsKey(gift))
				r.Changed(Add(r, gift, Int(message["amount"])));
		}

		static string Add(Request r, int giftType, int amount)
		{
			string field = s_GiftFields[giftType];
			r.Player[field] = Field(r, field) + amount;
			return field;
		}

		// Adds an item of the Item sheet to the player's list of its type.
		static string Add(Request r, string itemIndex)
		{
			string list = "m_" + Row(r, "Item", "index", itemIndex)["itemType"] + "Infos";
			AddItem(r, list, itemIndex);
			return list;
		}

		static JsonData Users(Request r, JsonData ids)
		{
			JsonData users = new JsonData();
			users.SetJsonType(JsonType.Array);
			JsonData gifts = r.Store.Section("friendGifts");
			foreach (JsonData id in ids)
			{
				JsonData player = r.Store.Player(Int(id)), info = Simple(r, player), user = new JsonData();
				user["m_iUserID"] = info["userID"];
				user["m_NickName"] = info["nickname"];
				user["m_ilevel"] = info["level"];
				user["m_iScore"] = info["score"];
				user["m_StanceInfo"] = Stance(player);
				user["m_MystiqueInfos"] = Equiped(player, "m_MystiqueInfos", "m_EquipedMystiques");
				user["m_ArtifactInfos"] = Equiped(player, "m_ArtifactInfos", "m_EquipedArtifacts");
				if (gifts.ContainsKey(Id(r)) && gifts[Id(r)].ContainsKey(id.ToString()))
					user["m_PresentDate"] = gifts[Id(r)][id.ToString()];
				users.Add(user);
			}
			return users;
		}

		// A player as CustomNetwork.RankInfo has it.
		static JsonData Simple(Request r, JsonData player)
		{
			JsonData scores = r.Store.Section("scores"), info = new JsonData();
			info["userID"] = player["m_PlayerID"];
			info["nickname"] = player["m_Nickname"];
			info["level"] = player["m_Level"];
			info["score"] = scores.ContainsKey(player["m_PlayerID"].ToString()) ? scores[player["m_PlayerID"].ToString()] : 0;
			info["character"] = Short(Stance(player));
			return info;
		}

		static JsonData Stance(JsonData player)
		{
			return player["m_StanceInfos"].Cast<JsonData>().First(x => (string)x["itemIndex"] == (string)player["m_EquipedStance"]);
		}

		// An item as CustomNetwork.ServerItemInfo has it.
		static JsonData Short(JsonData item)
		{
			JsonData info = new JsonData();
			info["i"] = item["id"];
			info["o"] = item["itemIndex"];
			info["l"] = item["level"];
			info["t"] = item["trainValue"];
			return info;
		}

		static JsonData Shorts(JsonData player, string list, string equiped)
		{
			JsonData items = new JsonData();
			items.SetJsonType(JsonType.Array);
			foreach (JsonData item in Equiped(player, list, equiped))
				items.Add(Short(item));
			return items;
		}

		// The player's items of that list that the player has equipped.
		static JsonData Equiped(JsonData player, string list, string equiped)
		{
			JsonData items = new JsonData();
			items.SetJsonType(JsonType.Array);
			foreach (JsonData item in player[list])
				if (player[equiped].Cast<JsonData>().Any(x => Int(x) == Int(item["id"])))
					items.Add(item);
			return items;
		}
	}
}
