/*
 * Counts down and displays the remaining VIP time on a lobby button. Each call to SetUpdate
 * subtracts the whole seconds elapsed by the wall clock since the last call from PlayerInfo's
 * remaining seconds. It also toggles the buy and rebuy effects and highlights the last three days.
 */
using UnityEngine;

public class UILobby_MonthBtn : MonoBehaviour
{
	public UILabel m_RemainTime;
	public GameObject m_BuyEffect;
	public GameObject m_ReBuyEffect;
	public UILabel m_ReBuyLable;

	/// <summary>
	/// Set on the first call that sees time remaining; m_bSaveTime keeps it from being reset later.
	/// </summary>
	public System.DateTime m_StartTime = new System.DateTime();

	int m_iOldSecond;
	int m_iNowSecond;

	bool m_bSaveTime = true;

	void Start () 
	{

	}

	void Update () 
	{

	}

	public void SetUpdate()
	{
		if( GameInfo.Isofdpm_Exists )
		{
			// This span is built from the value before this call's decrement, so the three-day
			// checks use that earlier figure.
			System.TimeSpan _TimeSpan = new System.TimeSpan(0,0,PlayerInfo.Instance.m_iVipRemainSeconds);
			m_BuyEffect.SetActive(PlayerInfo.Instance.m_iVipRemainSeconds > 0);
			m_ReBuyEffect.SetActive((PlayerInfo.Instance.m_iVipRemainSeconds > 0) && _TimeSpan.Days <= 3 ? true : false);
			
			if(PlayerInfo.Instance.m_iVipRemainSeconds > 0)
			{
				if(m_bSaveTime)
				{
					m_StartTime = System.DateTime.Now;
					m_bSaveTime = false;
				}
				
				// Elapsed whole seconds since m_StartTime. With m_iOldSecond at 5 and 7.3 s
				// elapsed, 2 is subtracted and m_iOldSecond becomes 7.
				m_iNowSecond = (int)System.DateTime.Now.Subtract(m_StartTime).TotalSeconds;		
				if(m_iNowSecond - m_iOldSecond >= 1)
				{
					PlayerInfo.Instance.m_iVipRemainSeconds = PlayerInfo.Instance.m_iVipRemainSeconds - (m_iNowSecond - m_iOldSecond);
					m_iOldSecond = m_iNowSecond;
				}
				
				m_RemainTime.text = Util.ToRemainTimeString( PlayerInfo.Instance.m_iVipRemainSeconds );
				if(_TimeSpan.Days <= 3)
				{
					m_ReBuyLable.text = Locale.Get("~VIPRenewalRewardInfo");
					// The prefix is an NGUI color tag that turns the text red.
					m_RemainTime.text = "[FF0000]" + m_RemainTime.text;
				}
			}
			else
			{
				m_RemainTime.text = Locale.Get("~Inactive");
			}
		}
		else
		{
			// When the feature flag is false, the button hides itself.
			gameObject.SetActive(GameInfo.Isofdpm_Exists);
		}
	}
}
