// The game server stand-in's account requests: version check, join, login, nickname, lobby counts,
// refreshes of the stored player, the client's own syncs, push id and a run's stamina and boosters.
using System.Linq;
using LitJson;

namespace GameServer
{
	static partial class Handlers
	{
		const int ID_DUPLICATION = -101, LOGIN_FAIL = -102, NOT_ENOUGH = -103, MAINTENANCE = -999;

		public static void CheckVersion(Request r)
		{
			if (r.Server.Maintenance)
			{
				r.Fail(MAINTENANCE, "Maintenance");
				r.Reply["maintenanceTime"] = 3600;
				return;
			}
			r.Reply["version"] = r.Server.LatestVersion;
			r.Reply["packageURL"] = "market://details?id=game";
			r.Reply["loadingImage"] = JsonMapper.ToObject("[{\"i\":1,\"u\":\"http://gameapi.example/data/Loading1.png\",\"c\":\"~Loading1\"}]");
		}

		public static void Join(Request r)
		{
			string id = (string)r.Body["id"];
			if (r.Store.Accounts.ContainsKey(id))
			{
				r.Fail(ID_DUPLICATION, "This ID is already in use.");
				return;
			}
			r.Reply["playerID"] = (int)r.Store.NewPlayer(id, (string)r.Body["pw"])["m_PlayerID"];
		}

		// Sends the whole stored player and the achievements whose reward it has received; the attendance
		// count only on the login that stamps the day (a count above 0 is a day to report).
		public static void Login(Request r)
		{
			string id = (string)r.Body["id"];
			if (!r.Store.Accounts.ContainsKey(id) || (string)r.Store.Accounts[id]["pw"] != (string)r.Body["pw"])
			{
				r.Fail(LOGIN_FAIL, "Wrong ID or password.");
				return;
			}
			r.Body["playerID"] = (int)r.Store.Accounts[id]["playerID"];
			Attend(r);
			RefreshInfo(r);
			if (!(bool)r.Reply["player"]["m_Attend"])
				r.Reply["player"]["m_AttendCount"] = 0;
			r.Reply["achievementsDone"] = List(r, "achievementsDone", Id(r));
		}

		public static void RefreshInfo(Request r)
		{
			r.Changed(new System.Collections.Generic.List<string>(r.Player.Keys).ToArray());
		}

		public static void CharacterList(Request r)
		{
			r.Changed("m_StanceInfos", "m_EquipedStance");
		}

		public static void TreasureList(Request r)
		{
			r.Changed("m_ArtifactInfos", "m_EquipedArtifacts", "m_EquipedArtifactsSlot");
		}

		public static void ChangeNickname(Request r)
		{
			string nickname = (string)r.Body["nickname"];
			foreach (string key in r.Store.Players.Keys)
				if ((string)r.Store.Players[key]["m_Nickname"] == nickname && r.Store.Players[key] != r.Player)
				{
					r.Fail(ID_DUPLICATION, "This nickname is already in use.");
					return;
				}
			r.Player["m_Nickname"] = nickname;
			r.Changed("m_Nickname");
		}

		// The counts of mail and friend requests waiting, from the store's "mail" and "friendRequests" sections.
		public static void Lobby(Request r)
		{
			string id = r.Player["m_PlayerID"].ToString();
			JsonData mail = r.Store.Section("mail"), requests = r.Store.Section("friendRequests");
			r.Player["m_messageCount"] = mail.ContainsKey(id) ? mail[id].Count : 0;
			r.Player["m_friendRequestCount"] = requests.ContainsKey(id) ? requests[id].Count : 0;
			r.Changed("m_messageCount", "m_friendRequestCount");
			Missions(r);
		}

		// Keeps the fields that the client owns: stamina, boosters, tutorial flags and the like. The end of the
		// beginner battle (the tutorial state reaching 1) gives, once, the start skill and the tutorial's money and jade.
		public static void SyncPlayerInfo(Request r)
		{
			if (Int(r.Player["m_TutorialState"]) < 1 && Int(r.Body["player"]["m_TutorialState"]) >= 1)
			{
				var config = Sheet(r, "Config")[0];
				for (int i = 0; i < int.Parse(config["tutorial1ItemReward"]); i++)
					Add(r, config["startSkill"]);
				r.Player["m_Money"] = Field(r, "m_Money") + int.Parse(config["tutorial1GoldReward"]) + int.Parse(config["tutorial2GoldReward"]);
				r.Player["m_Cash"] = Field(r, "m_Cash") + int.Parse(config["tutorial2CashReward"]);
				r.Changed("m_Money", "m_Cash", "m_MystiqueInfos");
			}
			foreach (string field in r.Body["player"].Keys)
				r.Player[field] = r.Body["player"][field];
		}

		// The device's push ID (empty: no push), under a key of the server's own, which no login hands back as GCMID.
		public static void SendPushID(Request r)
		{
			r.Player["pushID"] = r.Body["pushID"];
		}

		// A stage run (mode 0; survival costs none) costs one stamina unless stamina is free; a run uses
		// up one of each booster in "useItems" (the random booster, kind 0, gives up the kind it drew).
		public static void EnterGame(Request r)
		{
			bool free = Int(r.Body["mode"]) != 0 || r.Player.ContainsKey("isStaminaFree") && (bool)r.Player["isStaminaFree"];
			if (!free && (int)r.Player["m_Stamina"] <= 0)
			{
				r.Fail(NOT_ENOUGH, "Not enough stamina.");
				return;
			}
			if (!free)
				r.Player["m_Stamina"] = (int)r.Player["m_Stamina"] - 1;
			foreach (JsonData id in r.Body["useItems"].Cast<JsonData>())
			{
				JsonData booster = r.Player["m_BoosterItemInventory"].Cast<JsonData>().First(x => Int(x["instantItemID"]) == Int(id));
				if (Int(id) == 0)
					booster["randomItemID"] = 0;
				else
					booster["amount"] = Int(booster["amount"]) - 1;
			}
			r.Changed("m_Stamina", "m_BoosterItemInventory");
		}
	}
}
