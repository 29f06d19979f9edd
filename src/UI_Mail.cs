/*
 * Mailbox screen: on enable it clears its lists, fetches the message list from the server and
 * builds one row per message from a template. Each row is a `UI_MessageInfo` that fills itself in
 * and handles its own receive or delete. Receive-all and single receives both reload the whole
 * list on success, and any server failure shows the error and quits on OK.
 */
using UnityEngine;

public class UI_Mail : MonoBehaviour {

	public enum eType {Mail,GMText,};
	public eType m_Type = eType.Mail;

	public UILabel m_MessageTitleLable;
	public UILabel m_NoticeTitleLable; // Title Label
	
	public GameObject m_MessageItem;
	public GameObject m_MessageItem_Panel;
	
	public GameObject m_NoticeItem;
	public GameObject m_NoticeItem_Panel;
	
	public UIToggle m_MessageToggle;
	public UIToggle m_NoticeToggle; // 공지 Toggle

	public UILabel m_LabelNotice;
	
	public UIButton m_btn_ReceiveAll; // 모두받기 버튼
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnDisable()
	{
		SetGridClear();
	}

	void OnEnable()
	{
		SetGridClear();
		if(m_Type == eType.Mail)//Message.
		{
			m_MessageToggle.startsActive = true;
		}
		SetMailList();
		SetNoticeList();
		
	}
	
	public void SetGridClear()
	{
		// `Destroy` takes effect at the end of the frame, so `childCount` stays fixed during the
		// loop and every child is removed.
		if(m_MessageItem_Panel.transform.childCount > 0)
		{
			for(int i=0; i < m_MessageItem_Panel.transform.childCount; ++i)
			{
				Destroy(m_MessageItem_Panel.transform.GetChild(i).gameObject);
			}
		}

		if(m_NoticeItem_Panel.transform.childCount > 0)
		{
			for(int i=0; i < m_NoticeItem_Panel.transform.childCount; ++i)
			{
				Destroy(m_NoticeItem_Panel.transform.GetChild(i).gameObject);
			}
		}
	}

	//모두받기 버튼 활성화 유무
	void ReceiveAllButtonEnable(CustomNetwork.MessageInfo[] _mailList)
	{
		m_btn_ReceiveAll.isEnabled = true;
		for(int i=0; i < _mailList.Length; ++i)
		{
			if(_mailList[i].giftType == (int)UIAtlasManager.eType.STicket || _mailList[i].giftType == (int)UIAtlasManager.eType.MTicket)//물방울, 랜덤스킬 도장
			{
				m_btn_ReceiveAll.isEnabled = false;
				break;
			}
		}
	}
	
	public void SetMailList()
	{
	
		CustomNetwork.MESSAGELIST messageList = null;
		
		m_MessageTitleLable.text = Locale.Get("MessageBox");
		
		PlayerInfo.Instance.MessageList((HttpNetwork.Packet p, bool success) =>
		                                {
			if(success)
			{
				messageList = p as CustomNetwork.MESSAGELIST;
				// The shared message count also drives the "new mail" marker in `UI_MailCheck`.
				PlayerInfo.Instance.m_MesssageCount = messageList.messages.Length;

				// The template is activated only while cloning, so the copies start active; it is
				// hidden again afterwards.
				m_MessageItem.SetActive(true);
				
				UIGrid m_UIGrid = m_MessageItem_Panel.GetComponent<UIGrid>();
				for (int i = 0 ; i < messageList.messages.Length ; ++i)
				{
					GameObject item = Instantiate(m_MessageItem);
					item.transform.parent = m_UIGrid.transform;
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;
					UI_MessageInfo new_ui = item.GetComponent<UI_MessageInfo>();
					// The row fills its own labels on its next `Update`, once this field is set.
					new_ui.m_MessageInfo = messageList.messages[i];
				}


				ReceiveAllButtonEnable(messageList.messages);

				m_MessageItem.SetActive(false);
				m_UIGrid.repositionNow = true;
				UIManager.Instance.UIGridResetPosition(m_UIGrid);			

				// The title gains a count suffix only when there are messages, e.g. "(3)".
				if(messageList.messages.Length > 0)	
					m_MessageTitleLable.text = Locale.Get("MessageBox") + "(" + messageList.messages.Length.ToString() + ")";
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


	public void SetNoticeList()
	{
		m_LabelNotice.text = PlayerInfo.Instance.m_NoticeText;
	}

	/// <summary>
	/// Gift type `None` triggers no player info refresh.
	/// </summary>
	public void RefreshInfo(int iGiftType)
	{
		if(iGiftType != (int)UIAtlasManager.eType.None)
		{
			PlayerInfo.Instance.RefreshInfo((UIAtlasManager.eType)iGiftType);
		}
	}
	
	public void GetMessageAll()
	{
		if(m_MessageItem_Panel.transform.childCount > 0)
		{
			bool arti_check = true;
			for(int i=0; i < m_MessageItem_Panel.transform.childCount; ++i)
			{
				UI_MessageInfo MessageInfo = m_MessageItem_Panel.transform.GetChild(i).gameObject.GetComponent<UI_MessageInfo>();
				// Gift types 3 and 5 add to the artifact inventory. If any such message exists
				// while the inventory is already at its maximum, the caution is shown and nothing
				// is received.
				if(MessageInfo.m_MessageInfo.giftType == 3 || MessageInfo.m_MessageInfo.giftType == 5)
				{
					if(ItemManager.m_Artifacts.Count >= PlayerInfo.Instance.m_ArtifactInvenMax)
						arti_check = false;
				}
			}

			if(arti_check)
				MessageAllRecive();
			else
				UIManager.PopupDialog. OpenOneBtnPopup(Locale.Get("ArtifactMaxCountCaution"), null);
		}
	}

	void MessageAllRecive()
	{
		PlayerInfo.Instance.MessageReceiveAll((HttpNetwork.Packet p, bool success) =>
		                                      {
			if(success)
			{
				if(m_MessageItem_Panel.transform.childCount > 0)
				{
					// Player info is refreshed per received gift type while the rows still exist,
					// before the grid is cleared and rebuilt.
					for(int i=0; i < m_MessageItem_Panel.transform.childCount; ++i)
					{
						UI_MessageInfo MessageInfo = m_MessageItem_Panel.transform.GetChild(i).gameObject.GetComponent<UI_MessageInfo>();
						RefreshInfo(MessageInfo.m_MessageInfo.giftType);
					}
				}
				// 완료 팝업
				UIManager.Instance.OpenCompletePopUp(Locale.Get("ResultOk"), true);
				SetGridClear();
				SetMailList();
				UI_OPMainLobby_Character.Instance.SetMessageCount(true);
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
