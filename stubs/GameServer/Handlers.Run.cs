// The game server stand-in's run requests: a run's result (rewards, level-ups, revivals paid,
// cleared stages, survival scores, the daily missions' clears, kills and scores) and the infinity tower's floors, top player and floor rewards.
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	static partial class Handlers
	{
		public static void GameResult(Request r)
		{
			JsonData p = r.Player, b = r.Body;
			if (Int(p["m_Cash"]) < Int(b["continueCash"]))
			{
				r.Fail(NOT_ENOUGH, "Not enough cash.");
				return;
			}
			p["m_Cash"] = Int(p["m_Cash"]) - Int(b["continueCash"]);
			p["m_Money"] = Int(p["m_Money"]) + Int(b["money"]);
			AddExp(r, Int(b["exp"]));
			if (Int(b["mode"]) == 0 && (bool)b["win"])
			{
				ClearStage(r, (bool)b["hard"], Int(b["stage"]), (bool)b["perfect"], Int(b["score"]));
				CountMissions(r, "Stage", "Clear", (Int(b["stage"]) + 1).ToString(), 1);
			}
			CountMissions(r, Int(b["mode"]) == 0 ? "Stage" : "Survivor", "Kill", null, Int(b["kills"]));
			CountMissions(r, Int(b["mode"]) == 0 ? "Stage" : "Survivor", "Score", null, Int(b["score"]));
			if (Int(b["mode"]) == 1)
			{
				JsonData scores = r.Store.Section("scores");
				string id = p["m_PlayerID"].ToString();
				scores[id] = scores.ContainsKey(id) ? System.Math.Max(Int(scores[id]), Int(b["score"])) : Int(b["score"]);
				r.Reply["bestScore"] = scores[id];
			}
			r.Changed("m_Money", "m_Cash", "m_Level", "m_Exp", "m_ClearedStages_Nomal", "m_ClearedStages_Hard");
		}

		static void AddExp(Request r, int exp)
		{
			JsonData p = r.Player;
			List<Dictionary<string, string>> levels = Sheet(r, "LevelInfo");
			int e = Int(p["m_Exp"]) + exp, level = Int(p["m_Level"]);
			while (level < levels.Count && e >= int.Parse(levels[level - 1]["nextExp"]))
			{
				e -= int.Parse(levels[level - 1]["nextExp"]);
				p["m_Money"] = Int(p["m_Money"]) + int.Parse(levels[level - 1]["rewardValueMoney"]);
				p["m_Cash"] = Int(p["m_Cash"]) + int.Parse(levels[level - 1]["rewardValueCash"]);
				level++;
			}
			p["m_Exp"] = e;
			p["m_Level"] = level;
		}

		// A stage's stars (isClear) are the grades whose clear count it has reached; each grade gives its
		// reward once (added as a mail's gift is), and the stars of all stages are the progress of the
		// "Star" achievement.
		static void ClearStage(Request r, bool hard, int stage, bool perfect, int score)
		{
			JsonData stages = r.Player[hard ? "m_ClearedStages_Hard" : "m_ClearedStages_Nomal"];
			if (stage > stages.Count)
				return;
			if (stage == stages.Count)
			{
				JsonData clear = new JsonData();
				clear["isClear"] = 1;
				clear["isPerfect"] = 0;
				clear["bestScore"] = 0;
				clear["clearCount"] = 0;
				stages.Add(clear);
			}
			JsonData info = stages[stage];
			info["isPerfect"] = perfect ? 1 : Int(info["isPerfect"]);
			info["bestScore"] = System.Math.Max(Int(info["bestScore"]), score);
			info["clearCount"] = Int(info["clearCount"]) + 1;
			Dictionary<string, string> row = Sheet(r, "Stage").Where(x => x["isHard"] == (hard ? "1" : "0")).ElementAt(stage);
			for (int grade = 1; grade <= 3; grade++)
				if (Int(info["clearCount"]) == int.Parse(row["gradeReward" + grade + "Count"]))
				{
					info["isClear"] = grade;
					Receive(r, Gift(row["gradeRewardType" + grade], int.Parse(row["gradeRewardValue" + grade])));
				}
			r.Player["m_AchievementInfos"]["Star"] = new[] { "m_ClearedStages_Nomal", "m_ClearedStages_Hard" }.Sum(x => r.Player[x].Cast<JsonData>().Sum(c => Int(c["isClear"])));
			r.Changed("m_AchievementInfos");
		}

		public static void InfinityTowerTopInfo(Request r)
		{
			JsonData floors = r.Store.Section("towerFloors");
			KeyValuePair<string, JsonData> top = floors.Keys.Select(k => new KeyValuePair<string, JsonData>(k, floors[k])).OrderByDescending(x => Int(x.Value)).FirstOrDefault();
			JsonData info = TowerInfo(r);
			info["TopFloor"] = top.Key == null ? 0 : Int(top.Value);
			info["TopUserName"] = top.Key == null ? "" : r.Store.Player(int.Parse(top.Key))["m_Nickname"];
			r.Changed("InfinityUserInfo");
		}

		public static void InfinityTowerGameStart(Request r)
		{
			JsonData info = TowerInfo(r);
			info["StartFloor"] = info["Floor"];
			r.Changed("InfinityUserInfo");
		}

		// Each floor climbed gives the reward of its row in the tower sheet, added as a mail's gift is.
		public static void InfinityTowerGameResult(Request r)
		{
			JsonData p = r.Player, info = TowerInfo(r);
			int start = Int(info["Floor"]), end = Int(r.Body["endFloor"]);
			List<Dictionary<string, string>> floors = Sheet(r, "NewTowerStage");
			for (int floor = start; floor < end && floor < floors.Count; floor++)
				Receive(r, Gift(floors[floor]["rewardType1"], int.Parse(floors[floor]["rewardValue1"])));
			if (end > start)
			{
				info["Floor"] = end;
				r.Store.Section("towerFloors")[p["m_PlayerID"].ToString()] = end;
			}
			info["CompleteTower"] = Int(info["Floor"]) >= floors.Count;
			r.Changed("InfinityUserInfo");
		}

		static JsonData TowerInfo(Request r)
		{
			if (!r.Player.ContainsKey("InfinityUserInfo"))
				r.Player["InfinityUserInfo"] = JsonMapper.ToObject("{\"Floor\":0,\"StartFloor\":0,\"TopFloor\":0,\"TopUserName\":\"\",\"CompleteTower\":false}");
			return r.Player["InfinityUserInfo"];
		}
	}
}
