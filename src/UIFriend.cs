/*
 * Runs the friends window as a list view with three tabs: friends, pending requests and suggested
 * strangers. Each time the window is enabled it asks the server for the friend list, and the reply
 * fills the current tab from PlayerInfo's lists. The toggle handlers switch tabs, and picking the
 * stranger tab first asks the server for suggestions. Row buttons call Refrash after they change
 * PlayerInfo's lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIFriend : DListViewController
{
  public enum UIState
  {
    Friends = 0,
    WaitRequest,
    Stranger
  }

  public UIToggle         m_ToggleFriend;
  public UIToggle         m_ToggleWait;
  public UIToggle         m_ToggleFind;

  UIState                 m_eUIState   = UIState.Friends;

  List<PlayerInfo.UserSimpleInfo> m_Friends = new List<PlayerInfo.UserSimpleInfo>();
  List<PlayerInfo.UserSimpleInfo> m_WaitRequests = new List<PlayerInfo.UserSimpleInfo>();
  List<PlayerInfo.UserSimpleInfo> m_Strangers = new List<PlayerInfo.UserSimpleInfo>();

  public UILabel m_Friend_Count;

  /// <summary>
  /// m_bIsFirst makes the first successful list reply show the Friends tab. The other two flags,
  /// when set, make OnEnable clear them and simulate a click on a tab.
  /// </summary>
  bool                    m_bIsFirst = true;
  bool                    m_bSetFriend = false;
  bool                    m_bSetRequest = false;

	void Start ()
  {
	
	}

  void OnEnable()
  {
    RequestFriendList();
    ResetPosition();

    if (m_bSetFriend)
    {
      m_bSetFriend = false;
      m_ToggleFriend.SendMessage("OnClick");
    }

    if (m_bSetRequest)
    {
      m_bSetRequest = false;
      m_ToggleFind.SendMessage("OnClick");
    }
  }

  /// <summary>
  /// Waits until the end of the frame before clicking the tab, so OnEnable has already run.
  /// WaitRequest has no branch here and does nothing.
  /// </summary>
  public void OpenForce(UIState eState)
  {
    gameObject.SetActive(true);
    StartCoroutine(WaitEnable(eState));
  }

  IEnumerator WaitEnable(UIState eState)
  {
    yield return new WaitForEndOfFrame();

    if ( eState == UIState.Friends )
    {
      m_ToggleFriend.SendMessage("OnClick");
    }
    else if (eState == UIState.Stranger)
    {
      m_ToggleFind.SendMessage("OnClick");
    }
  }

  /// <summary>
  /// Toggle callbacks also fire when a toggle is unchecked, so only the checked one loads its list.
  /// The scroll position is reset in both cases.
  /// </summary>
  public void SetUIStateFriend()
  {
    if (m_ToggleFriend.isChecked)
    {
      SetUIState(UIState.Friends);
    }
    ResetPosition();
  }

  public void SetUIStateWaitRequest()
  {
    if (m_ToggleWait.isChecked)
    {
      SetUIState(UIState.WaitRequest);
    }
    ResetPosition();
  }

  public void SetUIStateStranger()
  { 
    if (m_ToggleFind.isChecked)
    {
      RequestFriendFind();
    }
    ResetPosition();
  }

  public void Refrash()
  {
    ResetPosition();
    SetUIState(m_eUIState);
  }

  public void SetUIState(UIState eState)
  {
    m_eUIState = eState;

    // ToArray hands the list view a snapshot, so later edits to PlayerInfo's lists show up only
    // after the next SetUIState call.
    if (eState == UIState.Friends)
    { 
      SetArrayModel(PlayerInfo.Instance.m_FriendInfos.ToArray());
    }
    else if (eState == UIState.WaitRequest)
    {  
      SetArrayModel(PlayerInfo.Instance.m_FriendRequestInfos.ToArray());
    }
    else if (eState == UIState.Stranger)
    {  
      SetArrayModel(PlayerInfo.Instance.m_FriendFindInfos.ToArray());
    }
  }

  void RequestFriendList()
  {
    UIManager.ShowWaitMessage(true, false);

    PlayerInfo.Instance.FriendList((HttpNetwork.Packet p, bool success) => 
    {
      UIManager.ShowWaitMessage(false, false);

      if (success)
      {
        if (m_bIsFirst)
        {
          m_bIsFirst = false;
          m_eUIState = UIState.Friends;
        }
        
        SetUIState(m_eUIState);

        // The title is the localized "친구목록" key followed by the friend count in brackets.
        m_Friend_Count.text = Locale.Get("친구목록") + " (" + PlayerInfo.Instance.m_FriendInfos.Count + ")";
      }
      else
      {
        UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
      }
    });
  }

  /// <summary>
  /// The stranger tab shows only after the suggestion request succeeds; on failure the server's
  /// error message is shown and the tab is not switched.
  /// </summary>
  void RequestFriendFind()
  {
    UIManager.ShowWaitMessage(true, false);

    PlayerInfo.Instance.FriendSuggest((HttpNetwork.Packet p, bool success) => 
    {
      UIManager.ShowWaitMessage(false, false);

      if (success)
      {
        SetUIState(UIState.Stranger);
      }
      else
      {
        UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
      }
    });
  }
}
