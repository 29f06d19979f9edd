/*
 * One stance's leaderboard row in the total ranking: the stance's icon and name with the player's
 * rank and score on that stance's leaderboard. Clicking it opens that leaderboard.
 */
using UnityEngine;

public class UI_RankInfo : MonoBehaviour
{
	public UISprite m_SpriteIcon;
	public UILabel m_LabelName;
	public UILabel m_LabelRank;
	public UILabel m_LabelScore;

	int m_iIndex;

	public void Init(GameInfo.ItemInfo info, int index)
	{
		m_iIndex = index;
		m_SpriteIcon.spriteName = info.icon;
		m_LabelName.text = Locale.Get(info.name);
		Init();
	}

	public void Init()
	{
		m_LabelRank.text = string.Empty;
		m_LabelScore.text = string.Empty;
	}

	public void Refresh(string rank, string score)
	{
		m_LabelRank.text = rank;
		m_LabelScore.text = score;
	}

	public void SetScore(int score)
	{
		m_LabelScore.text = score.ToString();
	}

	void OnClick()
	{
		UIManager.Instance.m_TotalRank.OpenLeaderboardUI(m_iIndex + 1);
	}
}
