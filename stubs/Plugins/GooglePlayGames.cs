// Stand-in for the Google Play Games plug-in: a social platform whose local player signs in (unless SignInFails, as on a
// device without Play Games), whose reports are kept and whose screens say on the log which one opened. A screen is
// another app, so opening one sends the game to the background; the player may sign out there (SignOut).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform sInstance;
		public static bool SignInFails;

		PlayGamesLocalUser mLocalUser = new PlayGamesLocalUser();
		public Dictionary<string, double> m_Progress = new Dictionary<string, double>();
		public Dictionary<string, PlayGamesScore> m_Scores = new Dictionary<string, PlayGamesScore>();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (sInstance == null)
					sInstance = new PlayGamesPlatform();
				return sInstance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return mLocalUser; }
		}

		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			mLocalUser.authenticated = !SignInFails;
			callback(mLocalUser.authenticated);
		}

		public void SignOut()
		{
			mLocalUser.authenticated = false;
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			m_Progress[achievementID] = progress;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			PlayGamesScore best;
			if (!m_Scores.TryGetValue(board, out best) || best.value < score)
				m_Scores[board] = new PlayGamesScore { leaderboardID = board, value = score };
			callback(true);
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			PlayGamesScore best;
			callback(m_Scores.TryGetValue(leaderboardID, out best) ? new IScore[] { best } : new IScore[0]);
		}

		public void ShowAchievementsUI()
		{
			Show("achievements screen");
		}

		public void ShowLeaderboardUI()
		{
			Show("leaderboards screen");
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Show("leaderboard screen " + leaderboardId);
		}

		// A screen of Play Games opens over the game, which goes to the background.
		static void Show(string screen)
		{
			Debug.Log("Play Games: " + screen);
			Engine.ApplicationPause(true);
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }

		public bool underage
		{
			get { return false; }
		}

		public string userName
		{
			get { return authenticated ? "Player" : string.Empty; }
		}

		public string id
		{
			get { return authenticated ? "LocalPlayer" : string.Empty; }
		}

		public void Authenticate(Action<bool> callback)
		{
			PlayGamesPlatform.Instance.Authenticate(this, callback);
		}
	}

	public class PlayGamesScore : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }

		public string userID
		{
			get { return PlayGamesPlatform.Instance.localUser.id; }
		}

		public int rank
		{
			get { return 1; }
		}
	}
}
