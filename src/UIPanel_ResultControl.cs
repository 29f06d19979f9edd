// The run's result panel: win or lose, the score, money and exp earned, and a level-up popup.
using UnityEngine;

public class UIPanel_ResultControl : MonoBehaviour
{
	public CustomNetwork.GAMERESULT m_GameResultPacket;

	public UILabel m_LabelResult;
	public UILabel m_LabelScore;
	public UILabel m_LabelMoney;
	public UILabel m_LabelExp;

	// The level before the run's result: kept as the result is sent, since its reply raises the level before the panel opens.
	public static int m_iLevel;

	void Update()
	{
		m_LabelResult.text = GameManager.Instance.GameWin ? "VICTORY" : "DEFEAT";
		m_LabelScore.text = string.Format("{0:#,##0}", RewardManager.Instance.RewardScore);
		m_LabelMoney.text = string.Format("{0:#,##0}", RewardManager.Instance.RewardMoney / 1000);
		m_LabelExp.text = string.Format("{0:#,##0}", RewardManager.Instance.RewardExp / 100);
		if (m_GameResultPacket != null && PlayerInfo.Instance.m_Level > m_iLevel)
		{
			m_iLevel = PlayerInfo.Instance.m_Level;
			UIManager.Instance.UISet_Levelup_Open();
		}
	}
}
