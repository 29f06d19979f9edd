/*
 * Runs the login screen. On enable it checks reachability and calls the server version check,
 * which can download loading images, force a store update, show a maintenance popup, or go on to
 * CheckAutoLogin. Manual login, join, Google Play and guest paths set the shared m_ID and m_PW and
 * then start the LoginProcess coroutine, which waits for patch and player data before calling
 * PlayerInfo.Instance.Login. Update polls PlayerInfo and GameInfo every frame and calls LoginEnd
 * to load the game scene once data is loaded and the player is logged in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;

public class UILogin : MonoBehaviour
{
	/// <summary>
	/// Set in Start; the CheckVersion callbacks reach PopupDialog through this static rather than
	/// through the instance fields.
	/// </summary>
	public static UILogin		Instance	= null;

	public GameObject	m_DevLoginGroup;
	public GameObject	m_LoginGroup;
	
	public UIInput		m_LabelID;
	public UIInput		m_LabelPW;

	public UIInput		m_JoinID;
	public UIInput		m_JoinPW;
	public UIInput		m_JoinConfirmPW;

	public UIToggle		m_ToggleProv1;
	public UIToggle		m_ToggleProv2;
	
	public UILabel		m_LabelGeust;
	
	public GameObject	m_PanelProvision;
	public GameObject	m_PanelLogin;
	public GameObject	m_PanelJoin;
	public GameObject	m_PanelLoading;
	public GameObject	m_LoadingIcon;

	public GameObject	m_PanelTitle;

	public GameObject	m_Panel_CreateNick;
	
	public UISprite		m_googleLoginButton;

	public UISprite		m_googleLoginButton_Off;
	public GameObject	m_googleLoginButton_Obj;

	public UI_Popup		PopupDialog;

	private string				m_ID = string.Empty;
	private string				m_PW = string.Empty;
	
	/// <summary>
	/// Stays true until Update sees PatchManager finished and loads Config and GameInfo once; an
	/// online LoginProcess waits for it to turn false.
	/// </summary>
	private bool				m_bPatchDataLoad = true;

	// Use this for initialization
	void Start()
	{
		Instance = this;

		PlayerInfo.Instance.m_bLoginType = (int)PlayerInfo.eLoginType.Login_Manual;
		// 개발자 전용 로그인 시스템
		bool isDevAccount = false;
		m_DevLoginGroup.SetActive(isDevAccount);
		m_LoginGroup.SetActive(!isDevAccount);
	}

	void OnEnable()
	{
		m_PanelTitle.SetActive(false);
		m_PanelLoading.SetActive(false);
		m_LoadingIcon.SetActive(false);
		m_Panel_CreateNick.SetActive(false);

		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			PlayerInfo.Instance.CheckVersion((p, success) =>
			{
				var data = (CustomNetwork.CHECKVESION)p;
				if (p.ERROR == (int)CustomNetwork.NetworkError.NONE)
				{
					PlayerInfo.Instance.m_ApplicationOpenURL = data.packageURL;
					GameInfo.m_LoadingData.Clear();

					if (data.loadingImage != null)
					{
						foreach (var imagePath in data.loadingImage)
						{
							StartCoroutine(UILoading.DataDownload(imagePath));
						}
					}

					// A newer server version ends the flow here: the popup callback opens the
					// package URL and quits, and CheckAutoLogin is never reached.
					if (data.version > ServerManager.version)
					{
						Instance.PopupDialog.OpenOneBtnPopup(Locale.Get("~update"), (bool ok) =>
							{
								Application.OpenURL(data.packageURL);
								Application.Quit();
							});
					}
					else if (PlayerPrefs.GetInt("First_Access") == 0)
					{
						// GetInt returns 0 when the key is absent, so this branch runs on first
						// launch only: it marks the key, turns isStaminaLacalPushOn off and saves
						// before auto login.
						PlayerPrefs.SetInt("First_Access", 1);
						PlayerInfo.Instance.isStaminaLacalPushOn = false;
						PlayerInfo.Save();
						CheckAutoLogin();
					}
					else
					{
						CheckAutoLogin();
					}
				}
				else if (p.ERROR == (int)CustomNetwork.NetworkError.MAINTENANCE)
				{
					Instance.PopupDialog.OpenOneBtnPopup(Locale.Get("~Maintenance", Util.ToRemainTimeString(data.maintenanceTime)), (bool ok) =>
					{
							Application.LoadLevel("SplashScene01");
					});
				}
				else
				{
					Instance.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
					m_PanelLogin.SetActive(true);
				}
			});
		}
		else
		{
			// With no network the version check is skipped entirely and the guest label shows the
			// offline text.
			m_PanelLogin.SetActive(true);
			m_LabelGeust.text = Locale.Get("~OfflinePlay");
		}
	}

	private bool onlineLoginEnable
	{
		get
		{
			// GoogleLogin refuses to start unless the device is reachable and patching has
			// finished.
			return Application.internetReachability != NetworkReachability.NotReachable && PatchManager.IsDone();
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (m_bPatchDataLoad && PatchManager.IsDone() )
		{
			m_bPatchDataLoad = false;

			Config.Load();
			GameInfo.Load();
		}

		// A finished login is detected here rather than in the Login callback, so LoginEnd keeps
		// being called each frame while the conditions hold.
		if (GameInfo.IsDRARINIX)
		{
			if (PlayerInfo.Instance.IsDataLoaded() && GameInfo.IsLoaded && PlayerInfo.Instance.m_bIsLogined)
			{
				LoginEnd();
			}
		}
		else
		{
			if (PlayerInfo.Instance.IsDataLoaded() && GameInfo.IsLoaded && PlayerInfo.Instance.m_bIsLogined)
			{
				// A Google-authenticated player with no nickname is held on this screen until the
				// ChangeNickname callback in LoginProcess sets one; unauthenticated players pass
				// straight through.
				if (!Social.localUser.authenticated || !string.IsNullOrEmpty(PlayerInfo.Instance.m_Nickname))
				{
					LoginEnd();
				}
			}
		}

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (UIEscUnit.ListEscControll.Count > 0)
			{
				// Escape triggers the most recently added UIEscUnit; only with an empty list does
				// it ask to quit.
				UIEscUnit escUnit = UIEscUnit.ListEscControll[UIEscUnit.ListEscControll.Count - 1];
				escUnit.Use();
			}
			else
			{
				PopupDialog.OpenTwoBtnPopup(Locale.Get("~AppQuit"), (bool bOk) =>
				{
					if (bOk)
						Application.Quit();
				});
			}
		}
	}

	public void Login()
	{
		m_ID = m_LabelID.text;
		m_PW = m_LabelPW.text;

		StartCoroutine( LoginProcess() );
	}
	
	public void CheckAutoLogin()
	{
		// IsDRARINIX logs in with whatever m_ID and m_PW already hold. Otherwise a m_PlayerID of
		// -1 or a stored m_bGPGLogin goes through Google, and any other player reuses the stored
		// login ID and password.
		if ( GameInfo.IsDRARINIX )
		{
			StartCoroutine( LoginProcess() );
		}
		else
		{
			if (PlayerInfo.Instance.m_PlayerID == -1)
			{
				GoogleLogin();
			}
			else
			{
				if (PlayerInfo.Instance.m_bGPGLogin)
				{
					GoogleLogin();
				}
				else
				{
					m_ID = PlayerInfo.Instance.m_LoginID;
					m_PW = PlayerInfo.Instance.m_LoginPW;

					StartCoroutine(LoginProcess());
				}
			}
		}
	}

	public void Join()
	{
		// The credentials are copied into m_ID and m_PW only after the server accepts the join, so
		// a failed join leaves the previous values and reopens the join panel.
		if (m_JoinPW.text == m_JoinConfirmPW.text)
		{
			m_LoadingIcon.SetActive(true);
			m_PanelJoin.SetActive(false);

			string email = m_JoinID.text;
			string pw = m_JoinPW.text;
			PlayerInfo.Instance.Join( email, pw, (p, success) =>
			{
				if (success)
				{
					m_ID = email;
					m_PW = pw;
					StartCoroutine( LoginProcess() );
				}
				else
				{
					PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
					m_LoadingIcon.SetActive(false);
					m_PanelJoin.SetActive(true);
				}
			});
		}
		else
		{
			PopupDialog.OpenOneBtnPopup("Nonidentical Passward");
		}
	}

	public void CheckProvision()
	{
		// Both provision toggles must be checked; otherwise nothing changes.
		if( m_ToggleProv1.isChecked && m_ToggleProv2.isChecked )
		{
			m_PanelProvision.SetActive(false);
			m_PanelLogin.SetActive(true);
		}
	}

	public void LoginEnd()
	{
		m_PanelLoading.SetActive(true);
		Application.LoadLevel("GameScene01_test1");
	}

	IEnumerator LoginProcess(bool isOffline = false)
	{
		m_PanelTitle.SetActive(true);
		m_LoadingIcon.SetActive(true);
		m_PanelLogin.SetActive(false);

		PlayerInfo.Instance.m_bLoginType = (int)PlayerInfo.eLoginType.Login_Manual;

		// Offline mode also switches WWWData to local resources before anything is loaded.
		WWWData.useResources = isOffline;

		if (isOffline)
		{
			// An existing player or a m_bGusestStart player logs in as Guest with stored
			// credentials in offline packet mode; anyone else gets Login_Null, and m_ID and m_PW
			// keep their current values.
			if (PlayerInfo.Instance.m_PlayerID != -1 || PlayerInfo.Instance.m_bGusestStart)
			{
				PlayerInfo.Instance.m_bLoginType = (int)PlayerInfo.eLoginType.Login_Guest;
				HttpNetwork.Packet.offlineMode = true;
				m_ID = PlayerInfo.Instance.m_LoginID;
				m_PW = PlayerInfo.Instance.m_LoginPW;
			}
			else
			{
				PlayerInfo.Instance.m_bLoginType = (int)PlayerInfo.eLoginType.Login_Null;
			}
			
			// Offline, Config and GameInfo are loaded here instead of waiting for the patch flag
			// that Update clears.
			Config.Load();
			GameInfo.Load();
			
			GAHelper.GAScreen("GuestLogin/" + (PlayerInfo.eLoginType)PlayerInfo.Instance.m_bLoginType, 0);
		}
		else
		{
			// Polls once per fixed update until Update has loaded patch data and PlayerInfo
			// reports its data loaded.
			while ( m_bPatchDataLoad || !PlayerInfo.Instance.IsDataLoaded() )
			{
				yield return new WaitForFixedUpdate();
			}
		}

		PlayerInfo.Instance.Login( m_ID, m_PW, (p, success) =>
		{
			// The success branch does not leave the screen; the scene change happens in Update.
			if ( success )
			{
				if (!GameInfo.IsDRARINIX && Social.localUser.authenticated )
				{
					if ( PlayerInfo.Instance.m_Nickname == string.Empty)
					{
						// Uses the platform user name as the initial nickname, or "Guest" when it
						// is empty; if the change fails the local nickname is still set to
						// "Guest", so Update's nickname check can pass.
						string initialName = string.IsNullOrEmpty (Social.localUser.userName) ? "Guest" : Social.localUser.userName;
						
						PlayerInfo.Instance.ChangeNickname (initialName, (p2, success2) =>
						                                    {
							if( !success2 )
							{
								PlayerInfo.Instance.m_Nickname = "Guest";
							}
						});
					}
				}
			}
			else
			{
				m_LoadingIcon.SetActive(false);
				m_PanelLogin.SetActive(true);
				// Clearing the flag makes the next CheckAutoLogin for a known player use stored
				// credentials instead of Google.
				PlayerInfo.Instance.m_bGPGLogin = false;
				PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
			}
		});
	}

	public void GoogleLogin()
	{
		if(!onlineLoginEnable)
		{			
			PopupDialog.OpenTwoBtnPopup(Locale.Get("~NetworkDisable"), (isOk) =>
			{
				if(isOk)
				{
					Application.Quit();
				}
				else
				{
					m_PanelLogin.SetActive(true);
				}
			});

			return;
		}

        // Activation comes first; OnGooglePlayLogin runs both after a new authentication and when
        // the user is already authenticated.
        GooglePlayGames.PlayGamesPlatform.Activate();
        if(!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(OnGooglePlayLogin);
        }
        else
        {
            OnGooglePlayLogin(true);
        }
	}

	public void GuestLogin()
	{
		StartCoroutine( LoginProcess(isOffline: true) );
	}
	
	/// <summary>
	/// The Google user id becomes m_ID with an empty password. A player without m_bGPGLogin is
	/// joined first, and ID_DUPLICATION is treated like success because that account already
	/// exists. NativeManager is notified right after the login or join starts, whatever its
	/// outcome.
	/// </summary>
	private void OnGooglePlayLogin(bool success)
	{
		if (success)
		{
			Util.DebugLog(Social.localUser.userName);
			Util.DebugLog(Social.localUser.id);

			m_ID = Social.localUser.id;
			m_PW = string.Empty;
			
			if(PlayerInfo.Instance.m_bGPGLogin)
			{
				StartCoroutine( LoginProcess() );
			}
			else
			{
				PlayerInfo.Instance.Join( m_ID, m_PW, (p, bSuccess) =>
				{
					if( bSuccess || p.ERROR == (int)CustomNetwork.NetworkError.ID_DUPLICATION)
					{
						PlayerInfo.Instance.m_bGPGLogin = true;
						StartCoroutine( LoginProcess() );
					}
					else
					{
						PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
						m_PanelLogin.SetActive(true);
					}
				});
			}

			NativeManager.Instance.OnUnityGoogleAuthenticated();
		}
		else
		{
			m_PanelLogin.SetActive(true);
		}
	}
}
