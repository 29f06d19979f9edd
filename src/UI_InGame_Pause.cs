/*
 * Runs the in-game pause panel for normal and survival play, plus a separate panel for the
 * infinity tower (GameModeSet 2). Show or InfinityShow opens it. Start_Continue_Game then either
 * starts the three-second countdown, which Update runs and which ends in Continue_Game, or, in the
 * tower, resumes at once after a granted ad heal or plays a revival video ad. bStartCount and
 * _StartTime hold the countdown state and are reset whenever a panel opens. m_IsAdHeal carries the
 * ad-heal grant from InfinityShow to Start_Continue_Game.
 */
using UnityEngine;

public class UI_InGame_Pause : MonoBehaviour {
    public static UI_InGame_Pause Instance;

	public GameObject m_Continue_Count;
	public GameObject m_Continue;
	public GameObject m_BoosterInfo;

	public UILabel m_StageInfo_Label;

	public UIGrid m_BoosterGrid;
	public GameObject m_BoosterItem;

	float m_fPauseTime;

	public UILabel _CountLabel;

	bool bStartCount = false;
	float _StartTime;

	//Infinity
	public GameObject m_InfinityPaush;
	public UILabel m_PaushTitle;
	public GameObject m_InfinityContinue;
	public UILabel m_InfinityContinue_Info;
	public UILabel m_InfinityContinue_Warning;
	public UILabel m_Infinity_Quit;
	public UILabel m_Infinity_Continue;
	public GameObject m_InfinityContinue_Ob;
	public UILabel m_Infinity_WatchAD;
	public bool m_IsAdHeal;
	/// <summary>
	/// Looked up by name in setText on first use, so InfinityShow and InfinityAdWatch call setText
	/// before they set isEnabled.
	/// </summary>
	UIButton m_InfinityContimue;

	// Use this for initialization
	void Start () {
        Instance = this;
    }
	
	void OnEnable()
	{
	}

	void Update()
	{
		if(bStartCount)
		{
			// Unscaled time keeps the countdown moving whatever Time.timeScale is while paused.
			_StartTime += Time.unscaledDeltaTime;

			// The label reads 3, then 2, then 1 over successive seconds, and after three seconds
			// the game resumes.
			if(_StartTime < 1)
			{
				_CountLabel.text = "3";
			} else if(_StartTime > 1 && _StartTime <= 2) {
				_CountLabel.text = "2";
			} else if(_StartTime > 2 && _StartTime <= 3) {
				_CountLabel.text = "1";
			} else if(_StartTime > 3) {
				bStartCount = false;
				Continue_Game();
			}
		}
	}

	void setText(bool _isAdWatch = false){
		if (m_InfinityContimue == null) {
			m_InfinityContimue = m_InfinityContinue_Ob.transform.FindChild ("Continue_Button").GetComponent<UIButton> ();
		}
		if (!_isAdWatch) {
			m_InfinityContinue.SetActive (true);
			m_Infinity_WatchAD.gameObject.SetActive (false);
			m_InfinityContinue_Info.gameObject.SetActive (true);
			m_InfinityContinue_Info.text = Locale.Get ("게임을 계속 하시겠습니까?");
			m_InfinityContinue_Warning.text = Locale.Get ("PauseInfo");
			m_Infinity_Quit.text = Locale.Get ("그만하기");
			m_Infinity_Continue.text = Locale.Get ("계속하기");
		} else {
			m_InfinityContinue.SetActive (false);
			m_InfinityContinue_Info.gameObject.SetActive (false);
			m_Infinity_WatchAD.gameObject.SetActive (true);
			m_Infinity_WatchAD.text = Locale.Get ("PauseAdRevival");
			m_Infinity_Quit.text = Locale.Get ("AdNoWatch");
			m_Infinity_Continue.text = Locale.Get ("AdWatch");
		}
	}

	public void InfinityShow()
	{
		gameObject.SetActive(true);
		m_InfinityPaush.SetActive (true);
		m_Continue.SetActive (false);
		setText (false);

		SetMapName();

		SetInfinityObj(false);

		bStartCount = false;
		_StartTime = 0f;
		_CountLabel.text = string.Empty;

		//Repair Check
		if(Config.m_InfinityTower[Config.Instance.wave].AdRevival == 1 && GameManager.Instance.AdAfterNextWave())
		{
			// An ad heal is granted only when this wave's table entry allows it and GameManager
			// agrees. Clearing AdRevival in the shared table stops the same entry from granting it
			// again.
			m_IsAdHeal = true;
			Config.m_InfinityTower[Config.Instance.wave].AdRevival = 0;
		}
		m_InfinityContimue.isEnabled = true;
	}

	public void InfinityAdWatch(){
		gameObject.SetActive(true);
		m_InfinityPaush.SetActive (true);
		m_Continue.SetActive (false);
		m_Infinity_WatchAD.gameObject.SetActive (true);
		SetInfinityObj(false);
		setText (true);
		SetMapName ();
		// The continue button is usable only when an ad video is ready.
		m_InfinityContimue.isEnabled = AdColonyAdManager.Instance.IsVideoAvailable;
	}

