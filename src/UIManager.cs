/*
 * Drives the main screen as a scene-wide singleton. It switches the lobby, world map, store and
 * result panels on and off, starts stage, survival and tower runs through GameManager, and routes
 * the Escape key to pause, closing the topmost popup, or the quit dialog. On start it loads the
 * game scene additively in a coroutine. Once both that load and the login are done, it replays
 * requests that were queued while offline. Limited packages are matched against level rules from
 * the shop tables, and Update redraws their countdown icon while Timecheck says it is active.
 * Upgrade gauges are built from per-stance cumulative point thresholds, and ads are prepared in
 * Awake and shown after results.
 */
using GooglePlayGames;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The static accessors below read Instance, which Awake assigns, so they throw a
/// NullReferenceException if used before this component has awoken.
/// </summary>
public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Chooses which game the shared store panel leads into. CheckForGameStart maps Stage to mode
	/// 0, InfinityTower to mode 2 and anything else to mode 1, the same GameModeSet values tested
	/// throughout this class.
	/// </summary>
	public enum eStoreType 
	{
		Stage,
		Survival,
		InfinityTower
	}
	
    /// <summary>
    /// Here only StartIconActive and _endTime are read. Update keeps the countdown icon running
    /// while StartIconActive is true, and LimitTimeIcon counts down to _endTime.
    /// </summary>
    public struct LimitTime
    {
        public DateTime CloseTime;
        public DateTime NowTime;
        public bool StartIconActive;
        public DateTime _endTime;
    }
	
	public static UIManager Instance;
	/// <summary>
	/// Timecheck is a struct, so writes such as Timecheck.StartIconActive = false change this field
	/// in place; copying it into a local first would change only the copy.
	/// </summary>
	public LimitTime Timecheck = new LimitTime();
	
    /// <summary>
    /// Forwards to GameManager, so it is only usable once GameManager.Instance exists; ShowInGameUI
    /// checks it for null before touching the hero.
    /// </summary>
    public Hero m_Hero {
        get { return GameManager.Instance.m_Hero; }
    }
	
	public static UI_Popup PopupDialog
	{
		get { return Instance.m_Popup; }
	}
	
	public static UI_Popup PopupRevival
	{
		get { return Instance.m_PopupRevival; }
	}
	
	public static UI_Popup EXIT_Popup
	{
		get { return Instance.m_EXIT_Popup; }
	}
	
	public static UIItemInfo PopupItemInfo
	{
		get { return Instance.m_ItemPopup; }
	}
	
	public static UIUserDetailInfo PopupUserInfo
	{
		get { return Instance.m_UserPopup; }
	}
	
	public bool m_bProgressValueFlag_TheOne = false;
	
	bool m_bProgressValueFlag_OverKill = false;
	
	public UI_Popup m_Popup;
	public UI_Popup m_EXIT_Popup;
	public UI_Popup m_PopupRevival;
    public UIItemInfo m_ItemPopup;
    public UIUserDetailInfo m_UserPopup;
    public UIAttendCheck m_AttendCheck;
    public UI_Mission m_Mission;
    public UICashShop m_CashStore;
    public UI_SkillStore m_SkillStore;
    public UILoading m_WaitPopup;
    public UI_TotalRank m_TotalRank;

    public GameObject m_UIRoot;
    public GameObject m_Lobby_BG;
    public GameObject m_Lobby;
    public GameObject m_Lobby_Menu;

    public GameObject m_Lobby_GameStore;
    public UIButton m_Lobby_GameStore_StartButton;
    public GameObject m_Lobby_Ranking;
    public GameObject m_Lobby_CharSkillTrea;
    public GameObject m_Lobby_WorldMap;
    public GameObject m_UIResult;
    public GameObject m_UISkillStore;
    public GameObject m_UIPresent;

    public GameObject m_Levelup_Popup;
    public GameObject m_ItemInfoPopup;
    public GameObject m_Complete;
    public GameObject m_BM_Enchant_Popup;

    public GameObject m_UIStartBtn;
    public UI_InGame_Pause m_InGame_Pause;

    public GameObject m_EnemyPanelPrefab;
    public Transform m_EnemyPanelRoot;

    public GameObject m_InGameUI;
    public GameObject m_InGame_HUD;
	public GameObject m_bannerAd;
    public GameObject m_SpecialPopup;
    public GameObject m_DailyEventPopup;
    public GameObject m_UIImageNotice;
    public GameObject m_Lobby_Friend;

    public GameObject m_Lobby_Stance;

    bool m_bMapStart = false;
    /// <summary>
    /// Stage or floor index for the next GameStart. OpenShop sets it, NextStageStart increments it
    /// before restarting, and CheckForGameStart stores it as the last stage in stage mode.
    /// </summary>
    public int m_iMapStart = 1;
    public int m_iBGMapNum = 0;
    public GameObject m_reporter;

    public eStoreType m_StoreType = eStoreType.Stage;

    public GameObject m_InfinityButton;
    public GameObject m_OldButton;

    public GameObject m_InfinityTowerItemShop;

    public GameObject m_InfinityResult;

    public bool m_TestInfinity = false;

    public GameObject m_PackgePopup;

    public GameObject m_LimitPackageIcon;
    public UILabel m_LimitedTime;
    public UILabel m_LimitPackageIcon_Label;

    public GameObject m_LimitCloseNotice;
    public UILabel m_LimitCloseNotice_Label;
    public UILabel m_LimitOK_Label;
    public UILabel m_LimitCancel_Label;

    /// <summary>
    /// Set when the package is opened from the countdown icon. PopupCloseOK skips the server time
    /// update while this is set, then clears it.
    /// </summary>
    public bool m_LimitPackageIconClickCheck;
    /// <summary>
    /// True once GameLodingPackageIconCheck finds that the first qualifying package already has a
    /// count above zero. It then blocks OpenPackagePopup and stops Update from drawing the
    /// countdown.
    /// </summary>
    public bool m_LimitpackageBuyCheck = false;

    /// <summary>
    /// Both are looked up by child path in SetUIStart, which shows exactly one of them depending on
    /// the client version.
    /// </summary>
    GameObject m_OldEnchantPopup;
    GameObject m_NewEnchantPopup;

    public GameObject m_BanelEnchantTap;

    void Awake()
    {
        Instance = this;

        // Ads are preloaded only for builds without IsDRARINIX and for players who are not ad-free;
        // Result_OK applies the same two checks before showing an interstitial.
        if (GameInfo.IsDRARINIX == false)
        {
            if (PlayerInfo.Instance.isAdFree == false)
            {
                PreloadAd();
            }		
        }

        // The reporter object is shown only for user codes of 3 and above and hidden for everyone
        // else.
        if (PlayerInfo.Instance.m_UserCode >= 3)
        {
            m_reporter.SetActive(true);
        }
        else
        {
            m_reporter.SetActive(false);
        }

        // The enchant-tab banner starts hidden; EnchantTapPreloadAd shows it when the enchant
        // popup opens.
        m_BanelEnchantTap.SetActive(false);
    }

    /// <summary>
    /// Set at the end of LoadLevel. CheckForGameStart waits on it, and the login callback in
    /// HideUIUntilLoadingCompleted replays offline packets only if it is already true. LoadLevel
    /// starts that replay itself when the player is already logged in.
    /// </summary>
    public bool m_SceneLoad = false;
    bool m_StartBar;
    /// <summary>
    /// Shows the loading popup with its info part, waits two seconds, then loads the game scene
    /// additively so the lobby objects stay. Yielding the AsyncOperation means the code after it
    /// runs only once loading has finished.
    /// </summary>
    IEnumerator LoadLevel()
    {
        ShowWaitMessage(true, true);
        yield return new WaitForSeconds(2);

        // Low background priority spreads the async load over more frames, which keeps the lobby
        // responsive while the scene loads.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        AsyncOperation async = Application.LoadLevelAdditiveAsync("GameScene01_test2");
        async.priority = 100;

        yield return async;

        if (PlayerInfo.Instance.m_bIsLogined)
        {
            ShowWaitMessage(false, false);
            StartCoroutine(ProcessOfflinePacket());
        }
        m_SceneLoad = true;
    }

    /// <summary>
    /// There are three entry paths. A guest loads config and game info locally and goes straight
    /// into a survival run through UI_GameStart3, which waits for the scene first. A logged-in
    /// player gets the lobby, the notices and the limited package offer. Anyone else gets the lobby
    /// built behind the wait popup until data has loaded and login completes.
    /// </summary>
    void Start()
    {
        StartCoroutine(LoadLevel());

        if (PlayerInfo.Instance.IsGuest)
        {
            Config.Load();
            GameInfo.Load();
            SetStoreType_Survival();
            UI_GameStart3();
        }
        else if (PlayerInfo.Instance.m_bIsLogined)
        {
            SetUIStart();

            SetNoticePopup();
            OpenPackagePopup();
        }
        else
        {
            StartCoroutine(HideUIUntilLoadingCompleted());
        }

        if (GameInfo.IsDRARINIX == false)
        {
            // Skipped when IsDRARINIX is set, as the ad preload in Awake is.
            m_TotalRank.UpdateLeaderboardRankAll();
		}
	}

    void OnEnable()
    {
        
    }

    /// <summary>
    /// Mode 2 must be set before the tower item shop opens, because Pause_Game, Quit_Game and
    /// SetUIobj branch on GameModeSet == 2.
    /// </summary>
    public void InfinityTowerStartGame()
    {
        GameMode.GameModeSet = 2;
        m_InfinityTowerItemShop.SetActive(true);
    }

    /// <summary>
    /// First refreshes m_LimitpackageBuyCheck and packageIndex through GameLodingPackageIconCheck.
    /// It then does nothing on clients below 4.5 or when that package was already bought. Every
    /// shop item that has a limited-package entry and passes CheckLimitedPackage fills and shows
    /// the same popup, so with several matches the last one in shop order is the one displayed.
    /// </summary>
    public void OpenPackagePopup()
    {
        GameLodingPackageIconCheck();

        if (GameInfo.ClientVersion < GameInfo.VersionInfinityTower)
        {
            return;
        }

        if (m_LimitpackageBuyCheck == true)
        {
            return;
        }

        int check = 0;
        
        foreach (var i in GameInfo.m_ShopInfoTable)
        {
            if (GameInfo.m_LimitedPackageTable.ContainsKey(i.itemID))
            {
                if (CheckLimitedPackage(i.itemID))
                {
                    // Hides the close-confirmation notice so it is not left open under a freshly
                    // opened package popup.
                    if (m_LimitCloseNotice.activeSelf == true)
                    {
                        m_LimitCloseNotice.SetActive(false);
                    }

                    m_PackgePopup.transform.GetComponent<UICashPackagePopup>().Set(i);
                    m_PackgePopup.SetActive(true);

                    check++;
                }
            }                                    
        }

        // When no package qualifies, the countdown flag and icon are turned off, so Update stops
        // redrawing the timer.
        if (check <= 0)
        {
            Timecheck.StartIconActive = false;
            m_LimitPackageIcon.SetActive(false);
        }           
        
    }

    public void LimitedPackageIconClick()
    {
        m_LimitPackageIconClickCheck = true;
    }

    /// <summary>
    /// Closing the package popup does not dismiss it outright. It swaps in a confirmation notice
    /// whose labels are localized again each time; PopupCloseOK handles its confirm button.
    /// </summary>
    public void LimitPackageClose()
    {
        m_PackgePopup.SetActive(false);
        m_LimitCloseNotice.SetActive(true);

        m_LimitCancel_Label.text = Locale.Get("취소");
        m_LimitOK_Label.text = Locale.Get("확인");
        m_LimitCloseNotice_Label.text = Locale.Get("LimitedClosePopupNotice");
    }

    /// <summary>
    /// Item id of the package last found to qualify. CheckLimitedPackage and
    /// GameLodingPackageIconCheck write it, and PopupCloseOK sends it with the package time update.
    /// </summary>
    public int packageIndex = 0;
    /// <summary>
    /// Each limited-package entry has two conditions, Type1 and Type2, and the dictionary is keyed
    /// by TypeValue1 and TypeValue2. With different keys, both conditions must pass. With equal
    /// keys, Type1 is checked and Type2 only when Type1 failed, overwriting the same entry, so
    /// either one passing is enough. The index must exist in m_LimitedPackageTable, which both
    /// callers check with ContainsKey.
    /// </summary>
    public bool CheckLimitedPackage(int index)
    {
        Dictionary<int, bool> boolValue = new Dictionary<int, bool>();
        boolValue.Add(GameInfo.m_LimitedPackageTable[index].TypeValue1, false);

        boolValue[GameInfo.m_LimitedPackageTable[index].TypeValue1] = Sub_CheckLimitedPackage(GameInfo.m_LimitedPackageTable[index].Type1, index);

        if (boolValue.ContainsKey(GameInfo.m_LimitedPackageTable[index].TypeValue2) == false)
        {
            boolValue.Add(GameInfo.m_LimitedPackageTable[index].TypeValue2, false);
            boolValue[GameInfo.m_LimitedPackageTable[index].TypeValue2] = Sub_CheckLimitedPackage(GameInfo.m_LimitedPackageTable[index].Type2, index);
        }
        else
        {
            if (boolValue[GameInfo.m_LimitedPackageTable[index].TypeValue1] == false)
            {
                boolValue[GameInfo.m_LimitedPackageTable[index].TypeValue2] = Sub_CheckLimitedPackage(GameInfo.m_LimitedPackageTable[index].Type2, index);
            }
        }

        // This local shadows the field. The field is written only after every stored result is
        // true, so a failed check leaves the previous packageIndex unchanged.
        int packageIndex = 0;

        foreach (var k in boolValue)
        {
            if (k.Value == false)
            {
                return false;
            }
            else
            {
                packageIndex = index;               
            }
        }

        this.packageIndex = packageIndex;
        return true;
    }

    /// <summary>
    /// MaxLevel passes when the player's level is at most Value1, and MinLevel when it is at least
    /// Value1. LevelUp passes when the level is a multiple of Value2; for example, Value2 = 5
    /// passes at levels 5, 10 and 15. Any other type string returns false.
    /// </summary>
    bool Sub_CheckLimitedPackage(string str, int index = 0)
    {
        switch(str)
        {
            case "MaxLevel":
                if (GameInfo.m_LimitedPackageTable[index].Value1 >= PlayerInfo.Instance.m_Level)
                {
                    return true;
                }
                break;

            case "MinLevel":
                if (GameInfo.m_LimitedPackageTable[index].Value1 <= PlayerInfo.Instance.m_Level)
                {                    
                    return true;
                }
                break;

            case "LevelUp":
                if (PlayerInfo.Instance.m_Level % GameInfo.m_LimitedPackageTable[index].Value2 == 0)
                {
                    return true;
                }
                break;    
        }

        return false;
    }

    /// <summary>
    /// Confirming the close notice leaves the package reachable through the countdown icon. Unless
    /// the popup was reached from that icon, the server is asked to record the time for
    /// packageIndex, and the countdown is drawn once on success. Later frames redraw it from Update
    /// only while Timecheck.StartIconActive is true.
    /// </summary>
    public void PopupCloseOK()
    {       
        m_LimitCloseNotice.SetActive(false);
        m_LimitPackageIcon.SetActive(true);
        m_LimitPackageIcon_Label.text = Locale.Get("LimitedPackage");

        if (m_LimitPackageIconClickCheck == false)
        {
            PlayerInfo.Instance.LimitPackageItemTimeUpdate(packageIndex, (packet, success) => {
                if (success)
                {
                    LimitTimeIcon();
                }                                   
            });           
        }

        m_LimitPackageIconClickCheck = false;
    }
    
    /// <summary>
    /// Counts down from the device clock to Timecheck._endTime. At or past the end, the icon and
    /// its flag are turned off. Otherwise the Minutes and Seconds parts are shown, and the four
    /// branches pad each to two digits: 4 min 7 s gives 04:07, and 12 min 30 s gives 12:30.
    /// </summary>
    public void LimitTimeIcon()
    {        
        TimeSpan leftTime = Timecheck._endTime - DateTime.Now;

        if (leftTime.TotalHours <= 0)
        {
            m_LimitPackageIcon.SetActive(false);
            Timecheck.StartIconActive = false;
        }
        else
        {
            int leftMinutes = leftTime.Minutes;
            int leftSeconds = leftTime.Seconds;

            if (leftMinutes < 10 && leftSeconds < 10)
            {
                m_LimitedTime.text = String.Format("0{0}:0{1}", leftMinutes, leftSeconds);
            }
            else if(leftMinutes < 10 && leftSeconds >= 10)
            {
                m_LimitedTime.text = String.Format("0{0}:{1}", leftMinutes, leftSeconds);
            }
            else if (leftMinutes >= 10 && leftSeconds < 10)
            {
                m_LimitedTime.text = String.Format("{0}:0{1}", leftMinutes, leftSeconds);
            }
            else
            {
                m_LimitedTime.text = String.Format("{0}:{1}", leftMinutes, leftSeconds);
            }            
        }            
    }

    /// <summary>
    /// Only selects the package tab; unlike OpenCashShop_Package, it does not call Init.
    /// </summary>
    public void LimitedPackageCanBuy()
    {
        m_CashStore.eShopType = UICashShop.eType.Package;
    }

    /// <summary>
    /// Examines only the first shop item, in table order, that has a limited-package entry and
    /// passes CheckLimitedPackage, then stops. A count above zero marks it as bought. Otherwise its
    /// id becomes packageIndex and the bought flag is cleared. When nothing qualifies, both fields
    /// keep their earlier values.
    /// </summary>
    public void GameLodingPackageIconCheck()
    {
        foreach (var i in GameInfo.m_ShopInfoTable)
        {
            if (GameInfo.m_LimitedPackageTable.ContainsKey(i.itemID))
            {
                if (CheckLimitedPackage(i.itemID))
                {
                    if (i.count > 0)
                    {
                        m_LimitpackageBuyCheck = true;
                    }
                    else
                    {
                        packageIndex = i.itemID;
                        m_LimitpackageBuyCheck = false;
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// The last entry in ListEscControll is treated as the topmost, so repeated Escape presses
    /// close popups in reverse order of registration. It returns false when nothing is registered,
    /// so the caller can fall back to the quit dialog.
    /// </summary>
    bool UIEscUnitUse()
    {
        if (UIEscUnit.ListEscControll.Count > 0)
        {
            UIEscUnit epu = UIEscUnit.ListEscControll[UIEscUnit.ListEscControll.Count - 1];
            epu.Use();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// While the tutorial is running, Escape only closes the topmost popup. During a run it pauses.
    /// In the lobby it closes a popup, or opens the quit dialog when there is none to close and the
    /// lobby is visible.
    /// </summary>
    public void Update()
    {		
		if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (TutorialUICustom.Instance.IsDone() == true)
            {
			    if (GameManager.Instance.m_IsGameStart == true)
			    {
                    Pause_Game();
                }
			    else
			    {
				    if (!UIEscUnitUse() && m_Lobby.activeInHierarchy == true)
                    {
                        Exit_Game();
                    }
			    }
            }
            else
            {                            
                UIEscUnitUse();
            }
		}

		// Re-enables the store start button once the store is closed, so the disabled state
		// OpenShop sets for a locked stage does not carry over to the next opening.
		if(m_Lobby_GameStore.activeSelf == false && m_Lobby_GameStore_StartButton.isEnabled == false)
		{
			m_Lobby_GameStore_StartButton.isEnabled = true;
		}

        // The countdown is redrawn every frame on 4.5+ clients while the icon is active and the
        // package has not been bought.
        if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
        {
            if (Timecheck.StartIconActive == true && m_LimitpackageBuyCheck == false)
            {
                if (m_LimitPackageIcon.activeSelf == false)
                {
                    m_LimitPackageIcon.SetActive(true);
                }
                LimitTimeIcon();
            }
        }

        AchieveManager.SendAchieveProgress();
    }
		
	/// <summary>
	/// Survival (mode 1) qualifies once TotalKillCount reaches survivalKillCountForAd. Stage (mode
	/// 0) qualifies on every stageCountForAd-th start; with a value of 3, starts 3, 6 and 9
	/// qualify. GameStart raises stagePlayCount, so the count already includes the run that just
	/// ended when Result_OK asks. Tower mode never qualifies here.
	/// </summary>
	public bool shouldShowInterstitialAd
	{
        get
        {
			if( GameMode.GameModeSet == 1
				&& GameManager.Instance.TotalKillCount >= Config.Instance.survivalKillCountForAd )
			{
                return true;
			}
			
            return GameMode.GameModeSet == 0
                && stagePlayCount % Config.Instance.stageCountForAd == 0;
        }
	}
	
	private int stagePlayCount = 0;

    public bool blindMode = false;
	/// <summary>
	/// Clears blindMode, which only SetStoreType_Survival2 sets.
	/// </summary>
	public void SetStoreType_Stage()
    {
        blindMode = false;
		m_StoreType = eStoreType.Stage;
		m_Lobby_WorldMap.SetActive( true );
    }

	/// <summary>
	/// Survival needs the network, so offline this only shows the offline popup and leaves the
	/// store closed. Online it opens the store in survival mode and hides the lobby character's
	/// start buttons.
	/// </summary>
	public void SetStoreType_Survival()
    {
        if (PlayerInfo.Instance.IsOffLine)
        {
            PopupDialog.ShowOfflinePopup();
            return;
        }

        blindMode = false;
		m_StoreType= eStoreType.Survival;
		m_Lobby_GameStore.SetActive( true );
        UI_OPMainLobby_Character.Instance.m_StartBtns.SetActive(false);
    }

    /// <summary>
    /// Unlike SetStoreType_Survival, this has no offline check. It also sets blindMode and switches
    /// the music to the select track.
    /// </summary>
    public void SetStoreType_Survival2()
    {
        blindMode = true;
        m_StoreType = eStoreType.Survival;
        m_Lobby_GameStore.SetActive(true);
        BGMManager.Instance.SetBGM("select", false);
    }

    public void StoreBack()
	{
	    m_Lobby_GameStore.SetActive( false );
	}

	
	/// <summary>
	/// The popup is activated before its fields are set. _Icon true gives the check icon and false
	/// the alert icon, and SetLable then applies the word and icon.
	/// </summary>
	public void OpenCompletePopUp( string _Word, bool _Icon = true )
	{
		m_Complete.SetActive( true );
		UI_Complete t_Complete = m_Complete.GetComponent<UI_Complete>();
		t_Complete.m_Word = _Word;
		t_Complete.m_IconType = UI_Complete.eIconType.Check;
		if( _Icon == false )
			t_Complete.m_IconType = UI_Complete.eIconType.Alert;
		t_Complete.SetLable();
	}
	
	/// <summary>
	/// On confirm, signs out of Google Play Games only when authenticated. It then clears player
	/// and achievement state and returns to the splash scene. The cast requires Social.Active to be
	/// the PlayGamesPlatform.
	/// </summary>
	public void LogOut()
    {
		PopupDialog.OpenTwoBtnPopup( Locale.Get("~Logout"), (bool bOk) =>{	
			if(bOk)
			{
                if (Social.localUser.authenticated)
                {
                    ((PlayGamesPlatform)Social.Active).SignOut();
                }

                PlayerInfo.Instance.Reset ();
                AchieveManager.Reset();
                Application.LoadLevel ("SplashScene01");
			}
		});
	}

	public void Tutorial_UIStance_Out ()
	{
		m_ItemInfoPopup.SetActive (false);
	}
	
	/// <summary>
	/// On 4.5+ clients, the enchant-tab banner ad is shown together with this popup and hidden when
	/// the popup closes.
	/// </summary>
	public void Open_BM_Enchant_Popup( bool bSet )
    {
		m_BM_Enchant_Popup.SetActive( bSet );

        if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
        {
            if (bSet)
            {
                EnchantTapPreloadAd();
            }
            else
            {
                DestroyTapTest();
            }
        }
	}
	
	public void Open_ServiceCenter()
    {
		Application.OpenURL( "http://www.naver.com/" );
	}
	
	/// <summary>
	/// Online, this opens the cash or money tab that matches the missing currency. The
	/// lack-of-funds message opens in every case, offline included.
	/// </summary>
	public void Open_GoldShop( GameInfo.PriceType currPriceType )
    {
        if (PlayerInfo.Instance.IsOnLine)
        {
            if (currPriceType == GameInfo.PriceType.Cash)
            {
                OpenCashShop_Cash();
            }
            else
            {
                OpenCashShop_Money();
            }
        }

		string t_word = string.Empty;
		if( currPriceType == GameInfo.PriceType.Cash )
			t_word = Locale.Get( "LackOfCash" );
		else
			t_word = Locale.Get( "LackOfMoney" );

		OpenCompletePopUp( t_word, true );
	}
	
	public void CheckTut()
	{
		TutorialUICustom.Instance.CheckTut();
	}
	
	/// <summary>
	/// Hiding the in-game UI also ends any running bonus and resets the hero to full life from the
	/// player's stats, so SetUIStart and Result_OK leave the hero ready for the next run. The guide
	/// follows visibility only when m_InGameUI is assigned.
	/// </summary>
	public void ShowInGameUI(bool bShow)
	{
		if(m_InGameUI != null)
		{
			m_InGameUI.SetActive(bShow);	

            UIGuide.Instance.SetVisible(bShow);
		}

		if(!bShow && m_Hero != null)
		{
            BonusManager.Instance.EndBonus();
            m_Hero.Init(PlayerInfo.Instance.m_Stat.m_fLife, false);
		}
	}
	
	public void OpenCashShop_Money()
	{
		m_CashStore.eShopType = UICashShop.eType.Money;
        m_CashStore.Init();
	}
	
	public void OpenCashShop_Cash()
	{
		m_CashStore.eShopType = UICashShop.eType.Cash;
        m_CashStore.Init();
	}

    /// <summary>
    /// The stamina tab is available only online; offline this returns without opening anything.
    /// </summary>
    public void OpenCashShop_Noodles()
    {
        if (PlayerInfo.Instance.IsOnLine == false)
            return;

        m_CashStore.eShopType = UICashShop.eType.Stamina;
        m_CashStore.Init();
    }

    public void OpenCashShop_Package()
    {
        m_CashStore.eShopType = UICashShop.eType.Package;
        m_CashStore.Init();
    }

    public void OpenCashShop_Special()
    {
        m_CashStore.eShopType = UICashShop.eType.Special;
        m_CashStore.Init();
    }

    /// <summary>
    /// The sign-out check is armed before the external Play Games screen opens, because the player
    /// can sign out there. OnApplicationPause consumes it when the app resumes.
    /// </summary>
    public void OpenGPGLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            m_bCheckSocialSignOut = true;
            Social.ShowLeaderboardUI();
        }
    }

    public void OpenGPGAchievements()
    {
        if (Social.localUser.authenticated)
        {
            m_bCheckSocialSignOut = true;
            Social.ShowAchievementsUI();
        }       
    }

    /// <summary>
    /// Resets the scroll position of the scroll view above the grid, and does nothing when the grid
    /// has no scroll view.
    /// </summary>
    public void UIGridResetPosition(UIGrid _Grid)
    {
        UIScrollView t_ScrollView = _Grid.GetComponentInParent<UIScrollView>();
        if (t_ScrollView != null)
        {
            t_ScrollView.ResetPosition();
        }
    }

    public void SetSpecialPopup()
    {
        m_SpecialPopup.SetActive(true);
    }

    public void SetDailyEventPopup()
    {
        m_DailyEventPopup.SetActive(true);
    }

    /// <summary>
    /// Replays queued requests one at a time, in queue order. Each one is removed before it is
    /// sent, so a failed request is logged but not retried. Requests queued offline carry a userID
    /// of -1 in their JSON, and the text replacement inserts the real id; for player 1234,
    /// "userID":-1 becomes "userID":1234. Afterwards, item and temp1 data are refreshed and the
    /// player is saved. It does nothing when offline or when the queue is empty.
    /// </summary>
    IEnumerator ProcessOfflinePacket()
    {
        if (PlayerInfo.Instance.IsOnLine && PlayerInfo.Instance.m_OfflinePackets.Count > 0)
        {
            ShowWaitMessage(true, false);

            while (PlayerInfo.Instance.m_OfflinePackets.Count > 0)
            {
                HttpNetwork.Packet packet = PlayerInfo.Instance.m_OfflinePackets[0];
                PlayerInfo.Instance.m_OfflinePackets.RemoveAt(0);

                // The cast requires the queued body to be JSON text; any other object type would
                // throw here.
                string sendJson = (string)packet.GetSendingObject();
                packet.objectToSend = sendJson.Replace("\"userID\":-1", "\"userID\":" + PlayerInfo.Instance.m_PlayerID.ToString());
                Util.DebugLog("OfflinePacket - url:" + packet.m_url + "\nJSON:" + packet.GetSendingObject());

                // The request is rebuilt because objectToSend has just changed and the request to
                // send must carry the new body.
                packet.RebuildWWW();
                WWW www = packet.GetWWW();
                yield return www;

                Util.DebugLog("OfflineRequest - URL:" + www.url + " Error : " + www.error);
            }

            PlayerInfo.Instance.RefreshInfo(UIAtlasManager.eType.Item);
            PlayerInfo.Instance.RefreshInfo(UIAtlasManager.eType.temp1);
            PlayerInfo.Save();

            ShowWaitMessage(false, false);
        }
    }

    /// <summary>
    /// Sending the app to the background during a run pauses it, except during the in-game tutorial
    /// stage. On resume after a leaderboard or achievements screen, the flag is consumed and
    /// sign-out polling starts.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
        if (bPause)
        {
            if(GameManager.Instance != null && GameManager.Instance.m_IsGameStart && !TutorialUICustom.Instance.m_bInGameStage)
            {
                Pause_Game();
            }            
        }
        else
        {
            if(m_bCheckSocialSignOut)
            {
                m_bCheckSocialSignOut = false;
                m_fCheckSignOutTime = 0f;
                StartCoroutine(CheckGoogleSignOut());
            }
        }
    }

    bool m_bCheckSocialSignOut = false;
    float m_fCheckSignOutTime = 0f;
    /// <summary>
    /// Checks authentication once per fixed update. If the player signed out in the external
    /// screen, it clears player and achievement state and loads the splash scene, as LogOut does.
    /// The timer is reset when the loop ends.
    /// </summary>
    IEnumerator CheckGoogleSignOut()
    {
        while(m_fCheckSignOutTime < 1f)
        {
            m_fCheckSignOutTime += Time.unscaledDeltaTime;
            yield return new WaitForFixedUpdate();
            if(!Social.localUser.authenticated)
            {
                PlayerInfo.Instance.Reset();
                AchieveManager.Reset();
                Application.LoadLevel("SplashScene01");
                break;
            }
        }
        m_fCheckSignOutTime = 0f;
    }

    public static void ShowWaitMessage(bool bShow, bool bShowItem = false)
    {
        // A no-op before Awake sets Instance. bShowItem true shows the info part of the loading
        // popup, and false shows only the loading image.
        if (Instance != null)
        {
            // 랜덤 텍스트 로딩은 옵션이다. 따라서 이미지만 로딩, 텍스트도 갱신해준다.
            Instance.m_WaitPopup.gameObject.SetActive(bShow);
            Instance.m_WaitPopup.StartLoadingTexture(bShowItem);
            Instance.m_WaitPopup.m_InfoObj.SetActive(bShowItem);
            Instance.m_WaitPopup.m_OnlyLoadingObj.SetActive(!bShowItem);
        }
    }

    /// <summary>
    /// Covers a returning player who is not yet logged in. It loads config and game info, builds
    /// the lobby behind the wait popup, then polls each fixed update until player data has loaded.
    /// It then logs in once with the stored id and password and leaves the loop. On success, skills
    /// load, the wait popup closes and offline packets replay if the scene is already loaded, and
    /// notices and the limited package offer show. On failure, it returns to the splash scene.
    /// </summary>
    IEnumerator HideUIUntilLoadingCompleted()
    {
        Config.Load();
        GameInfo.Load();

        ShowWaitMessage(true, true);

        SetUIStart();
        
        while(true)
        {
            if(PlayerInfo.Instance.IsDataLoaded())
            {
                PlayerInfo.Instance.Login(PlayerInfo.Instance.m_LoginID, PlayerInfo.Instance.m_LoginPW, (packet, success) =>
                {
                    if (success) {
                        SkillManager.Load ();

                        if (m_SceneLoad)
                        {
                            ShowWaitMessage(false, false);
                            StartCoroutine(ProcessOfflinePacket());
                        }

                        SetNoticePopup();
                        OpenPackagePopup();
                    } else {
                        Application.LoadLevel ("SplashScene01");
                    }
                });
                break;
            }
            yield return new WaitForFixedUpdate();
        }
    }	
	
	/// <summary>
	/// Ignored until the tutorial is done. If the pause panel is already open, Escape closes the
	/// topmost popup instead. Other modes show the normal pause panel and end the splat effect.
	/// </summary>
	public void Pause_Game()
	{
        if(TutorialUICustom.Instance.IsDone() == false)
            return;

        if (m_InGame_Pause.gameObject.activeInHierarchy)
        {
            UIEscUnitUse();
        }
        else
        { 
            // In tower mode, the tower pause panel opens directly when AdAfterNextWave is false.
            // Otherwise it opens only when the current wave's AdRevival is 0 or
            // m_isInfinityTowerAd is set, and that flag is cleared. In any other case nothing is
            // paused.
            if (GameMode.GameModeSet == 2)
            {
                if (GameManager.Instance.AdAfterNextWave() == false)
                {
                    m_InGame_Pause.InfinityShow();
                    TimeScaleManager.Instance.IsGamePause = true;
                }
                else
                {
                    if (Config.m_InfinityTower[Config.Instance.wave].AdRevival == 0 || GameManager.Instance.m_isInfinityTowerAd == true)
                    {
                        GameManager.Instance.m_isInfinityTowerAd = false;
                        m_InGame_Pause.InfinityShow();
                        TimeScaleManager.Instance.IsGamePause = true;
                    }
                }
            }
            else
            {
                m_InGame_Pause.Show();
                UIEffect.Instance.EndSplat();
                TimeScaleManager.Instance.IsGamePause = true;
            }			 
        }      
    }

    /// <summary>
    /// Cancelling the quit dialog unpauses time, since the dialog can be reached while paused.
    /// </summary>
    public void Exit_Game()
    {
        UIEffect.Instance.EndSplat();
        EXIT_Popup.OpenTwoBtnPopup(Locale.Get("~AppQuit"), (bool bOk) =>
        {
            if (bOk)
            { 
                Application.Quit();
            }
            else
            {
                TimeScaleManager.Instance.IsGamePause = false;
            }
        });
    }

    public void Continue_Game()
    {
        m_InGame_Pause.gameObject.SetActive(false);
        TimeScaleManager.Instance.IsGamePause = false;
    }

    /// <summary>
    /// Ends the run as a loss with GameQuit set, which makes SetUIobj("EndGame") skip the result
    /// request and go straight to Result_OK. In tower mode on 4.5+, if the game is not paused, the
    /// button instead closes the ad panel and moves to the next wave. Stage and survival also hide
    /// the enchant popup, which the tower branch does not.
    /// </summary>
    public void Quit_Game()
    {
        if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
        {
            if (GameMode.GameModeSet == 2)
            {
                if (TimeScaleManager.Instance.IsGamePause == false)
                {
                    m_InGame_Pause.InfinityADClose();
                    m_InGame_Pause.gameObject.SetActive(false);
                    GameManager.Instance.IsNextWave(true);
                }
                else
                {
                    GameManager.Instance.m_fTranValue = 0f;
                    m_Hero.RestoreFriendCharacter();
                    m_InGame_Pause.gameObject.SetActive(false);
                    GameManager.Instance.GameQuit = true;
                    GameManager.Instance.GameEnd(false);
                }
            }
            else
            {
                GameManager.Instance.m_fTranValue = 0f;
                m_Hero.RestoreFriendCharacter();
                m_InGame_Pause.gameObject.SetActive(false);
                GameManager.Instance.GameQuit = true;
                GameManager.Instance.GameEnd(false);
                Open_BM_Enchant_Popup(false);
            }
        }
        else
        {
            GameManager.Instance.m_fTranValue = 0f;
            m_Hero.RestoreFriendCharacter();
            m_InGame_Pause.gameObject.SetActive(false);
            GameManager.Instance.GameQuit = true;
            GameManager.Instance.GameEnd(false);
            Open_BM_Enchant_Popup(false);
        }
    }
	
    /// <summary>
    /// The start button is enabled only when iNum equals lockStage; for example, lockStage 5 with
    /// iNum 3 opens the store with it disabled. Update re-enables it once the store is closed
    /// again.
    /// </summary>
    public void OpenShop(bool bSet, int iNum, int lockStage)
    {
        if (lockStage == iNum)
        {
            m_Lobby_GameStore_StartButton.isEnabled = true;
        }
        else
        {
            m_Lobby_GameStore_StartButton.isEnabled = false;
        }
        
        m_bMapStart = bSet;        
        m_iMapStart = iNum;
        m_Lobby_GameStore.SetActive(true);
    }

    /// <summary>
    /// Starts m_iMapStart in whatever GameModeSet is current, after closing the store.
    /// </summary>
    public void StageStart()
    {
        m_Lobby_GameStore.SetActive(false);

        GameStart(GameMode.GameModeSet, m_iMapStart, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
    }

    /// <summary>
    /// On 4.5+ while the tower lobby is open, the tower result panel is hidden instead of the
    /// normal one. Both paths restart the same m_iMapStart in the current mode.
    /// </summary>
    public void RetryStageStart()
    {
        if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
        {
            if (UI_InfinityTower_Lobby.Instance != null)
            {
                if (UI_InfinityTower_Lobby.Instance.InfinityTowerLobby == true)
                {
                    m_InfinityResult.SetActive(false);
                    GameStart(GameMode.GameModeSet, m_iMapStart, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
                    return;
                }
            }
        }

        m_UIResult.SetActive(false);
        GameStart(GameMode.GameModeSet, m_iMapStart, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
    }

    /// <summary>
    /// Same as RetryStageStart, except that m_iMapStart is incremented first, so a player on 3
    /// moves on to 4.
    /// </summary>
    public void NextStageStart()
    {
        if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
        {
            if (UI_InfinityTower_Lobby.Instance != null)
            {
                if (UI_InfinityTower_Lobby.Instance.InfinityTowerLobby == true)
                {
                    m_InfinityResult.SetActive(false);
                    m_iMapStart++;
                    GameStart(GameMode.GameModeSet, m_iMapStart, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
                    return;
                }
            }
        }

        m_UIResult.SetActive(false);
        m_iMapStart++;
        GameStart(GameMode.GameModeSet, m_iMapStart, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
    }

    /// <summary>
    /// Sets the style before GameInit reads the mode. It then releases unused assets and forces a
    /// garbage collection between runs. Only stage starts (mode 0) count toward the interstitial
    /// interval.
    /// </summary>
    public void GameStart(int iGameMode = 1, int iMapIndex = 0, GameMode.Style Style = GameMode.Style.HPCONSUME_DEATH_SURVIVAL)
    {
        GameMode.m_Style = Style;
        GameManager.Instance.GameInit(iGameMode, iMapIndex);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        if (iGameMode == 0)
        {
            stagePlayCount++;            
        }
    }

    /// <summary>
    /// Hides the lobby and world map, shows the in-game UI and puts the skill slots into their
    /// in-game layout when the slot manager exists.
    /// </summary>
    public void SetGameStartUI()
	{
        m_Lobby.SetActive(false);
        m_Lobby_WorldMap.SetActive(false);
        ShowInGameUI(true);
    	if(UIInGame_SlotManager.Instance != null)
    		UIInGame_SlotManager.Instance.SetUIInSlot(true);

		if(m_Lobby.activeInHierarchy == true)
		{
            m_Lobby.SetActive(false);
		}

        if (m_Lobby_BG.activeInHierarchy == true)
        {
            m_Lobby_BG.SetActive(false);
        }
    }

    public void UISkillActiveOption(bool bSet)
    {
    }

	public void GameEnd()
	{
	    SetUIobj ("EndGame");
	}
	
	/// <summary>
	/// "GameStart" hides the in-game UI, "EndGame" shows results, and "ReGameStart" picks a new
	/// background. Any other string does nothing.
	/// </summary>
	public void SetUIobj(string strState)
	{
		switch (strState) {
		case "GameStart":
            ShowInGameUI (false);
			break;

		case "EndGame":

			// Results are requested only when the player did not quit and no wait popup is
			// showing; otherwise the lobby returns directly through Result_OK.
			if(GameManager.Instance.GameQuit == false && m_WaitPopup.gameObject.activeInHierarchy == false)
			{
                if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
                {
                    if (GameMode.GameModeSet == 2)
                    {
                        // Tower mode on 4.5+ sends the floor range without waiting for a reply and
                        // shows the tower result at once. int.Parse throws if the equipped stance
                        // id is not numeric.
                        PlayerInfo.Instance.InfinityTowerGameResult(int.Parse(PlayerInfo.Instance.m_EquipedStance), PlayerInfo.Instance.InfinityUserInfo.StartFloor, UI_InfinityTower_Lobby.Instance.EndFloor, (packet, success) =>
                        {
                        });

                        m_InfinityResult.SetActive(true);
                        ShowInGameUI(false);
                        return;
                    }                       
                }

                // Other modes show the result panel only after a successful reply, passing the
                // reply on as the game result packet. A failed reply shows the server's error, and
                // OK quits the app.
                PlayerInfo.Instance.GameResult((packet, success) => {
                    if (success)
                    {                        
                        m_UIResult.SetActive(true);
                        CustomNetwork.GAMERESULT result = (CustomNetwork.GAMERESULT)packet;
                        var scripts = m_UIResult.GetComponentInChildren<UIPanel_ResultControl>();
                        scripts.m_GameResultPacket = result;
                        ShowInGameUI(false);
                    }
                    else
                    {
                        // 횟수 차감 패킷 불량 시 작동
                        PopupDialog.OpenOneBtnPopup(packet.LOCALIZED_ERROR_MESSAGE, (bool CheckOk) => {
                            if (CheckOk)
                            {
                                Application.Quit();
                            }
                        });
                    }
                });
            }
			else
				Result_OK();
			break;
		
		case "ReGameStart":
			// Random.Range with int bounds excludes the upper bound, so the background index is 0
			// through 6.
			BackgroundManager.Instance.SetBackground( UnityEngine.Random.Range(0, 7) );
			break;
		}
	}	
	
	/// <summary>
	/// Creates the enemy panel.
	/// </summary>
	public void CreateEnemyPanel(Enemy e) 
	{
		// && binds tighter than ||, so this reads as (hard mode and stage mode) or hard survival;
		// in either case no enemy panel is created.
		if (GameMode.IsHard && GameMode.GameModeSet == 0 || PlayerInfo.Instance.IsHardSuvival)
			return;
		
		// Setting transform.parent keeps the world transform, so the local scale is reset to one
		// to size the panel relative to the root.
		UIEnemyPanel instance = ItemPool.Instantiate(m_EnemyPanelPrefab).GetComponent<UIEnemyPanel>();
		instance.transform.parent = m_EnemyPanelRoot;
		instance.transform.localScale = Vector3.one;
		instance.SetOwner(e);
	}
	
	/// <summary>
	/// Starts map 0 in the current mode.
	/// </summary>
	public void Start_Mob()
	{
	    GameStart (GameMode.GameModeSet, 0, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
	}

	/// <summary>
	/// Returns from a finished or quit run to the lobby. It clears mode effects, resets poison on
	/// 4.6+, shows the lobby panels and hides both result panels. Tutorial states take priority.
	/// Otherwise the player lands where they started: the survival store, the tower item shop or
	/// the world map. A lost run outside survival also opens the enchant popup.
	/// </summary>
	public void Result_OK()
	{
        EffectManager.Instance.ClearModeEffect();

        if (GameInfo.ClientVersion >= GameInfo.VersionPoisonEnemy)
            PlayerInfo.Instance.IsPoisonHero = false;

        m_Lobby_BG.SetActive(true);
        m_Lobby.SetActive(true);
        ShowInGameUI(false);
        m_Lobby_Menu.SetActive(true);
        m_Lobby_CharSkillTrea.SetActive(true);
        m_UIResult.SetActive(false);
        m_InfinityResult.SetActive(false);

        if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
        {
            m_InfinityButton.SetActive(true);
        }
        else
        {
            m_UIStartBtn.SetActive(true);
        }        

        // While TutorialState is below 2, tutorial step 0, StanceEnd and InGameEnd each hide the
        // world map and advance their own tutorial sequence instead of returning to the normal
        // destination.
        if (PlayerInfo.Instance.m_TutorialState < TutorialManager.TutorialType.BeginnerStance && TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.None)
        {
            m_Lobby_WorldMap.SetActive(false);
            TutorialUICustom.Instance.NextStep();
        }
        else if (PlayerInfo.Instance.m_TutorialState < TutorialManager.TutorialType.BeginnerStance && (TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.StanceEnd || TutorialUICustom.Instance.m_TutorialStep == TutorialUICustom.eTutorialStep.InGameEnd))
        {
            m_Lobby_WorldMap.SetActive(false);
            TutorialUICustom.Instance.StanceNextStep();
        }
        else if(TutorialUICustom.Instance.m_bSuvival && TutorialUICustom.Instance.m_SuvivalStepType >= TutorialUICustom.eSuvivalStep.Suvival_Start)
        {
            m_StoreType = UIManager.eStoreType.Survival;
            m_Lobby_GameStore.SetActive(true);
            TutorialUICustom.Instance.SuvivalNextStep();
        }
        else
        {
            if (GameMode.GameModeSet == 1)
            {
                SetStoreType_Survival();
            }
            else if (GameMode.GameModeSet == 2)
            {
                PlayerInfo.Instance.RefreshInfo(UIAtlasManager.eType.temp1);
                m_InfinityTowerItemShop.SetActive(true);          
            }
            else if (GameMode.GameModeSet == 0)
            {
                m_Lobby_WorldMap.SetActive(true);
            }

            if (GameManager.Instance.GameWin == false && GameMode.GameModeSet != 1)
            {
                Open_BM_Enchant_Popup(true);
            }
        }

        // Interstitials show only in builds without IsDRARINIX, for players who are not ad-free and
        // above level 5, outside tower mode, and when shouldShowInterstitialAd holds.
        if (!GameInfo.IsDRARINIX && shouldShowInterstitialAd
            && !PlayerInfo.Instance.isAdFree
            && PlayerInfo.Instance.m_Level > 5
            && GameMode.GameModeSet != 2)
        {
            InterstitialAd.ShowIfPossible();
        }

        UI_OPMainLobby_Character.Instance.SendCheckCountInfo();
    }

    /// <summary>
    /// Scales a banner height designed for a 1920-wide reference to the actual screen width. On a
    /// 1080-wide screen, 156 × 1080 / 1920 = 87.75, passed as 87 for both sizes. The last two
    /// numbers are passed unchanged to ShowGameTipAdmobBanner.
    /// </summary>
    public void EnchantTapPreloadAd()
    {
        m_BanelEnchantTap.SetActive(true);

        float canvasReferenceResolutionX = 1920f;
        float bannerAdHeight = 156f;
        bannerAdHeight *= Screen.width / canvasReferenceResolutionX;

        BannerAd t_ad = m_BanelEnchantTap.GetComponent<BannerAd>();

        if (t_ad != null)
        {
            t_ad.ShowGameTipAdmobBanner((int)bannerAdHeight, (int)bannerAdHeight, 40.6f, -225.3f);
        }
    }

    /// <summary>
    /// The banner is hidden and the tab deactivated only when a BannerAd component is present;
    /// without it the tab stays active.
    /// </summary>
    public void DestroyTapTest()
    {
        BannerAd t_ad = m_BanelEnchantTap.GetComponent<BannerAd>();

        if (t_ad != null)
        {
            t_ad.BannerView_Hide();
            m_BanelEnchantTap.SetActive(false);             
        }
    }

    /// <summary>
    /// The interstitial is always prepared, and the banner only when m_bannerAd carries a BannerAd
    /// component.
    /// </summary>
    public void PreloadAd()
	{
		InterstitialAd.Prepare();

        BannerAd t_ad = m_bannerAd.GetComponent<BannerAd>();
        if(t_ad != null)
            t_ad.Prepare();
    }

    public void DestroyBannerAd(bool ifNotLoaded)
    {
        BannerAd t_ad = m_bannerAd.GetComponent<BannerAd>();
        if (t_ad != null)
            t_ad.DestroyPreloadedAd(ifNotLoaded);
    }

    /// <summary>
    /// Survival shows a fixed label instead of a percentage. Otherwise the percentage is truncated,
    /// not rounded, to two decimals. For 37 of 120: 30.8333 × 100 = 3083.33, floored to 3083 and
    /// divided by 100, giving "30.83%".
    /// </summary>
    private string GegePointText(float PointValue1, float PointValue2, bool isSuvival)
    {
        if (isSuvival)
            return Locale.Get("~SuvivalTrain");

        float probability = PointValue1 / PointValue2;
        probability *= 100;
        probability = (Mathf.FloorToInt(probability * 100)) / 100f;
        return string.Format("{0:F2}%", probability);
    }

    /// <summary>
    /// On 4.4+ only, adds the item's own HP and DEF skill values to the buff of the step it has
    /// reached; older clients leave the labels unchanged. This table is keyed by mIndex + 1,
    /// whereas EnchantStanceUpgrade uses the index directly. countCheck takes totalStep from the
    /// last row whose cumulativePoint is at most trainValue, and is then used as a row index.
    /// </summary>
    public void EnchantStanceHPdef(int mIndex, Item mItem, UILabel hpLabel, UILabel defLabel)
    {
        int buffhp = 0;
        int buffdef = 0;

        buffhp += (int)mItem.GetSkillValue("HP");
        buffdef += (int)mItem.GetSkillValue("DEF");

        if (GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
        {
            int countCheck = 0;

            for (int i = 0; i < GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex + 1].Count; i++)
            {
                if (GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex + 1][i].cumulativePoint <= mItem.m_UserInfo.trainValue)
                {
                    countCheck = GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex + 1][i].totalStep;
                }
                else
                {
                    break;
                }
            }

            int buffValueHp = buffhp + GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex + 1][countCheck].buffHP;
            // The result is assigned to an int, so buffDEF / 100 is integer division; a buffDEF of
            // 250 adds 2.
            int buffValuedef = buffdef + GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex + 1][countCheck].buffDEF / 100;

            hpLabel.text = buffValueHp.ToString();
            defLabel.text = buffValuedef.ToString();
        }
    }

    /// <summary>
    /// Takes trainValue and the stance index from item, or from Userinfo when item is null, so one
    /// of the two must be given. The loop finds the row i with cumulativePoint[i] &lt;= trainValue
    /// &lt; cumulativePoint[i+1] and shows that row's star colour, step, TheOne values and a gauge.
    /// For example, thresholds 0, 100 and 250 with trainValue 160 pick row 1. Null widgets are
    /// skipped.
    /// </summary>
    public void EnchantStanceUpgrade(UISprite StarBG, UILabel StarText, UILabel OneCombo, UILabel OneComboTime, UISprite GageBar, UILabel GageText, Item item, PlayerInfo.UserSimpleInfo Userinfo = null, bool isSuvival = false)
    {
        int mIndex = 0;
        float trainValue = 0;

        if (item != null)
        {
            trainValue = item.m_UserInfo.trainValue;
            mIndex = int.Parse(item.m_Info.index);
        }
        else
        {
            trainValue = Userinfo.m_StanceInfo.trainValue;
            mIndex = int.Parse(Userinfo.m_StanceInfo.itemIndex);
        }

        for (int i = 0; i < GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex].Count; i++)
        {
            // The last row has no next threshold, so it is handled before the general check. Below
            // its threshold, the gauge shows progress since the previous row over this row's
            // needPoint. At or above it, trainValue is clamped to the threshold and the text reads
            // Max.
            if (i + 1 >= GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex].Count)
            {
                if (GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].cumulativePoint > trainValue)
                {
                    int colorIndex = GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].colorOfStar;
                    int stepStarIndex = GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].step;

                    if (StarBG != null)
                    {
                        // The sprite name is built from the colour index plus one; colorOfStar 2
                        // gives the suffix 03.
                        StarBG.spriteName = "03_ML_Up_Num_0" + (colorIndex + 1);
                    }
                    if (StarText != null)
                    {
                        StarText.text = stepStarIndex.ToString();
                    }
                    if (OneCombo != null)
                    {
                        OneCombo.text = GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].TheOneMaxValue.ToString();
                    }
                    if (OneComboTime != null)
                    {
                        // buffTheOneTime is stored in hundredths, so a value of 50 adds 0.5 to
                        // TheOneTime1.
                        float attackTimeValue = Config.Instance.TheOneTime1 + (GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].buffTheOneTime / 100f);
                        OneComboTime.text = attackTimeValue.ToString();
                    }
                    if (GageBar != null)
                    {
                        float GageValue = trainValue - GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i - 1].cumulativePoint;
                        GageBar.fillAmount = GageValue / GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].needPoint;
                        if (GageText != null)
                        {
                            GageText.text = GegePointText(GageValue, GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].needPoint, isSuvival);
                        }
                    }
                    break;
                }
                else
                {
                    trainValue = GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].cumulativePoint;
                    int colorIndex = GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].colorOfStar;
                    int stepStarIndex = GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].step;

                    if (StarBG != null)
                    {
                        StarBG.spriteName = "03_ML_Up_Num_0" + (colorIndex + 1);
                    }
                    if (StarText != null)
                    {
                        StarText.text = stepStarIndex.ToString();
                    }
                    if (OneCombo != null)
                    {
                        OneCombo.text = GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].TheOneMaxValue.ToString();
                    }
                    if (OneComboTime != null)
                    {
                        float attackTimeValue = Config.Instance.TheOneTime1 + (GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].buffTheOneTime / 100f);
                        OneComboTime.text = attackTimeValue.ToString();
                    }
                    if (GageBar != null)
                    {
                        float GageValue = trainValue - GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i - 1].cumulativePoint;
                        GageBar.fillAmount = GageValue / GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].needPoint;
                        if (GageText != null)
                        {
                            GageText.text = Locale.Get("Max");
                        }
                    }
                    break;
                }
            }

            if (GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].cumulativePoint <= trainValue
            && trainValue < GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i + 1].cumulativePoint)
            {
                int colorIndex = GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].colorOfStar;
                int stepStarIndex = GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].step;

                if (StarBG != null)
                {
                    StarBG.spriteName = "03_ML_Up_Num_0" + (colorIndex + 1);
                }
                if (StarText != null)
                {
                    StarText.text = stepStarIndex.ToString();
                }
                if (OneCombo != null)
                {
                    OneCombo.text = GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].TheOneMaxValue.ToString();
                }
                if (OneComboTime != null)
                {
                    float attackTimeValue = Config.Instance.TheOneTime1 + (GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].buffTheOneTime / 100f);
                    OneComboTime.text = attackTimeValue.ToString();
                }
                if (GageBar != null)
                {
                    // Progress is measured past row i's threshold against row i+1's needPoint. In
                    // the 0/100/250 example, 160 − 100 = 60, and a needPoint of 150 fills 0.4 of
                    // the gauge.
                    float GageValue = trainValue - GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i].cumulativePoint;
                    GageBar.fillAmount = GageValue / GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i + 1].needPoint;
                    if (GageText != null)
                    {
                        GageText.text = GegePointText(GageValue, GameInfo.m_dicEnchantStanceUpgradeinfoTable[mIndex][i + 1].needPoint, isSuvival);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Marks the tower complete when every stance has useCharacter set. With no stances at all, 0
    /// &gt;= 0 also marks it complete.
    /// </summary>
    public void CheckInfinityStart()
    {
        int useCount = 0;

        for (int i = 0; i < PlayerInfo.Instance.m_StanceInfos.Count; i++)
        {
            if (PlayerInfo.Instance.m_StanceInfos[i].useCharacter)
            {
                useCount++;
            }
        }

        if (useCount >= PlayerInfo.Instance.m_StanceInfos.Count)
        {
            PlayerInfo.Instance.InfinityUserInfo.CompleteTower = true;
        }
        else
        {
            PlayerInfo.Instance.InfinityUserInfo.CompleteTower = false;
        }
    }

    /// <summary>
    /// m_BM_Enchant_Popup must contain children at both paths; FindChild returns null otherwise,
    /// and .gameObject throws. Clients on 4.5+ with a tower button get that button and the newer
    /// enchant layout, and all others get the old layout. It ends by hiding the in-game UI, which
    /// also resets the hero.
    /// </summary>
    public void SetUIStart()
    {
        m_OldEnchantPopup = m_BM_Enchant_Popup.transform.FindChild("Continue/02_Sprite_InBG").gameObject;
        m_NewEnchantPopup = m_BM_Enchant_Popup.transform.FindChild("Continue/v460").gameObject;

        if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && m_InfinityButton != null)
        {
            m_InfinityButton.SetActive(true);
            m_OldButton.SetActive(false);
            m_OldEnchantPopup.SetActive(false);
            m_NewEnchantPopup.SetActive(true);
        }
        else
        {
            m_OldEnchantPopup.SetActive(true);
            m_NewEnchantPopup.SetActive(false);
        }

        m_Lobby_BG.SetActive(true);
        m_Lobby.SetActive(true);
        m_Lobby_Menu.SetActive(true);

        CheckInfinityStart();
        ShowInGameUI(false);
    }

    /// <summary>
    /// The attendance popup has priority. The image notice shows only when attendance was not
    /// shown, and it falls back to the special popup when there is no notice image URL.
    /// </summary>
    public void SetAttendCheck()
    {
        if (CheckAttend() == false)
        {
            SetImageNoticePopup();
        }
    }

    /// <summary>
    /// Attendance shows only when there are attendance days to report and the notice has not been
    /// shown yet. The return value tells SetAttendCheck whether it showed.
    /// </summary>
    public bool CheckAttend()
    {
        if (PlayerInfo.Instance.m_AttendCount > 0 && PlayerInfo.Instance.m_bShowNotice == false)
        {
            m_AttendCheck.Show(PlayerInfo.Instance.m_AttendCount, PlayerInfo.Instance.m_AttendRemainDays);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Notices show only once TutorialState is above 1.
    /// </summary>
    public void SetNoticePopup()
    {
        if (PlayerInfo.Instance.m_TutorialState > TutorialManager.TutorialType.BeginnerBattle)
        {
            UIMainLobbyBG.Instance.ShowNotice();
        }
    }

    public void SetImageNoticePopup()
    {
        if (string.IsNullOrEmpty(PlayerInfo.Instance.m_NoticeTexUrl) == false)
        {
            m_UIImageNotice.GetComponent<UI_NoticeInfo>().m_NoticeInfos = PlayerInfo.Instance.m_NoticeInfo;
            m_UIImageNotice.SetActive(true);
        }
        else
        {
            SetSpecialPopup();
        }
    }

    public void UI_GameStart() { }
    public void UI_GameStart2() { }
    public void UI_GameStart3()
    {
        StartCoroutine(CheckForGameStart());
    }

    /// <summary>
    /// Waits behind the plain loading image until LoadLevel has finished, so GameStart runs only
    /// after the additively loaded scene is in. Stage mode records m_iMapStart as the last stage
    /// and closes the store. Tower mode starts at m_iMapStart, and survival always starts at map 0.
    /// </summary>
    private IEnumerator CheckForGameStart()
    {
        ShowWaitMessage(true, false);

        while (!m_SceneLoad)
        {
            yield return new WaitForFixedUpdate();
        }

        ShowWaitMessage(false, false);

        if (m_StoreType == eStoreType.Stage)
        {

            PlayerInfo.Instance.m_LastStage = m_iMapStart;
            m_Lobby_GameStore.SetActive(false);
            GameStart(0, m_iMapStart, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);

        }
        else if (m_StoreType == eStoreType.InfinityTower)
        {
            GameStart(2, m_iMapStart, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
        }
        else
        {
            GameStart(1, 0, GameMode.Style.HPCONSUME_DEATH_SURVIVAL);
        }
    }    

    /// <summary>
    /// Opens the skill store on the Mystique tab and advances the Mystique tutorial until the
    /// player has completed it.
    /// </summary>
    public void UISet_MystiqueStore()
    {
        m_UISkillStore.SetActive(true);
        UI_SkillStore.Instance.SetInit(UI_SkillStore.eSelectType.Mystique);

        if (PlayerInfo.Instance.m_Tutorial_Mystique == false)
        {
            TutorialUICustom.Instance.MystiqueNextStep();
        }
    }

	/// <summary>
	/// Same as UISet_MystiqueStore for the Artifact tab and its tutorial flag.
	/// </summary>
	public void UISet_ArtifactStore()
    {
        m_UISkillStore.SetActive(true);
        UI_SkillStore.Instance.SetInit(UI_SkillStore.eSelectType.Artifact);

        if (PlayerInfo.Instance.m_Tutorial_Artifact == false)
        {
            TutorialUICustom.Instance.ArtifactNextStep();
        }
    }
	
	public void UISet_Levelup_Open()
	{
		m_Levelup_Popup.SetActive(true);
	}

	public void UISet_Levelup_Close()
	{
		m_Levelup_Popup.SetActive(false);
	}
}
