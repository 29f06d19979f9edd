/*
 * Lists friends to choose a match partner from, and starts the match after a short animation.
 * Enabling the screen fetches friends from the server and keeps only those whose stance item is in
 * the item table. UI_GameStart3 checks stamina and sets a half-second timer. LateUpdate counts
 * that timer down, then calls UIManager's start and hides this screen.
 */
using GameEnum;
using System.Collections.Generic;
using UnityEngine;

public class UIFriendSelect : DListViewController
{
	public GameObject m_Noodles;
	public UILabel	m_FriendSelectInfo;
	
	/// <summary>
	/// Seconds left in the animation; zero or less means no start is pending.
	/// </summary>
	float m_fNoodlesTime = 0;
	
	void Start ()
	{
	}
	
	void LateUpdate()
	{
		if(m_fNoodlesTime >0)
		{
			m_fNoodlesTime -= Time.deltaTime;

			if(m_fNoodlesTime <=0)
			{
				m_Noodles.SetActive(false);

				UIManager.Instance.UI_GameStart3();
				gameObject.SetActive(false);
			}
		}
	}

	void OnEnable()
	{
		m_FriendSelectInfo.text = Locale.Get("FriendSelectInfo");

		// Clears any earlier partner before the list reloads.
		PlayerInfo.Instance.m_PlayFriend = null;
		
		// With the Normal store type the screen hides at once and no list is fetched.
		if( UIManager.Instance.m_StoreType == Store_Protocol.Normal){
			gameObject.SetActive(false);
			return;
		}

		UIManager.ShowWaitMessage(true);
		PlayerInfo.Instance.FriendList(delegate(HttpNetwork.Packet p, bool success)
		{
			UIManager.ShowWaitMessage(false);

			if (success)
			{
				List<PlayerInfo.UserSimpleInfo> list = PlayerInfo.Instance.m_FriendInfos.FindAll(delegate (PlayerInfo.UserSimpleInfo obj) { return GameInfo.m_ItemTable.ContainsKey(obj.m_StanceInfo.itemIndex); });

				SetArrayModel(list.ToArray());
			}
			else
			{
				UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
			}
		});
	}

	public void UI_GameStart3()
	{
		// A player with zero stamina can still start a match if isStaminaFree is set.
		if(PlayerInfo.Instance.m_Stamina !=0 || PlayerInfo.Instance.isStaminaFree)
		{
			SoundManager.Instance.SoundPlay("gong");
			m_Noodles.SetActive(true);
			m_fNoodlesTime = 0.5f;
		}
		else
		{
			string msg = Locale.Get("LackOfStamina");
			UIManager.PopupDialog.OpenOneBtnPopup(msg, delegate(bool isOk)
			{
				if (isOk) 
				{
					UIManager.Instance.OpenCashShop_Noodles();
					gameObject.SetActive(false);
				}
			});
		}
	}

	/// <summary>
	/// Despite its name, this only hides the screen.
	/// </summary>
	public void SetActive()
	{
		gameObject.SetActive(false);
	}
}
