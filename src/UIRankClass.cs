// The popup that tells the player the league changed: the last league and the league now (none when it
// stayed, as UIRanking.OnClassChange follows every last league's reward).
using UnityEngine;

public class UIRankClass : MonoBehaviour
{
	public UILabel m_LabelLastLeague;
	public UILabel m_LabelCurLeague;
	public UILabel m_LabelDesc;

	public void Show(int iLastLeague, bool bDown)
	{
		if (iLastLeague == PlayerInfo.Instance.m_LeagueGrade)
			return;
		m_LabelLastLeague.text = LeagueName(iLastLeague);
		m_LabelCurLeague.text = LeagueName(PlayerInfo.Instance.m_LeagueGrade);
		m_LabelDesc.text = Locale.Get(bDown ? "~LeagueDown" : "~LeagueUp");
		gameObject.SetActive(true);
	}

	string LeagueName(int iGrade)
	{
		GameInfo.RankRewardInfo info = System.Array.Find(GameInfo.m_RankInfoTable, element => element.index == iGrade);
		return Locale.Get(info.name) + " " + Locale.Get("~League");
	}
}
