// The game server stand-in's lobby requests: opening a world map gate (an achievement with an unlock
// price) for cash, which keeps its page open, or once the player's progress in its achievement has
// reached the step.
using System.Linq;
using LitJson;

namespace GameServer
{
	static partial class Handlers
	{
		public const int GateClosed = -301;

		public static void UnlockStageCashOpen(Request r)
		{
			var gate = Row(r, "Achievement", "index", r.Body["index"].ToString());
			JsonData progress = r.Player["m_AchievementInfos"];
			// A gate bought with jade stays open: the page of its stage counts as unlocked.
			if ((bool)r.Body["bCash"] && Pay(r, "Cash", int.Parse(gate["unlockcash"])))
				r.Player["m_iUnlockStage"] = System.Math.Max(Field(r, "m_iUnlockStage"), (int.Parse(Row(r, "Stage", "unlockAchievementId", gate["index"])["index"]) - 1) / 10 + 1);
			else if (!(bool)r.Body["bCash"] && (!progress.ContainsKey(gate["type"]) || Int(progress[gate["type"]]) < float.Parse(gate["step"])))
				r.Fail(GateClosed, "The gate is not open yet.");
			r.Changed(new[] { "m_Cash", "m_iUnlockStage" }.Where(r.Player.ContainsKey).ToArray());
		}
	}
}
