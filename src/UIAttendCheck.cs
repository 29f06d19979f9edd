/*
 * Shows the attendance reward board once per pending check-in. Show clears the player's attend
 * flag, stores the count and remaining days, then activates the object, and that runs OnEnable to
 * fill each slot from the attend table. Closing the board hands off to the image notice popup.
 */
using UnityEngine;

public class UIAttendCheck : MonoBehaviour {
	public UIAttendReward[] m_Slots;	
	public UILabel m_LabelRemainDay;

	private int m_iAttendCount;
	private int m_iRemainedDay;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable()
	{
		UIManager.Instance.SetImageNoticePopup();
	}

	void OnEnable()
	{
		for (int i = 0; i < m_Slots.Length; i++)
		{
			GameInfo.AttendRewardInfo info = GameInfo.m_AttendTable [i];
			UIAttendReward.eStempState state = UIAttendReward.eStempState.NotYet;
			// With an attend count of 3, indices 0 to 2 are Done, index 3 is Active, and higher
			// indices stay NotYet.
			if (info.index < m_iAttendCount)
			{
				state = UIAttendReward.eStempState.Done;
			}else if(info.index == m_iAttendCount)
			{
				state = UIAttendReward.eStempState.Active;
			}else if(info.index > m_iAttendCount)
			{
				state = UIAttendReward.eStempState.NotYet;
			}
			
			m_Slots[ i ].Set(info.type, info.value, state);
		}
		
		m_LabelRemainDay.text = Locale.Get("~xDay", m_iRemainedDay);
	}

	public void Show(int iAttendCount, int iRemainedDay)
	{
		if (PlayerInfo.Instance.m_Attend && PlayerInfo.Instance.m_TutorialState > TutorialManager.TutorialType.BeginnerBattle)
		{
			PlayerInfo.Instance.m_Attend = false;
			
			m_iAttendCount = iAttendCount;
			m_iRemainedDay = iRemainedDay;
			// The fields must be set before this call, because activation runs OnEnable at once
			// and OnEnable reads them.
			this.gameObject.SetActive(true);
		}else{
			// 출석 체크가 이미 되었거나 튜토리얼 중이면 자동으로 이쪽으로 분기된다.
		}
	}
}
