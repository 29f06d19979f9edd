/*
 * Drives the lock panel shown over a world-map page. Init finds the achievement that unlocks the
 * page's first stage and reads the player's progress on it, then either hides the panel or calls
 * SetBtn_UI to show the free-open button or the cash and link buttons. CashOpen and Close change
 * unlock state through PlayerInfo. Close also starts a 2.6-second open animation, and Update
 * counts it down before hiding the object. m_UnlockAchievement, the step counters and m_iCashOpen
 * are set by Init and read by every later call, so Init must run first.
 */
using UnityEngine;

public class UIWorldMap_LockInfo : MonoBehaviour {

	public GameObject m_Open_Nomal;
	public GameObject m_Open_Cash;
	public GameObject m_Open_Link;
	public UILabel m_CashBtnLab;

	public UIToggle m_UIToggle;
	public UILabel m_Info;
	public Animation m_Animation_Open;
	public GameObject m_OpenEffect;

	public float m_fCloseTime;
	/// <summary>
	/// Seconds left of the open animation; zero means no countdown is running, and OnEnable resets
	/// it.
	/// </summary>
	float m_fAniTime;

	int iMaxStep;
	int iCurStep;
	bool bStep;
	int m_iCashOpen = 0;

	/// <summary>
	/// Lets Close run only once per enable, so a second tap cannot send a second unlock and sync.
	/// </summary>
	bool m_bOpen = true;

	GameInfo.AchievementInfo m_UnlockAchievement = new GameInfo.AchievementInfo();

	// Use this for initialization
	void Start () {
	}

	void OnEnable()
	{
		m_bOpen = true;
        m_fAniTime = 0;
	}

	// Update is called once per frame
	void Update () {
		if(m_fAniTime > 0 )
		{
			m_fAniTime -= Time.deltaTime;
			if(m_fAniTime <= 0)
			{
				m_OpenEffect.SetActive(false);
				gameObject.SetActive(false);
			}
		}
	}

	public void Init(int iPageIndex)
	{
		bStep = false;
		iMaxStep = 0;
		iCurStep = 0;
		// Each page holds ten stages, so page 2 checks stage 20, its first.
		int iStage = iPageIndex*10;
		m_UnlockAchievement = null;

		StageInfo _StageInfo = Config.m_Stages[iStage];
		if(_StageInfo.unlockAchievementId != 0)
		{
			foreach (GameInfo.AchievementInfo val in GameInfo.m_AchievementTable)
			{
				if(val.id == null && val.index == _StageInfo.unlockAchievementId)
				{
					iMaxStep = (int)val.step;
					m_UnlockAchievement = val;
					m_iCashOpen = val.unlockcash;
					if(PlayerInfo.Instance.m_AchievementInfos.ContainsKey(val.type))
					{
						// Progress equal to or past the required step makes the page free to open.
						// If the achievement is not yet marked done, the server is told with the
						// cash flag false.
						if(val.step <= PlayerInfo.Instance.m_AchievementInfos[val.type])
						{
							bStep = true;
							if(!m_UnlockAchievement.bIsDone)
							{
								PlayerInfo.Instance.UnlockStageCashOpen(m_UnlockAchievement.index, false, delegate(HttpNetwork.Packet p, bool success) {
								});
							}
						}
						iCurStep = PlayerInfo.Instance.m_AchievementInfos[val.type];
					}
				}
			}
		}

		if(m_UnlockAchievement != null)
		{
			bool bSTBoss = false;
			// A normal-cleared list longer than iStage means the page's first stage is already
			// cleared; for example, 21 entries hide the panel for stage 20.
			if (iStage < PlayerInfo.Instance.m_ClearedStages_Nomal.Count)
			{
				bSTBoss = true;
			}

			if (iPageIndex < PlayerInfo.Instance.m_iUnlockStage || bSTBoss) {
				gameObject.SetActive(false);
			} else {
				SetBtn_UI(m_UnlockAchievement.bIsDone, bStep);
			}
		} else {
			gameObject.SetActive(false);
		}
	}

