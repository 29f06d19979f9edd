/*
 * Lets the player choose a friend row, through its UIUserInfoPanel, as PlayerInfo.m_PlayFriend.
 * While that friend's play cooldown runs, the toggle is swapped for a used marker with the
 * remaining time.
 */
using UnityEngine;

public class UIFriendSelectBtnControl : MonoBehaviour
{
  public UIToggle           m_ToggleSelect;
  public GameObject         m_AleadyUsed;
  public UILabel            m_LabelTime;
  public GameObject         m_SelectedBG;

  void OnEnable()
  {
    // Every enable starts the toggle unchecked.
    m_ToggleSelect.isChecked = false;
    SetButtonState();
  }

  public void OnToogleSelect()
  {
    if (m_ToggleSelect.isChecked)
    {
      PlayerInfo.Instance.m_PlayFriend = GetComponent<UIUserInfoPanel>().m_Info;
    }
    else
    {
      PlayerInfo.Instance.m_PlayFriend = null;
    }
    m_SelectedBG.SetActive(m_ToggleSelect.isChecked);
  }

  public void OnClickUserInfo()
  {
    UIManager.PopupUserInfo.ShowInfo(GetComponent<UIUserInfoPanel>().m_Info.m_iUserID);
  }

  void SetButtonState()
  {
    PlayerInfo.UserSimpleInfo info = GetComponent<UIUserInfoPanel>().m_Info;
    
    // A row with no info keeps whatever button state it already had.
    if (info != null)
    {
      string strTimer = Util.RemainTimeCheckTimer(info.m_PlayDate, EnumDefine.EventType.GoogleFriendPoint);
      bool bVisibleSelect = string.IsNullOrEmpty(strTimer);

      m_ToggleSelect.gameObject.SetActive(bVisibleSelect);
      m_AleadyUsed.SetActive(!bVisibleSelect);

      if (!bVisibleSelect)
      {
        m_LabelTime.text = strTimer;
      }
    }
  }
}
