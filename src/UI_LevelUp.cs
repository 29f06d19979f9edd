/*
 * Level-up popup: each time it is shown it fills in the new level, the score bonus rate and the
 * level rewards, then refreshes the main lobby's item slots.
 */
using UnityEngine;

public class UI_LevelUp : MonoBehaviour 
{
	public UILabel m_Levelup;
	public UILabel m_ExpBonusRate;
	public UILabel m_RewardValueMoney;
	public UILabel m_RewardValueCash;

	// Use this for initialization
	void Start () {
	}
	
	void OnEnable()
	{
		Init();
	}

	void Init()
	{
		m_Levelup.text = Locale.Get("LevelUp",PlayerInfo.Instance.m_Level);
		m_ExpBonusRate.text = GameInfo.CurrentLevelInfo.scoreBonusRate.ToString() + "%";
		// Rewards are read from the level table at index level − 2; for example, level 5 reads
		// entry 3. Level 1 is skipped because the index would be negative. "n0" adds group
		// separators and drops decimals.
		if(PlayerInfo.Instance.m_Level > 1)
		{
			m_RewardValueMoney.text = string.Format("{0:n0}",GameInfo.m_LevelTable[PlayerInfo.Instance.m_Level-2].rewardValueMoney);
			m_RewardValueCash.text = string.Format("{0:n0}",GameInfo.m_LevelTable[PlayerInfo.Instance.m_Level-2].rewardValueCash);
		}

		UI_OPMainLobby_Character.Instance.SetItemSlot();
	}

	public void Exit()
	{
		gameObject.SetActive(false);
	}
}
