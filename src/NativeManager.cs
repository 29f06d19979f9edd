/*
 * The game's bridge to the device and to Google sign-in: vibration, and the signed-in player's
 * rank and score on each leaderboard. Created on first use and kept across scenes.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class NativeManager : MonoBehaviour
{
	static NativeManager _instance;
	public static NativeManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("NativeManager").AddComponent<NativeManager>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	string m_GoogleUserID;

	public void OnUnityGoogleAuthenticated()
	{
		m_GoogleUserID = Social.localUser.id;
	}

	public void Vibrate(long lMilliseconds)
	{
		if (lMilliseconds > 0)
			Handheld.Vibrate();
	}

	public void GetGpGLeaderboardInfo(string[] leaderboardIDs, Action<string[], string[]> callback)
	{
		string[] ranks = new string[leaderboardIDs.Length];
		string[] scores = new string[leaderboardIDs.Length];
		int iLoaded = 0;
		for (int i = 0; i < leaderboardIDs.Length; i++)
		{
			int index = i;
			Social.LoadScores(leaderboardIDs[i], (IScore[] result) =>
			{
				foreach (IScore score in result)
				{
					if (score.userID == m_GoogleUserID)
					{
						ranks[index] = score.rank.ToString();
						scores[index] = score.value.ToString();
					}
				}
				if (++iLoaded == leaderboardIDs.Length)
					callback(ranks, scores);
			});
		}
	}
}
