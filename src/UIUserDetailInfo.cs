/*
 * Fetches another user's details from the server by ID and fills a popup with their name, level,
 * league, stance and two rows of item slots. ShowInfo activates the panel only on success and
 * shows a one-button error popup on failure. Set empties every slot before filling, so items from
 * a previously shown user do not linger.
 */
using System;
using UnityEngine;


public class UIUserDetailInfo : MonoBehaviour
{
	public UILabel m_LableName;
	public UILabel m_LableLevel;
	public UISlot  m_StanceInfo;
	public UILabel m_LabelLeague;

	public UISlot[] m_MystiqueInfos;
	public UISlot[] m_ArtifactInfos;

	public void ShowInfo(int iUserID)
	{
		// The delegate runs when the request completes; the panel is made visible before Set fills
		// it.
		PlayerInfo.Instance.RequestUserDetailInfo(iUserID, delegate (HttpNetwork.Packet p, bool success)
        {
            if (success)
            {
                var response = (CustomNetwork.USERDETAIL)p;
                gameObject.SetActive(true);
                Set(response.detail);
            }
            else
            {
                UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
            }
	    });
	}

    void Set(CustomNetwork.UserDetailInfo userInfo)
	{
		if(m_LableName != null)
		{
			m_LableName.text = userInfo.nickname;
		}

		if(m_LableLevel != null)
		{
			m_LableLevel.text = userInfo.level.ToString();
		}
        if (m_LabelLeague != null)
        {
            // League grade 0 shows a dash; any other grade is looked up by index in the rank table
            // and its localized name is displayed.
            if (userInfo.leagueGrade == 0)
            {
                m_LabelLeague.text = "-";
            }
            else
            {
                GameInfo.RankRewardInfo league = Array.Find(GameInfo.m_RankInfoTable, element => element.index == userInfo.leagueGrade);

                m_LabelLeague.text = Locale.Get(league.name);
            }
        }

        Item Stance = new Item(new PlayerInfo.ItemUserInfo(userInfo.character));
		m_StanceInfo.Set(Stance);

		// Slots are filled from index 0 in server order, and slots past the number of returned
		// items stay empty.
		foreach(var slot in m_MystiqueInfos)
		{
			slot.Clear();
		}
		foreach(var slot in m_ArtifactInfos)
		{
			slot.Clear();
		}

		int index = 0;
		if(userInfo.skills != null)
		{
			foreach(CustomNetwork.ServerItemInfo itemInfo in userInfo.skills)
			{
				Item Mystique = new Item(new PlayerInfo.ItemUserInfo(itemInfo));
				m_MystiqueInfos[index++].Set(Mystique);
			}
		}

		index = 0;
		if(userInfo.treasures != null)
		{
			foreach(CustomNetwork.ServerItemInfo itemInfo in userInfo.treasures)
			{
				Item Artifact = new Item(new PlayerInfo.ItemUserInfo(itemInfo));
				m_ArtifactInfos[index++].Set(Artifact);
			}
		}
	}
}
