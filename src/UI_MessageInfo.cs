/*
 * One mailbox row. Once its message is assigned it fills in its icon or item slot, sender, text
 * and expiry, and it offers either a receive or a delete button. Receive and delete both go
 * through `GetMessageReward`, which on success asks the parent `UI_Mail` to refresh player info
 * and rebuild the list. Skill stamp tickets then open the skill purchase panel.
 */
using UnityEngine;

public class UI_MessageInfo : MonoBehaviour {
	
	public CustomNetwork.MessageInfo m_MessageInfo;
	
	public GameObject m_UI_Mail; //Parent UI_Mail 프로퍼티

	public GameObject m_SkillItem;
	public GameObject m_EtcItem;
	
	public UISprite		m_Message_Icon;
	public UILabel		m_Message_IconAmount;
	
	public UILabel		m_Message_NickName;
	public UILabel 		m_Message_Text;
	public UILabel 		m_Message_LimitTime;
	
	public GameObject	m_MessageGetReward;
	public GameObject	m_MessageDelete;

	public bool 	m_bSuccess;
	public float 	m_Count;
	
	public GameObject m_SkillPanel;

	bool bStartInfo = true;

	void Start ()
	{
	
	}

	/// <summary>
	/// `UI_Mail` assigns `m_MessageInfo` after `Instantiate`, so filling is deferred to the first
	/// `Update` where it is set; `bStartInfo` makes this happen once.
	/// </summary>
	void Update()
	{
		if(m_MessageInfo != null && bStartInfo)
		{
			bStartInfo = false;
			SetInfo();
		}
	}

	void OnDisable()
	{
	}

	public void SetInfo()
	{
		if(m_MessageInfo != null)
		{
			m_SkillItem.SetActive(false);
			m_EtcItem.SetActive(false);
			
			// Gift types 3, 4 and 5 are shown as an item slot, looked up in the item table by
			// `itemID`; all others use an atlas icon. `InstantItem` passes its `itemID` to choose
			// the icon.
			if(m_MessageInfo.giftType != 5 && m_MessageInfo.giftType != 3 && m_MessageInfo.giftType != 4)
			{//사용할수 있는 Sprite 사용
				m_EtcItem.SetActive(true);
				if(m_MessageInfo.giftType == (int)UIAtlasManager.eType.InstantItem) // 캐쉬 물방울 예외처리(ItemID 사용)
				{
					UIAtlasManager.Instance.SetIconName(m_Message_Icon,(UIAtlasManager.eType)m_MessageInfo.giftType,m_MessageInfo.itemID);
				}
				else
				{
					UIAtlasManager.Instance.SetIconName(m_Message_Icon,(UIAtlasManager.eType)m_MessageInfo.giftType,(int)UIAtlasManager.eType.None);
				}
				// An amount of zero or less leaves the count blank.
				if(m_MessageInfo.amount > 0)
				{
					m_Message_IconAmount.text = m_MessageInfo.amount.ToString();
				}
				else
				{
					m_Message_IconAmount.text = string.Empty;
				}
			}
			else
			{//스킬 Sprite
				m_SkillItem.SetActive(true);
				UISlot item = m_SkillItem.GetComponent<UISlot>();
				GameInfo.ItemInfo dataItem = GameInfo.m_ItemTable[m_MessageInfo.itemID.ToString()];
				item.Set(dataItem);
			}

			if(m_MessageInfo.nickname == null)
			{
				m_Message_NickName.text = Locale.Get("GM");
			}
			else
			{
				m_Message_NickName.text = m_MessageInfo.nickname;
			}
			
			m_Message_Text.text = Locale.Get(m_MessageInfo.text);
			// Expiry is the local time now plus `receiveLimitTime` in seconds; 3600 shows one hour
			// from now.
			m_Message_LimitTime.text = "LimitTime: " + System.DateTime.Now.AddSeconds(m_MessageInfo.receiveLimitTime).ToString("yyyy-MM-dd HH:mm:ss") + " " +Locale.Get("EndTime");

			// GM text messages carry no reward, so only the delete button is shown for them.
			if(m_MessageInfo.giftType != (int)UIAtlasManager.eType.GMText)
			{//GM메세지
				m_MessageGetReward.SetActive(true);
				m_MessageDelete.SetActive(false);
			}
			else
			{
				m_MessageGetReward.SetActive(false);
				m_MessageDelete.SetActive(true);
			}
		}
	}


