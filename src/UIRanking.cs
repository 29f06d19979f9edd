/*
 * Requests the leaderboard and, in the callback, numbers the entries, fills the list view,
 * rebuilds the player's own entry from the local profile, and stores the league grade and rank
 * locally. It then labels the league and the time left, previews rewards, and picks one follow-up
 * popup: last league's reward, a class change, or a rank change. Finally it may mark the survival
 * tutorial done or advance it. A failed request hides the loading panel and shows the error.
 */
using UnityEngine;

public class UIRanking : DListViewController
{
	public GameObject m_LoagingPanel;
	public UIUserInfoPanel m_MyRankInfo;
	public UILabel m_LabelLeague;
	public UILabel m_LabelTime;
	public GameObject rankPanel;
	public UIRankResult m_RewardPreView;
	public UIRankClass m_ClassUp;
	public UIRankClass m_ClassDown;
	public UIRankResult m_Reward;
	public UIRankUp m_RankUp;
	public UIRankUp m_RankDown;

	/// <summary>
	/// Set from the previous league's grade before OnClassChange runs, which compares it against
	/// the current grade.
	/// </summary>
	int m_iLastLeague;
	void Start()
	{
	}
	public void ShowRank()
	{
		gameObject.SetActive( true );
		m_LoagingPanel.SetActive( true );

		PlayerInfo.Instance.RankingList( delegate ( HttpNetwork.Packet p, bool sucess )
		                                { 
			CustomNetwork.RANKLIST rankList = (CustomNetwork.RANKLIST)p;
			if( sucess )
			{
				int changeRank = 0;
				// Ranks come from position in the returned array, starting at 1 for the first
				// entry.
				int rank = 1;
				foreach( CustomNetwork.RankInfo info in rankList.ranking )
				{
					info.rank = rank++;
				}
				SetRankingList( rankList.ranking );

				// Stays null when the player is not in the list. The own-entry panel, rank
				// tracking and tutorial marking are then skipped.
				rankList.my = System.Array.Find<CustomNetwork.RankInfo>( rankList.ranking, 
				                                                     element => ( element.userID == PlayerInfo.Instance.m_PlayerID ) );

				if( rankList.my != null )
				{
					rankList.my.level = PlayerInfo.Instance.m_Level;
					rankList.my.nickname = PlayerInfo.Instance.m_Nickname;
					rankList.my.character = new CustomNetwork.ServerItemInfo();
					rankList.my.character.i = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance].m_UserInfo.id;
					rankList.my.character.o = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance].m_UserInfo.itemIndex;
					rankList.my.character.l = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance].m_UserInfo.level;
					
					rankList.my.character.t = ItemManager.m_Stances[PlayerInfo.Instance.m_EquipedStance].m_UserInfo.trainValue;
					PlayerInfo.UserSimpleInfo userInfo = new PlayerInfo.UserSimpleInfo( rankList.my );
					m_MyRankInfo.SetModel( userInfo );
					
					// Old minus new, so a move from 10 to 7 gives +3, a rise. A stored rank of 0
					// means there is no earlier rank, and the change stays 0.
					if( PlayerInfo.Instance.m_LeagueRank != 0 )
					{
						changeRank = PlayerInfo.Instance.m_LeagueRank - userInfo.m_iRank;
					}
					PlayerInfo.Instance.m_LeagueRank = userInfo.m_iRank;
					PlayerInfo.Save();
				}
				
				// Stored before the achievement check. UIRankUp also reads this grade to name the
				// league.
				PlayerInfo.Instance.m_LeagueGrade = rankList.league.grade;
				AchieveManager.CheckAchievements( AchieveManager.eType.League );
				
				GameInfo.RankRewardInfo rankInfo = System.Array.Find<GameInfo.RankRewardInfo>( GameInfo.m_RankInfoTable, 
				                                                                              element => ( element.index == rankList.league.grade ) );
				m_LabelLeague.text = Locale.Get( rankInfo.name ) + " " + Locale.Get( "~League" );
				m_LabelTime.text = Util.ToRemainTimeString( rankList.nextLeagueTime ) + " " + Locale.Get( "~Remain" );
				
				m_RewardPreView.enabled = true;
				// Uses the rank just saved, or the previous one when the player's entry was not
				// found.
				m_RewardPreView.ShowResult( rankList.league.grade, 
				                           PlayerInfo.Instance.m_LeagueRank, 
				                           false );
				m_LoagingPanel.SetActive( false );
				// A previous league with a nonzero rank shows its reward. A rank of 0 shows a
				// class change. No previous league shows the rank change instead.
				if( rankList.lastLeague != null )
				{
					m_iLastLeague = rankList.lastLeague.grade;
					if( rankList.lastLeague.rank != 0 )
					{
						m_Reward.ShowResult( rankList.lastLeague.grade, rankList.lastLeague.rank, true );
					}
					else
					{
						OnClassChange();
					}
				}
				else
				{
					ShowRankChange( rankList.my, changeRank );
				}
				if( rankList.my != null )
				{
					// Any of these conditions marks the survival tutorial complete. The flag is
					// synced only the first time it flips.
					if( rankList.my.score != 0 || rankList.lastLeague != null
					   || changeRank != 0 || rankInfo.index < GameInfo.m_RankInfoTable.Length )
					{
						if( PlayerInfo.Instance.m_Tutorial_Suvival == false )
						{
							PlayerInfo.Instance.m_Tutorial_Suvival = true;
							PlayerInfo.SyncPlayerInfo();
						}
					}
				}
				
				// This block and the next differ only in the store type checked.
				if( PlayerInfo.Instance.m_Tutorial_Suvival == false &&
				   PlayerInfo.Instance.m_TutorialState != (int)PlayerInfo.eTutorialStep.END &&
				   PlayerInfo.Instance.m_Stamina > 0 
				   && UIManager.Instance.m_StoreType == UIManager.eStoreType.Survival
				   && rankList.lastLeague == null )
				{
					TutorialUICustom.Instance.SuvivalNextStep();
				}
				
				if( PlayerInfo.Instance.m_Tutorial_Suvival == false &&
				   PlayerInfo.Instance.m_TutorialState != (int)PlayerInfo.eTutorialStep.END &&
				   PlayerInfo.Instance.m_Stamina > 0 
				   && UIManager.Instance.m_StoreType == UIManager.eStoreType.InfinityTower
				   && rankList.lastLeague == null )
				{
					TutorialUICustom.Instance.SuvivalNextStep();
				}
			}
			else
			{
				m_LoagingPanel.SetActive( false );
				UIManager.PopupDialog.OpenOneBtnPopup( p.LOCALIZED_ERROR_MESSAGE );
			}
		} );
	}
	void SetRankingList( CustomNetwork.RankInfo[] rankInfos )
	{
		// A null array leaves the current list untouched.
		if( rankInfos != null )
		{
			// Cleared first so repeated calls do not stack duplicate entries.
			PlayerInfo.Instance.m_RankingList.Clear();
			foreach( CustomNetwork.RankInfo rankInfo in rankInfos )
			{
				PlayerInfo.UserSimpleInfo userInfo = new PlayerInfo.UserSimpleInfo( rankInfo );
				PlayerInfo.Instance.m_RankingList.Add( userInfo );
			}
			SetArrayModel( PlayerInfo.Instance.m_RankingList.ToArray() );
		}
	}
	public void OnClassChange()
	{
		// An earlier grade below the current one shows m_ClassDown. An equal or higher grade shows
		// m_ClassUp.
		if( m_iLastLeague < PlayerInfo.Instance.m_LeagueGrade )
		{
			m_ClassDown.Show(m_iLastLeague, true);
		}
		else
		{
			m_ClassUp.Show(m_iLastLeague, false);
		}
	}
	public void ShowRankChange( CustomNetwork.RankInfo myInfo, int iChangedRank )
	{
		// Nothing is shown for a zero change or a missing entry. A positive value means the rank
		// number fell, that is, the player moved up.
		if( myInfo != null && iChangedRank != 0 )
		{
			if( iChangedRank > 0 )
			{
				m_RankUp.Show( myInfo, iChangedRank );
			}
			else
			{
				m_RankDown.Show( myInfo, iChangedRank );
			}
		}
	}
	public void OnClickLeague()
	{
		rankPanel.SetActive( true );	
	}
	public void OnReward()
	{
	}
}
