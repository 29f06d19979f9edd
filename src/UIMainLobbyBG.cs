/*
 * Keeps the lobby top bar in step with PlayerInfo: money, cash, level number and exp gauge,
 * stamina icons and stamina timer. Update waits until player data is loaded and logged in, then
 * calls Init on the first such frame and UpdateInfo on every later frame, and also sets the lobby
 * music while neither the world map nor the store is open. The displayed level and gauge trail the
 * real values and catch up over several frames. Enabling and disabling switch the frame-rate cap,
 * and the remaining methods handle notices and direct money, cash, exp and stamina grants.
 */
using UnityEngine;

public class UIMainLobbyBG : MonoBehaviour
{
	public static UIMainLobbyBG Instance = null;

	/// <summary>
	/// Makes Init run once on the first frame with loaded data.
	/// </summary>
	private bool				m_bStart = true;

	public UILabel				m_LevelLabel;
	public UISprite				m_LevelGauge;
	public UILabel				m_LevelText;
	public UILabel				m_MoneyLabel;
	public UILabel				m_CashLabel;
	public UISprite[]			m_StaminasSprite;
	public UILabel				m_StaminaTimeLabel;

	/// <summary>
	/// The displayed level and fill, which can lag behind PlayerInfo while the gauge animates.
	/// </summary>
	private int					m_iLevel = 0;
	private float				m_fExpFillAmount = 0.0f;

	public GameObject 			m_LevelUP_Panel;
	
	public GameObject			m_PanelNotice;
	public UILabel				m_LabelNotice;