	public void GetMessage()
	{
		// Artifact gifts (types 3 and 5) and skill tickets can be received only while the artifact
		// inventory is below its maximum.
		if(m_MessageInfo.giftType == 3 || m_MessageInfo.giftType == 5)
		{
			if(ItemManager.m_Artifacts.Count < (PlayerInfo.Instance.m_ArtifactInvenMax))
			{
				GetMessageReward(Locale.Get("ResultOk"));
			}
			else
			{
				string message = Locale.Get("ArtifactMaxCountCaution");
				
				UIManager.PopupDialog.OpenOneBtnPopup(message, null);
			}
		}
		else if(m_MessageInfo.giftType == (int)UIAtlasManager.eType.STicket || m_MessageInfo.giftType == (int)UIAtlasManager.eType.MTicket)
		{
			if(ItemManager.m_Artifacts.Count < (PlayerInfo.Instance.m_ArtifactInvenMax))
			{
				GetMessageReward(Locale.Get("ResultOk"));
			}
			else
			{
				string message = Locale.Get("ArtifactMaxCountCaution");
				
				UIManager.PopupDialog.OpenOneBtnPopup(message, null);
			}
		}
		else
		{
			GetMessageReward(Locale.Get("ResultOk"));
		}
	}

	/// <summary>
	/// Deletion uses the same server receive call; only the completion text differs.
	/// </summary>
	public void DeleteMessage()
	{
		GetMessageReward(Locale.Get("DeleteMessage"));
	}

	public void GetMessageReward(string _Word)
	{
		PlayerInfo.Instance.MessageReceive(m_MessageInfo.messageID, (HttpNetwork.Packet p, bool success) =>
		                                   {
			if(success)
			{
				UI_Mail MailInfo = m_UI_Mail.GetComponent<UI_Mail>();
				MailInfo.RefreshInfo(m_MessageInfo.giftType);
				MailInfo.SetGridClear();
				MailInfo.SetMailList();

				// Ticket gifts continue into a purchase. The buy index is 2 by default and 1 for
				// `MTicket`. The mail screen is hidden, and the skill panel buys using the
				// `itemOriginalID` from the response packet.
				if(m_MessageInfo.giftType == (int)UIAtlasManager.eType.STicket || m_MessageInfo.giftType == (int)UIAtlasManager.eType.MTicket) // 랜덤스킬 도장일 때
				{
					int buyIndex = 2;
					if(m_MessageInfo.giftType == (int)UIAtlasManager.eType.MTicket)//14 정예 내구도 도장
					{
						buyIndex = 1;
					}
					m_SkillPanel.SetActive(true);
					m_UI_Mail.SetActive(false);
					
					CustomNetwork.MESSAGELISTRECEIVE messageListRecieve = p as CustomNetwork.MESSAGELISTRECEIVE;
					
					m_SkillPanel.GetComponent<UI_ShopItem_Buy>().BuyItem_Packet(buyIndex, true, messageListRecieve.itemOriginalID.ToString());
				}
				else
				{
					// 완료 팝업
					UIManager.Instance.OpenCompletePopUp(_Word, true);
				}

				UI_OPMainLobby_Character.Instance.SetMessageCount(false);//Mail갯수
			}
			else
			{
				// 에러 메시지 표시 후 앱 종료
				UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, (bool CheckOk) =>
				                                      {
					if(CheckOk)
					{
						Application.Quit();
					}
				});
			}
		});
	}
}
