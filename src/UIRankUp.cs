/*
 * Fills a popup with the player's rank, nickname, score, current league name and the size of a
 * rank change, then activates it. Each label is optional and skipped when unassigned.
 */
using UnityEngine;

public class UIRankUp : MonoBehaviour
{
	public UILabel m_LabelRank;
	public UILabel m_LabelName;
	public UILabel m_LabelScore;
	public UILabel m_LabelCurLeague;
	public UILabel m_LabelChangedRank;
	void Start()
	{
	}
	void Update()
	{
	}
	public void Show( CustomNetwork.RankInfo myInfo, int iChangedRank )
	{
		GameInfo.RankRewardInfo rankInfo = System.Array.Find<GameInfo.RankRewardInfo>( GameInfo.m_RankInfoTable, 
		                                    element => ( element.index == PlayerInfo.Instance.m_LeagueGrade ) );
		if( m_LabelRank != null )
		{
			m_LabelRank.text = myInfo.rank.ToString();
		}
		if( m_LabelName != null )
		{
			m_LabelName.text = myInfo.nickname;
		}
		if( m_LabelScore != null )
		{
			// Groups thousands with commas, so a score of 1234567 shows as "1,234,567".
			m_LabelScore.text = string.Format( "{0:#,##0}", myInfo.score );
		}
		if( m_LabelCurLeague != null )
		{
			m_LabelCurLeague.text = Locale.Get( rankInfo.name );
		}
		if( m_LabelChangedRank != null )
		{
			// Only the magnitude is shown. A drop arrives as a negative number, and its direction
			// comes from which popup instance is used.
			m_LabelChangedRank.text = Util.Abs( iChangedRank ).ToString();
		}
		gameObject.SetActive( true );
	}
}
