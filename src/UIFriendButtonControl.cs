/*
 * Runs the buttons on one friend list row. Set shows only the buttons that fit the row's tab:
 * delete and gift for friends, deny and admit for requests, request for strangers. Each click
 * handler calls the server and shows a wait message. On success it edits PlayerInfo's lists and
 * tells the parent UIFriend to refresh.
 */
using UnityEngine;
using System;

public class UIFriendButtonControl : MonoBehaviour
{
  public GameObject             m_BtnDelete;
  public GameObject             m_BtnGift;
  public GameObject             m_BtnRequestDeny;
  public GameObject             m_BtnRequestAdmit;
  public GameObject             m_BtnRequest;
  public GameObject             m_AleadyUsed;
  public UILabel                m_LabelTime;

  PlayerInfo.UserSimpleInfo     m_Info;

  void Start () {
	
	}
	
	void Update () {
	
	}

  public void Set(PlayerInfo.UserSimpleInfo info, UIFriend.UIState eState)
  {
    m_Info = info;

    m_BtnDelete.SetActive(false);
    m_BtnGift.SetActive(false);
    m_BtnRequestDeny.SetActive(false);
    m_BtnRequestAdmit.SetActive(false);
    m_BtnRequest.SetActive(false);
    m_AleadyUsed.SetActive(false);

    // An empty timer string means the gift cooldown is over; otherwise the gift button is hidden
    // and the remaining time is shown.
    if (eState == UIFriend.UIState.Friends)
    {
      m_BtnDelete.SetActive(true);

      string strTimer = Util.RemainTimeCheckTimer(m_Info.m_PresentDate, EnumDefine.EventType.GoogleFriendPoint);
      bool bVisibleGift = string.IsNullOrEmpty(strTimer);

      m_BtnGift.SetActive(bVisibleGift);
      m_AleadyUsed.SetActive(!bVisibleGift);

      if (!bVisibleGift)
      {
        m_LabelTime.text = strTimer;
      }
    }
    else if (eState == UIFriend.UIState.WaitRequest)
    {
      m_BtnRequestDeny.SetActive(true);
      m_BtnRequestAdmit.SetActive(true);
    }
    else if (eState == UIFriend.UIState.Stranger)
    {
      m_BtnRequest.SetActive(true);
    }
  }

  /// <summary>
  /// Asks for confirmation first. After the server agrees, it removes the row from the local friend
  /// list so the refresh drops it.
  /// </summary>
  public void OnClickDelete()
  {
    UIManager.PopupDialog.OpenTwoBtnPopup(Locale.Get("~FriendDelete"), (bool isOk) =>
    {
      if (isOk)
      {
        UIManager.ShowWaitMessage(true, false);

        PlayerInfo.Instance.FriendDelete(m_Info.m_iUserID, (HttpNetwork.Packet p, bool success) => 
        {
          UIManager.ShowWaitMessage(false, false);

          if (success)
          { 
            PlayerInfo.Instance.m_FriendInfos.Remove(m_Info);
            RefrashParent();
            UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~FriendDeleteOK"));
          }
          else
          {
            UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
          }
        });
      }
    });
  }

  public void OnClickGift()
  { 
    UIManager.ShowWaitMessage(true, false);

    PlayerInfo.Instance.FriendGift(m_Info.m_iUserID, (HttpNetwork.Packet p, bool success) => 
    { 
      UIManager.ShowWaitMessage(false, false);

      if (success)
      {  
        // Setting the local present date to now lets Set show the cooldown right away, without a
        // new list request.
        m_Info.m_PresentDate = DateTime.Now;
        Set(m_Info, UIFriend.UIState.Friends);
        UIManager.Instance.OpenCompletePopUp(Locale.Get("~FriendGiftOK"), true);

        AchieveManager.AddAchievementStep(AchieveManager.eType.FriendPoint, 1);
      }
      else
      {
        UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
      }
    });
  }

  /// <summary>
  /// A request is denied through the same delete call used to remove friends. The lobby's request
  /// badge is then updated.
  /// </summary>
  public void OnClickRequestDeny()
  {
    UIManager.ShowWaitMessage(true, false);

    PlayerInfo.Instance.FriendDelete(m_Info.m_iUserID, (HttpNetwork.Packet p, bool success) =>
    {
      UIManager.ShowWaitMessage(false, false);

      if (success)
      {
        PlayerInfo.Instance.m_FriendRequestInfos.Remove(m_Info);
        RefrashParent();
        UI_OPMainLobby_Character.Instance.SetFriendRequestCount();
      }
      else
      {
        UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
      }
    });
  }

  public void OnClickRequestAdmit()
  {
    // Caps friends at 20; for example, with 20 friends the admit shows the max popup and sends
    // nothing. On success the row moves from the request list to the friend list.
    if (PlayerInfo.Instance.m_FriendInfos.Count < 20)
    {
      UIManager.ShowWaitMessage(true, false);

      PlayerInfo.Instance.FriendRequestAdmit(m_Info.m_iUserID, (HttpNetwork.Packet p, bool success) =>
      {
        UIManager.ShowWaitMessage(false, false);

        if (success)
        {
          PlayerInfo.Instance.m_FriendRequestInfos.Remove(m_Info);
          PlayerInfo.Instance.m_FriendInfos.Add(m_Info);
          RefrashParent();
          UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~FriendRequestAdmit"));
          UI_OPMainLobby_Character.Instance.SetFriendRequestCount();
        }
        else
        {
          UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
        }
      });
    }
    else
    {
      UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~FriendAddMax"));
    }
  }

  public void OnClickRequest()
  {
    // Adds m_friendRequestCount to the friend count before checking the cap of 20; for example, 15
    // friends plus 5 gives 20, which is refused.
    int friendCount = (PlayerInfo.Instance.m_friendRequestCount + PlayerInfo.Instance.m_FriendInfos.Count);

    if (friendCount < 20)
    {
      UIManager.ShowWaitMessage(true, false);

      PlayerInfo.Instance.FriendRequest(m_Info.m_iUserID, (HttpNetwork.Packet p, bool success) =>
      {
        UIManager.ShowWaitMessage(false, false);

        if (success)
        {
          PlayerInfo.Instance.m_FriendFindInfos.Remove(m_Info);
          RefrashParent();
          UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~FriendRequest"));

          AchieveManager.AddAchievementStep(AchieveManager.eType.FriendRequest, 1);
        }
        else
        {
          UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
        }
      });
    }
    else
    {
      UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("~FriendRequestMax"));
    }
  }

  /// <summary>
  /// If the row is not under a UIFriend, nothing is refreshed.
  /// </summary>
  void RefrashParent()
  {
    UIFriend uiParent = GetComponentInParent<UIFriend>();

    if (uiParent != null)
    {
      uiParent.Refrash();
    }
  }
}
