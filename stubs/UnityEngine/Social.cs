// Stand-in for the Unity engine's Social API: the platform interfaces and a local platform whose user signs in.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform s_Active;
		/// <summary>
		/// Active falls back to Local on every platform, while Unity uses Game Center by default on
		/// iOS.
		/// </summary>
		public static ISocialPlatform Active { get { return s_Active ?? (s_Active = new Local()); } set { s_Active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IScore
	{
		string leaderboardID { get; set; }
		long value { get; set; }
		string userID { get; }
		int rank { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class Local : ISocialPlatform
	{
		class User : ILocalUser
		{
			public string userName { get { return "Local User"; } }
			public string id { get { return "0"; } }
			public bool authenticated { get; internal set; }
			public bool underage { get { return false; } }
			public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
		}

		class Score : IScore
		{
			public string leaderboardID { get; set; }
			public long value { get; set; }
			public string userID { get { return "0"; } }
			public int rank { get { return 1; } }
		}

		readonly User m_User = new User();
		readonly Dictionary<string, double> m_Progress = new Dictionary<string, double>();
		readonly Dictionary<string, Score> m_Scores = new Dictionary<string, Score>();

		public ILocalUser localUser { get { return m_User; } }
		public void Authenticate(ILocalUser user, Action<bool> callback) { user.Authenticate(callback); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (m_User.authenticated) m_Progress[achievementID] = progress;
			callback?.Invoke(m_User.authenticated);
		}
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Score s;
			if (m_User.authenticated && (!m_Scores.TryGetValue(board, out s) || s.value < score)) m_Scores[board] = new Score { leaderboardID = board, value = score };
			callback?.Invoke(m_User.authenticated);
		}
		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			Score s;
			callback?.Invoke(m_Scores.TryGetValue(leaderboardID, out s) ? new IScore[] { s } : new IScore[0]);
		}
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
	}
}