	public void SetBtn_UI(bool bIsDoneSet, bool bStepSet)
	{
		// A finished achievement is shown as fully progressed, so the counter reads max/max.
		if(bIsDoneSet)
		{
			bStepSet = true;
			iCurStep = iMaxStep;
		}
		

		m_Open_Nomal.SetActive(bStepSet);
		m_Open_Cash.SetActive(!bStepSet);
		m_Open_Link.SetActive(!bStepSet);
		
		if(!bStepSet)
		{
			m_CashBtnLab.text = Locale.Get("~StageLockOpenInfo", m_iCashOpen);
		}
		
		m_UIToggle.value = bStepSet;

		if(bStepSet)
		{
			m_Info.text = Locale.Get("~StageLockCompleteInfo");
		} else {
			// Progress is passed as current/max, e.g. 3/5.
			m_Info.text = Locale.Get(m_UnlockAchievement.desc, iCurStep+"/"+iMaxStep);
		}
	}

	public void Close()
	{
		if(m_bOpen)
		{
			m_bOpen = false;
			// Unlocks the page after the one the world map shows, and syncs before the animation
			// starts.
			PlayerInfo.Instance.m_iUnlockStage = UIWorldMap.Instance.m_iPageIndex+1;
			PlayerInfo.SyncPlayerInfo();
			m_Animation_Open.Play("UI_StageLock");
			m_OpenEffect.SetActive(true);
			m_Open_Nomal.SetActive(false);
			m_fAniTime = 2.6f;
		}
	}

	public void CashOpen()
	{
		// Without enough cash, the shop opens on the cash tab and no request is sent.
		if(PlayerInfo.Instance.m_Cash < m_iCashOpen)
		{
			UIManager.Instance.Open_GoldShop(GameInfo.PriceType.Cash);
		} else {

			if(m_UnlockAchievement != null)
			{
				PlayerInfo.Instance.UnlockStageCashOpen(m_UnlockAchievement.index, true, delegate(HttpNetwork.Packet p, bool success) {
					if(success)
					{
						// On success the panel switches to the completed state without re-reading
						// progress.
						SetBtn_UI(true, true);
					} else {
						UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
					}
				});
			}
		}
	}

	public void AchievementReward()
	{
		if(PlayerInfo.Instance.IsOnLine)
		{
			PlayerInfo.Instance.AchievementReward(m_UnlockAchievement.index, delegate(HttpNetwork.Packet p, bool bSuccess) {
			});
		}
	}

	public void OpenLink()
	{
        if (m_UnlockAchievement.type != "Star")
        {
			// Every type except Star leaves the world map, because Star only shows a popup over
			// it; a type not in the switch just hides the map.
			UIManager.Instance.m_Lobby_WorldMap.SetActive(false);
        }
		
		if(m_UnlockAchievement != null)
		{
			switch (m_UnlockAchievement.type)
			{
			case "SurvivalScore" : //서바이벌 점수 도달.
				UIManager.Instance.SetStoreType_Survival();
				break;
			case "FriendRequest" : //친구 도달
            {
				UIFriend _UIFriend = UIManager.Instance.m_Lobby_Friend.GetComponent<UIFriend>();
				_UIFriend.OpenForce(UIFriend.UIState.Stranger);
				break;
            }
			case "FriendPoint" : //우정포인트 도달
            {
				UIFriend _UIFriend = UIManager.Instance.m_Lobby_Friend.GetComponent<UIFriend>();
				_UIFriend.OpenForce(UIFriend.UIState.Friends);
				break;
            }
			case "EquipSkill" : //마스터리 장착 개수
				UIManager.Instance.UISet_MystiqueStore();
				break;
			case "EquipArtifact" : //유산 장착 개수
				UIManager.Instance.UISet_ArtifactStore();
				break;
			case "Star" : //별점 획득 개수 - UI팝업 예외
				UIManager.Instance.OpenCompletePopUp(Locale.Get("~StageLockMissionLinkInfo"));
				break;
			case "StanceEnchant" : //찌르기 등급 강화
				UIManager.Instance.m_Lobby_Stance.SetActive(true);
				break;
			case "Enchant" : //유산 등급 강화
				UIManager.Instance.UISet_ArtifactStore();
				break;
			}
		}
	}
}
