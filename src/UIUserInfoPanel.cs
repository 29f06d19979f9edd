/*
 * Displays one user row for a UserSimpleInfo model held by the MVController base. RefreshUI writes
 * the labels, colors the name and score against the local player's league thresholds, fills the
 * item slots, picks the friend-button state and, on newer client versions, draws the train-star
 * badge. Clicking the row opens the detail popup for that user ID. m_Info is null if the model has
 * another type.
 */
using System;
using UnityEngine;


public class UIUserInfoPanel : MVController
{
	public UILabel m_LabelRank;
	public UILabel m_LabelLevel;
	public UILabel m_LabelName;
	public UILabel m_LabelScore;
	public UILabel m_LabelTime;
	public UISprite m_IconStance;
	public UILabel m_LabelStance;

	public UISlot   m_Stance;
	public UISlot[] m_Mystiques;
	public UISlot[] m_Artifacts;

	public GameObject m_TrainStar;
	/// <summary>
	/// Found lazily in RefreshUI on first use; the digit label is located by its child name.
	/// </summary>
	UISprite m_TrainStar_Bg		= null;
	UILabel m_TrainStar_Digit	= null;

	public UISprite m_bg;

	public PlayerInfo.UserSimpleInfo m_Info { get { return m_model as PlayerInfo.UserSimpleInfo; } }

	void OnEnable()
	{
		if(GameInfo.ClientVersion >= GameInfo.VersionTrainStance && m_TrainStar_Bg != null)
		{
			m_TrainStar.SetActive(true);
			m_TrainStar_Bg					= m_TrainStar.transform.GetComponent<UISprite>();
			m_TrainStar_Digit				= m_TrainStar_Bg.transform.FindChild("51_Label_GradeDigit").GetComponent<UILabel>();
		}
	}

	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	protected override void RefreshUI()
	{
		if(m_LabelRank != null)
		{
			m_LabelRank.text = m_Info.m_iRank.ToString();
		}

		// Rank at or below league.up is green, above league.down is red, and anything else, or a
		// missing league, is black. With up 10 and down 40, rank 5 is green, 25 black and 50 red.
		// The league is the local player's, not the shown user's.
		Color color = Color.white;

		GameInfo.RankRewardInfo league = Array.Find(GameInfo.m_RankInfoTable, element => element.index == PlayerInfo.Instance.m_LeagueGrade);

		if (league != null && m_Info.m_iRank <= league.up)
		{
			color = new Color(126f / 255f, 174f / 255f, 79f / 255);
		}
		else if (league != null && m_Info.m_iRank > league.down)
		{
			color = new Color(204f / 255f, 78f / 255, 78f / 255);
		}
		else
		{
			color = Color.black;
		}

		if(m_LabelLevel != null)
		{
			m_LabelLevel.text = m_Info.m_ilevel.ToString();
		}

		if(m_LabelName != null)
			{
				m_LabelName.text = m_Info.m_NickName;
				m_LabelName.color = color;
			}

		if(m_LabelScore != null)
		{
			m_LabelScore.text = string.Format("{0:#,##0}", m_Info.m_iScore); ;
			m_LabelScore.color = color;
		}

		if(m_IconStance != null && GameInfo.m_ItemTable.ContainsKey(m_Info.m_StanceInfo.itemIndex))
		{
			m_IconStance.spriteName = GameInfo.m_ItemTable[m_Info.m_StanceInfo.itemIndex].icon;
		}

		// Level 1 shows nothing, level 4 shows "+3", and full enchant shows "Max" in color markup.
		if(m_LabelStance != null) m_LabelStance.text =
			(m_Info.m_StanceInfo.IsFullEnchant)	? "[FFD34A]Max[-]"
			: m_Info.m_StanceInfo.level > 1		? "+" + (m_Info.m_StanceInfo.level - 1).ToString()
			: string.Empty;

		if(m_LabelTime != null)
		{
			m_LabelTime.text = m_Info.m_AccessTime;
		}

		foreach(var slot in m_Mystiques)
		{
			slot.Clear();
		}
		foreach(var slot in m_Artifacts)
		{
			slot.Clear();
		}

		int index = 0;
		// Items past the slot count are skipped, because index stops advancing once the slots are
		// full.
		foreach(var itemInfo in m_Info.m_MystiqueInfos)
		{
			if(m_Mystiques.Length > index)
			{
				m_Mystiques[index++].Set(itemInfo);
			}
		}

		index = 0;
		foreach(var itemInfo in m_Info.m_ArtifactInfos)
		{
			if(m_Artifacts.Length > index)
			{
				m_Artifacts[index++].Set(itemInfo);
			}
		}

		UIFriendButtonControl FriendButtonControl = GetComponent<UIFriendButtonControl>();
		if(FriendButtonControl != null)
		{
			// The lists are checked in order: search results give Stranger, pending requests give
			// WaitRequest, and everything else, including a user in no list, gives Friends.
			UIFriend.UIState State = UIFriend.UIState.Friends;
			if(PlayerInfo.Instance.m_FriendFindInfos.Contains(m_Info))
			{
				State = UIFriend.UIState.Stranger;
			}
			else if(PlayerInfo.Instance.m_FriendRequestInfos.Contains(m_Info))
			{
				State = UIFriend.UIState.WaitRequest;
			}
			else if(PlayerInfo.Instance.m_FriendInfos.Contains(m_Info))
			{
				State = UIFriend.UIState.Friends;
			}

			FriendButtonControl.Set(m_Info, State);
		}

		if(GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
		{
			// The badge references are cached on first refresh and then passed with the model to
			// UIManager to draw the stance grade.
			if(m_TrainStar_Bg == null)
			{
				m_TrainStar.SetActive(true);
				m_TrainStar_Bg					= m_TrainStar.transform.GetComponent<UISprite>();
				m_TrainStar_Digit				= m_TrainStar_Bg.transform.FindChild("51_Label_GradeDigit").GetComponent<UILabel>();
			}

			UIManager.Instance.EnchantStanceUpgrade(
				m_TrainStar_Bg, m_TrainStar_Digit, null, null, null, null, null,
				m_Info);
		}
	}

	public void OnClickUserInfo()
	{
		UIManager.PopupUserInfo.ShowInfo(m_Info.m_iUserID);
	}
}
