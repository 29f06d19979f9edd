/*
 * Decides on enable whether the special-item popup stays up, and records an opt-out when it
 * closes. It stays open only if it was not dismissed today, VIP time is gone or under four whole
 * days, and the one-shot show flag and GameInfo.Isofdpm_Exists are both true; otherwise it
 * deactivates itself at once.
 */
using UnityEngine;

public class UISpecialItemPopUp : MonoBehaviour
{
	public UIToggle m_UIToggle;
	public string _Date;

	void Start ()
	{

	}

	void Update ()
	{

	}

	void OnEnable()
	{

		bool isPopUp = false;

		System.DateTime now = System.DateTime.Now;
		// The date is zero-padded "yyyy/MM/dd", so it can be compared as a string with the saved
		// dismissal date.
		_Date = now.ToString ("yyyy") + "/" + now.ToString ("MM") + "/" + now.ToString ("dd");
		
		if ( PlayerInfo.Instance.m_SpecialItemRemainTime == _Date ) 
		{
			isPopUp = true;
		}
		
		System.TimeSpan timespan = new System.TimeSpan(0, 0, PlayerInfo.Instance.m_iVipRemainSeconds);
		
		if ( PlayerInfo.Instance.m_iVipRemainSeconds <= 0 || (PlayerInfo.Instance.m_iVipRemainSeconds > 0 && timespan.Days <= 3) )
		{
			if (!isPopUp)
			{
				if( PlayerInfo.Instance.m_bShowSpecial && GameInfo.Isofdpm_Exists)
				{
					PlayerInfo.Instance.m_bShowSpecial = false;
					return;
				}
			}
		}
		this.gameObject.SetActive (false);
	}

	void OnDisable()
	{
		// A checked toggle saves today's date, so the popup is skipped until the date changes.
		if( m_UIToggle.value )
		{
			PlayerInfo.Instance.m_SpecialItemRemainTime = _Date;
			PlayerInfo.SyncPlayerInfo (false);
		}
		// DailyPopup_Next_Go 예약.
		UIManager.Instance.SetDailyEventPopup();
	}
}
