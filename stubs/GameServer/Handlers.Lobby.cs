// The game server stand-in's lobby requests: opening a world map gate (an achievement with an unlock
// price) for cash, or once the player's progress in its achievement has reached the step.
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
			if ((bool)r.Body["bCash"])
				Pay(r, "Cash", int.Parse(gate["unlockcash"]));
			else if (!progress.ContainsKey(gate["type"]) || Int(progress[gate["type"]]) < float.Parse(gate["step"]))
				r.Fail(GateClosed, "The gate is not open yet.");
			r.Changed("m_Cash");
		}
	}
}
