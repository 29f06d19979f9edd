/*
 * Shows leaderboard ranks and scores for each stance next to a total. Awake clones one row for
 * each stance from a template and fills it from the ranks and scores stored on PlayerInfo, and the
 * update methods fetch fresh values through NativeManager. Leaderboard index 0 is the total, shown
 * in the two top labels; an index i above 0 maps to row i-1.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

public class UI_TotalRank : MonoBehaviour {

	public Transform rankParent;

	public GameObject rankTemp;

	private List<UI_RankInfo> rankInfoList = new List<UI_RankInfo>();

	public UILabel totalRankLabel;
	public UILabel totalScoreLabel;


	void Awake() {
		totalRankLabel.text = string.Empty;
		totalScoreLabel.text = string.Empty;

		int row = 0;
		int col = 0;
		// Rows fill a column three deep before moving right. For example, i = 4 lands in column 1,
		// row 1, at (284, 0).
		for (int i=0; i<GameInfo.m_StanceList.Count; i++) {
			if (row == 3) {
				row = 0;
				col++;
			}

			GameInfo.ItemInfo itemInfo = GameInfo.m_ItemTable[GameInfo.m_StanceList[i]];

			GameObject obj = Instantiate(rankTemp) as GameObject;
			obj.transform.parent = rankParent;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector3(-282 + (col * 566), 94 - (row * 94));
			UI_RankInfo info = obj.GetComponent<UI_RankInfo>();
			info.Init(itemInfo, i);
			rankInfoList.Add(info);
			row++;
		}

		rankTemp.SetActive(false);

		// Needs the stored rank and score lists to hold at least one entry for each leaderboard
		// ID.
		for (int i=0; i<Util.leaderboardIDs.Length; i++) {
			if (i == 0) {
				totalRankLabel.text = PlayerInfo.Instance.m_LeaderboardRanks[i];
				totalScoreLabel.text = PlayerInfo.Instance.m_LeaderboardScores[i].ToString();
			} else {
				rankInfoList[i-1].Refresh(PlayerInfo.Instance.m_LeaderboardRanks[i], PlayerInfo.Instance.m_LeaderboardScores[i].ToString());
			}
		}
	}


	public void UpdateLeaderboardRankAll() {
		RefreshAll();
		// The callback replaces the stored lists with the fetched values. Blank scores count as 0,
		// and commas are removed before parsing.
		NativeManager.Instance.GetGpGLeaderboardInfo(Util.leaderboardIDs, delegate (string[] ranks, string[] scores) {
			PlayerInfo.Instance.m_LeaderboardScores.Clear();
			PlayerInfo.Instance.m_LeaderboardRanks.Clear();
			for (int i=0; i<Util.leaderboardIDs.Length; i++) {
				string scoreParse = ChangeScore(scores[i]);
				
				PlayerInfo.Instance.m_LeaderboardScores.Add(int.Parse(scoreParse));
				PlayerInfo.Instance.m_LeaderboardRanks.Add(ranks[i]);
			}
		});
	}


	public void SetScore(int index, int score) {
		rankInfoList[index-1].SetScore(score);
	}


	string ChangeScore(string s) {
		return string.IsNullOrEmpty(s) ? "0" : s.Replace(",", string.Empty);
	}


	public void UpdateLeaderboardRank(int index) {
		if (index > 0) {
			rankInfoList[index-1].Init();
		}
		
		NativeManager.Instance.GetGpGLeaderboardInfo(new string[]{Util.leaderboardIDs[index]}, delegate (string[] ranks, string[] scores) {
			// The stored score only grows: a fetched score lower than the saved one is ignored,
			// and the row shows the larger value.
			int after = Mathf.Max(int.Parse(ChangeScore(scores[0])), PlayerInfo.Instance.m_LeaderboardScores[index]);
			
			if (after > PlayerInfo.Instance.m_LeaderboardScores[index]) {
				PlayerInfo.Instance.m_LeaderboardScores[index] = after;
			}
			
			if (PlayerInfo.Instance.m_LeaderboardRanks[index] != ranks[0]) {
				PlayerInfo.Instance.m_LeaderboardRanks[index] = ranks[0];
			}
			
			if (index == 0) {
				totalRankLabel.text = PlayerInfo.Instance.m_LeaderboardRanks[index];
				totalScoreLabel.text = PlayerInfo.Instance.m_LeaderboardScores[index].ToString();
			} else {
				rankInfoList[index-1].Refresh(ranks[0], after.ToString());
			}

			PlayerInfo.Save();
		});
	}

	
	void RefreshAll() {
		foreach(UI_RankInfo info in rankInfoList) {
			info.Init();
		}
	}



	public void OpenLeaderboardUI(int index) {
		((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(Util.leaderboardIDs[index]);
		// The fetch runs 0.1 s later, through the panel that UIManager holds as m_TotalRank.
		StartCoroutine(SyncScore(index));
	}


	IEnumerator SyncScore(int index) {
		yield return new WaitForSeconds(0.1f);
		UIManager.Instance.m_TotalRank.UpdateLeaderboardRank(index);
	}


	public void OpenLeaderboardTotal() {
		OpenLeaderboardUI(0);
	}
}