	public void InfinityADClose(){
		m_InfinityContinue.SetActive(false);
		m_InfinityPaush.SetActive(false);
		gameObject.SetActive (false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		SetObj(false);

		SetMapName();

		bStartCount = false;
		_StartTime = 0f;
		_CountLabel.text = string.Empty;
	}

	public void SetMapName()
	{
		if(GameMode.GameModeSet == 1) //서바이벌 모드
		{
			m_StageInfo_Label.text = Locale.Get("서바이벌");
		} else if(GameMode.GameModeSet == 2) { //무한의 탑
			m_PaushTitle.text = Locale.Get("무한의탑") + " " + Locale.Get("~Eachfloor", UI_InfinityTower_Lobby.Instance.EndFloor+1);
		} else {
			// There are ten stages per map, so wave 23 shows map 3, stage 24.
			int iStageIndex = Config.Instance.wave + 1;
			int iMapIndex = (Config.Instance.wave / 10) + 1;
			m_StageInfo_Label.text = Locale.Get("WorldMapName"+iMapIndex)  + " (" + iStageIndex + ")";
		}
	}

	public void SetBooster()
	{
		m_BoosterInfo.SetActive(false);

		if(StoreItemManager.Instance.m_UseingItem.Count > 0)
		{
			m_BoosterInfo.SetActive(true);
			m_BoosterItem.SetActive(true);

			for(int i=0; i<StoreItemManager.Instance.m_UseingItem.Count; i++)
			{
				// Only entries above zero get an icon; the template is active around the loop so
				// the clones start active.
				if((int)StoreItemManager.Instance.m_UseingItem[i] > 0)
				{
					GameObject Item  = NGUITools.AddChild(m_BoosterGrid.gameObject, m_BoosterItem);
					UISprite sp = Item.GetComponent<UISprite>();

					int iStoreItemId = (int)StoreItemManager.Instance.m_UseingItem[i];

					UIAtlasManager.Instance.SetBoosterIcon(sp, iStoreItemId);
				}
			}

			m_BoosterItem.SetActive(false);
			m_BoosterGrid.Reposition();
		}
	}

	void OnDisable()
	{
		// Tower mode keeps its booster icons across disables; other modes clear them.
		if(GameMode.GameModeSet != 2)
		{
			if(m_BoosterGrid.transform.childCount > 0)
			{
				GridClear();
			}
		}
	}

	public void GridClear()
	{
		// Destroy is deferred to the end of the frame, so childCount holds steady and the loop
		// reaches every child.
		for(int i=0; i<m_BoosterGrid.transform.childCount; i++)
		{
			Destroy(m_BoosterGrid.transform.GetChild(i).gameObject);
		}
	}

	public void SetObj(bool bSet)
	{
		m_Continue_Count.SetActive(bSet);
		if(bSet)
		{
			bStartCount = true;
			_CountLabel.text = "3";
			_StartTime = 0f;
		}

		m_Continue.SetActive(!bSet);
	}

	public void SetInfinityObj(bool bSet)
	{
		m_Continue_Count.SetActive(bSet);
		if (bSet) {
			bStartCount = true;
			_CountLabel.text = "3";
			_StartTime = 0f;
		}

		m_InfinityContinue_Ob.SetActive(!bSet);
	}

	public void Start_Continue_Game()
	{
		if(GameMode.GameModeSet == 2)
		{
			if(TimeScaleManager.Instance.IsGamePause)
			{
				// While paused in the tower, a player without an ad heal gets the countdown; with
				// one, the game resumes and advances to the next wave at once.
				if(!m_IsAdHeal)	{
					SetInfinityObj(true);
				} else {
					Continue_Game();
					if (GameMode.m_Mode == GameMode.eMode.SmashRound) {
						GameManager.Instance.m_IsGameStart = true;
					}
					GameManager.Instance.IsNextWave (true);
				}
			}else if(AdColonyAdManager.Instance.IsVideoAvailable) {
				UIManager.ShowWaitMessage(true, false);

				AdColonyAdManager.Instance.ShowRevivalVideoAd(delegate(bool isOk) {

					Debug.Log("ShowRevivalVideoAd : " + isOk);

					UIManager.ShowWaitMessage(false, false);

					if(isOk)
					{
						gameObject.SetActive(false);
						m_InfinityPaush.gameObject.SetActive(false);
						GameManager.Instance.StartRevival(1.0f, false, false);

						if (GameMode.m_Mode == GameMode.eMode.SmashRound) {
							GameManager.Instance.m_IsGameStart = true;
						}
						GameManager.Instance.IsNextWave (true);
					}

					AdColonyAdManager.Instance.Init();
				});
			}
		} else {
			SetObj(true);
		}
	}

	public void Continue_Game()
	{
		// Clears the ad-heal grant so it is used only once.
		m_IsAdHeal = false;
		TimeScaleManager.Instance.IsGamePause = false;
		if(GameMode.GameModeSet == 2)
		{
			m_InfinityPaush.SetActive(false);
			gameObject.SetActive (false);
		} else 
		gameObject.SetActive (false);
	}
}