	public UILobby_MonthBtn 	m_UILobby_MonthBtn;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (PlayerInfo.Instance.IsDataLoaded() && PlayerInfo.Instance.m_bIsLogined)
		{
			if (m_bStart)
			{
				m_bStart = false;
				Init();
			}
			else
			{
				UpdateInfo();
			}

			if (!UIManager.Instance.m_Lobby_WorldMap.activeSelf &&
			   !UIManager.Instance.m_Lobby_GameStore.activeSelf )
            {
				BGMManager.Instance.SetLobbyBGM();
			}

		}
	}

	public void Init()
	{
		m_iLevel = PlayerInfo.Instance.m_Level;
		// If GameInfo is not loaded yet, the fill keeps its current value (0 at start), and
		// UpdateLevel animates upward from there.
		if( GameInfo.IsLoaded )
			m_fExpFillAmount = (float)PlayerInfo.Instance.m_Exp / (float)GameInfo.GetLevelInfo(m_iLevel).nextExp;
		
		UpdateStaminaLabel(Util.StaminaLabelToString(0));
	}

	void UpdateInfo()
	{
		m_MoneyLabel.text = string.Format("{0:#,##0}", PlayerInfo.Instance.m_Money);
		m_CashLabel.text = string.Format("{0:#,##0}", PlayerInfo.Instance.m_Cash);

		UpdateLevel();
		UpdateStaminaCount();
		UpdateSpecialItem();
		if(UI_OPMainLobby_Character.Instance != null)
		{
			UI_OPMainLobby_Character.Instance.SetPresentLable();
		}
	}

	public void UpdateLevel()
	{
		// fExpFill uses the displayed level's nextExp, so it matches the player only once m_iLevel
		// has caught up.
		float fExpFill = (float)PlayerInfo.Instance.m_Exp / (float)GameInfo.GetLevelInfo(m_iLevel).nextExp;

		// The fill rises by Time.deltaTime per frame. For example, showing level 3 at 0.8 while
		// the player is level 4 with 20 of 100 exp: after about 0.2 seconds the fill passes 1, the
		// level becomes 4, the fill resets to 0 and the level-up panel opens. The fill then climbs
		// to 0.2 and is clamped there.
		if ((m_iLevel != PlayerInfo.Instance.m_Level || m_fExpFillAmount < fExpFill))
		{
			m_fExpFillAmount += Time.deltaTime;

			if (m_iLevel != PlayerInfo.Instance.m_Level && m_fExpFillAmount >= 1.0f)
			{
				m_iLevel++;
				m_fExpFillAmount = 0.0f;
				m_LevelUP_Panel.SetActive(true);
			}

			if (m_iLevel == PlayerInfo.Instance.m_Level && m_fExpFillAmount >= fExpFill)
			{
				m_fExpFillAmount = fExpFill;
			}
		}

		m_LevelLabel.text = m_iLevel.ToString();
		m_LevelGauge.fillAmount = m_fExpFillAmount;
		// The percentage is truncated, so a fill of 0.999 shows 99%.
		m_LevelText.text = ((int)(m_LevelGauge.fillAmount * 100)) + "%";
	}

	public void UpdateStaminaLabel(string str)
	{
		Instance.UpdateStaminaCount();
		// Free stamina shows an infinity sign instead of the timer text, and the icons are
		// refreshed first.
		m_StaminaTimeLabel.text = PlayerInfo.Instance.isStaminaFree ? "∞" : str;
	}

	public void UpdateLevel(string le)
	{
		m_LevelLabel.text = le;
	}
	
	public void UpdateMoney(string mo)
	{
		m_MoneyLabel.text = mo;
	}
	
	public void UpdateCash(string ca)
	{
		m_CashLabel.text = ca;
	}
	
	public void UpdateStaminaCount()
	{
		if (PlayerInfo.Instance.isStaminaFree)
		{
			// Free stamina fills every slot; this needs m_StaminasSprite to have at least
			// m_StaminaMax entries.
			for (int i = 0; i < PlayerInfo.Instance.m_StaminaMax; ++i)
			{
				m_StaminasSprite[i].spriteName = "Main_Top_Icon_03";
			}
		}
		else
		{
			for (int i = 0; i < PlayerInfo.Instance.m_StaminaMax; ++i)
			{
				m_StaminasSprite[i].spriteName = "Main_Top_Icon_04";
			}

			// All slots are reset first, then min(stamina, max) are filled; stamina 7 with a max
			// of 5 fills all 5, and stamina 2 fills the first two.
			int maxCount = 0;
			if (PlayerInfo.Instance.m_Stamina <= PlayerInfo.Instance.m_StaminaMax)
			{
				maxCount = PlayerInfo.Instance.m_Stamina;
			}
			else
			{
				maxCount = PlayerInfo.Instance.m_StaminaMax;
			}
			
			for (int i = 0; i < maxCount; ++i)
			{
				m_StaminasSprite[i].spriteName = "Main_Top_Icon_03";
			}
		}
	}

	public void Cheat_Money()
	{		
		string strTemp = Locale.Get("BuyMoney", 10000);
		UIManager.PopupDialog.OpenTwoBtnPopup(strTemp, (isOk) =>
		{
			if (isOk)
			{
				// Adds 10000 money through PlayerInfo after confirmation, with no purchase step.
				PlayerInfo.Instance.AddMoney(10000);
				string buyMoe = Locale.Get("BuyMoneySuccess", 10000);
				UIManager.PopupDialog.OpenOneBtnPopup(buyMoe);
			}
		});
	}
	
	public void Cheat_Cash()
	{		
		// Both the amount shown and the product bought come from the first shop table entry; the
		// purchase is made with a null callback.
		string strTemp = Locale.Get("BuyCash", int.Parse(GameInfo.m_ShopInfoTable[0].amount));
		UIManager.PopupDialog.OpenTwoBtnPopup(strTemp, (isOk) =>
		{
			if (isOk)
			{
				IABManager.PurchaseProduct(GameInfo.m_ShopInfoTable[0].productID, null);
			}
		});
	}

	public void Cheat_Level()
	{
		PlayerInfo.Instance.AddExp(100);
	}

	public void Cheat_Stamina()
	{
		string strTemp = Locale.Get("BuyStamina", 1);
		UIManager.PopupDialog.OpenTwoBtnPopup(strTemp, (isOk) =>
		{
			if (isOk)
			{
				PlayerInfo.Instance.AddStamina(1);
				string buySta = Locale.Get("BuyStaminaSuccess", 1);
				UIManager.PopupDialog.OpenOneBtnPopup(buySta);
			}
		});
	}
	
	public void ShowNotice()
	{
		// The attendance check follows the notice: it runs now when there is no notice, otherwise
		// after OnclickHideNotice clears the flag.
		if (PlayerInfo.Instance.m_bShowNotice)
		{
			m_LabelNotice.text = PlayerInfo.Instance.m_NoticeText;
			m_PanelNotice.SetActive(true);
		}
		else
		{
			UIManager.Instance.SetAttendCheck();
		}
	}
	
	public void OnclickHideNotice()
	{
		PlayerInfo.Instance.m_bShowNotice = false;
		UIManager.Instance.SetAttendCheck();
	}

	void OnEnable()
	{
		// The lobby frame cap applies only while this object is enabled; disabling it restores the
		// in-game cap.
		Application.targetFrameRate = Config.Instance.LobbyMaxFrame;
	}

	void OnDisable()
	{
		Application.targetFrameRate = Config.Instance.InGameMaxFrame;
	}

	public void UpdateSpecialItem()
	{
		m_UILobby_MonthBtn.SetUpdate();
	}
}
