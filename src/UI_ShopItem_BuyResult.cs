/*
 * Shows the outcome panel for a shop draw and reuses the same labels for an infinity tower floor
 * reward. OpenResult stores the item and activates the object, and OnEnable then fills the name,
 * icon, frame and re-buy price from that item; with no item it fills in the floor reward instead.
 * RetryBuy hands back to UI_ShopItem_Buy for another draw, and OpenInfo opens the item detail
 * panel. InfinityResultPopOk closes the reward popup and uses each floor's AdRevival mark to
 * decide whether to show an ad or continue to the next wave.
 */
using UnityEngine;

public class UI_ShopItem_BuyResult : MonoBehaviour {

    #region 결과물 catch해서 오픈하기
    /// <summary>
    /// 결과물 catch해서 오픈하기.
    /// </summary>
    #endregion

	public UI_ShopItem_BookInfo	m_Info_Panel;
    public UI_ShopItem_Buy      m_UI_ShopItem_Buy;

	public GameObject			m_HaveMark;

	public UILabel				m_ItemName;

	public UISprite				m_ItemIcon;
	public UISprite				m_ItemIconFrame;
	public UISprite				m_ItemIconBG;

    public UISprite             m_ReBuyIcon;
    public UISprite             m_ReBuyIcon_Default;
    public UILabel              m_ReBuyPrice;
    public UILabel              m_ReBuyPrice_Default;

	public GameObject			m_Money_Draw;
	public GameObject			m_Coupon_Draw;

	public UILabel				m_GachaDiscount;

	/// <summary>
	/// Item from the last draw; null means the panel is showing an infinity tower reward.
	/// </summary>
	GameInfo.ItemInfo			m_Info;

	void Start () 
	{

	}

	void Update () 
	{
	    
	}

    void OnEnable()
    {
        SetResultItem();
    }

    #region result data 넘기기
    /// <summary>
    /// result data 넘기기.
    /// </summary>
    #endregion

	public void OpenResult(GameInfo.ItemInfo info, int iBuyId)
    {
        // m_Info is set before activation so that OnEnable, which runs only when the object turns
        // from inactive to active, reads the new item.
        m_Info = info;
		gameObject.SetActive(true);

		// A nonzero buy ID means money or cash was spent, so the money re-draw layout shows;
		// coupon, gift and mail draws get the coupon layout.
		m_Money_Draw.SetActive(iBuyId != 0);
		m_Coupon_Draw.SetActive(iBuyId == 0);
    }

    #region result 초기화
    /// <summary>
    /// result 초기화.
    /// </summary>
    #endregion

	public void SetResultItem()
    {
        if (m_Info != null)
        {
			// Re-buy discount is the fixed 0.2 repeat cut plus the event factor. For example, 0.2
			// + 0.1 gives 0.3, a label of 30% and a price of 1000 × 0.7 = 700, which matches the
			// repeat price in GetBuyMoney.
			float fDiscount = 0.2f;
			
			if(DaliyEventManager.Instance.IsDaliyEventActive(DaliyEventManager.eDaliyEventType.DrawPriceDown))
			{
				fDiscount += DaliyEventManager.Instance.GetFactor() ;
				m_GachaDiscount.text = Locale.Get("~GatchaDiscountVariable", string.Format("{0}%",fDiscount*100));
			}
            
            m_ItemName.text = Locale.Get(m_Info.name);

            m_ItemIcon.spriteName = m_Info.icon;
            m_ItemIconFrame.spriteName = "Frame_" + m_Info.grade;
            m_ItemIconBG.spriteName = "Frame_" + m_Info.grade + "BG";

            m_HaveMark.SetActive(m_Info.IsHaveType ? true : false);

            int nIconIdx;
			// Only Normal draws show gold; every other buy type, coupons included, shows the cash
			// price and icon.
			if(m_UI_ShopItem_Buy.m_BuyType == UI_ShopItem_Buy.eBuyType.Normal)
			{
				nIconIdx = (int)UIAtlasManager.eType.Money;
                m_ReBuyPrice.text = (Config.Instance.normalArtifactBuyPrice * (1-fDiscount)).ToString();
                m_ReBuyPrice_Default.text = ((int)Config.Instance.normalArtifactBuyPrice).ToString();
			}
			else
			{
				nIconIdx = (int)UIAtlasManager.eType.Cash;
                m_ReBuyPrice.text = (Config.Instance.rareArtifactBuyPrice * (1 - fDiscount)).ToString();
                m_ReBuyPrice_Default.text = ((int)Config.Instance.rareArtifactBuyPrice).ToString();
			}

            UIAtlasManager.Instance.SetIconName(m_ReBuyIcon, (UIAtlasManager.eType)nIconIdx, (int)UIAtlasManager.eIconSize.Small);
            UIAtlasManager.Instance.SetIconName(m_ReBuyIcon_Default, (UIAtlasManager.eType)nIconIdx, (int)UIAtlasManager.eIconSize.Small);
        }
        else
        {
			if(GameInfo.ClientVersion >= GameInfo.VersionInfinityTower )
			{
				if(GameMode.GameModeSet == (int)GameMode.eMode.SmashRound)
				{	
					// 층 보상 출력
					int iWave = UI_InfinityTower_Lobby.Instance.EndFloor + 1;
					
					for(int i = 0; i < Config.m_InfinityTower.Length; i++)
					{
						if(Config.m_InfinityTower[i].index == iWave)
						{
							// The amount label is shown by default and hidden only for item
							// rewards, whose value is an item key used to look up the icon.
							m_ReBuyPrice.transform.gameObject.SetActive(true);
							if(Config.m_InfinityTower[i].rewardType1.Equals("MasteryPoint"))
							{
								setInfinityResultPop(Localization.Get(Config.m_InfinityTower[i].rewardType1), "Icon_SkillPoint", Config.m_InfinityTower[i].rewardValue1.ToString());
							}
							else if(Config.m_InfinityTower[i].rewardType1.Equals("Cash"))
							{
								setInfinityResultPop(Localization.Get(Config.m_InfinityTower[i].rewardType1), "Main_Top_Icon_02", Config.m_InfinityTower[i].rewardValue1.ToString());
							}
							else if(Config.m_InfinityTower[i].rewardType1.Equals("Gold"))
							{
								setInfinityResultPop(Localization.Get(Config.m_InfinityTower[i].rewardType1), "Main_Top_Icon_01", Config.m_InfinityTower[i].rewardValue1.ToString());
							}
							else if(Config.m_InfinityTower[i].rewardType1.Equals("Item"))
							{
								setInfinityResultPop(Localization.Get(Config.m_InfinityTower[i].rewardType1), GameInfo.m_ItemTable[Config.m_InfinityTower[i].rewardValue1.ToString()].icon, Config.m_InfinityTower[i].rewardValue1.ToString());
								m_ReBuyPrice.transform.gameObject.SetActive(false);
							}
							else if(Config.m_InfinityTower[i].rewardType1.Equals("Ticket"))
							{
								setInfinityResultPop(Localization.Get(Config.m_InfinityTower[i].rewardType1), "Event_Icon_07", Config.m_InfinityTower[i].rewardValue1.ToString());
							}
							else if(Config.m_InfinityTower[i].rewardType1.Equals("HighTicket"))
							{
								setInfinityResultPop(Localization.Get(Config.m_InfinityTower[i].rewardType1), "Event_Icon_06", Config.m_InfinityTower[i].rewardValue1.ToString());
							}
							else if(Config.m_InfinityTower[i].rewardType1.Equals("Sticket"))
							{
								setInfinityResultPop(Localization.Get(Config.m_InfinityTower[i].rewardType1), "Icon_GM_DrawTicket", Config.m_InfinityTower[i].rewardValue1.ToString());
							}
							else if(Config.m_InfinityTower[i].rewardType1.Equals("Mticket"))
							{
								setInfinityResultPop(Localization.Get(Config.m_InfinityTower[i].rewardType1), "Icon_S_DrawTicket", Config.m_InfinityTower[i].rewardValue1.ToString());
							}
							else if(Config.m_InfinityTower[i].rewardType1.Equals("LotteryPoint"))
							{
								setInfinityResultPop(Localization.Get(Config.m_InfinityTower[i].rewardType1), "11_Mission_06_PresentPoint", Config.m_InfinityTower[i].rewardValue1.ToString());
							}
							else if(Config.m_InfinityTower[i].rewardType1.Equals("Stamina"))
							{
								setInfinityResultPop(Localization.Get(Config.m_InfinityTower[i].rewardType1), "Noodles_Icon_01", Config.m_InfinityTower[i].rewardValue1.ToString());
							}
							
							break;
						}
					}
				}
			}
		}
    }

    #region 애산팝업 터치 이벤트 결과창 오픈
    /// <summary>
    /// 애산팝업 터치 이벤트  결과창 오픈.
    /// </summary>
    #endregion

	public void OpenInfo()
	{
		m_Info_Panel.OpenItemInfo(m_Info);
	}

	public void RetryBuy()
	{
		m_UI_ShopItem_Buy.RetryBuyItem();
	}

	private void setInfinityResultPop(string _strItemName, string _strItemIcon, string _strAmount)
	{
		m_ItemName.text = _strItemName;
		m_ItemIcon.spriteName = _strItemIcon;
		m_ReBuyPrice.text = _strAmount;
	}

	public void InfinityResultPopOk()
	{
		UIHUD_RankScore.Instance.SetInfinityFloor();

		GameManager.Instance.m_InfinityTowerRewardPop.SetActive(false);

		// 마지막 웨이브는 보상광고를 하지 않고 끝낸다.

		if (Config.m_InfinityTower.Length -1 <= Config.Instance.wave)
		{
			// When the current wave is at or past the last table index, the run ends with a
			// top-round clear and no ad.
			GameManager.Instance.InfinityTopRoundClear();
		}
		else if (Config.m_InfinityTower[Config.Instance.wave].AdRevival == (int)Config.AdReviInfinityType.A_title)
		{
			// 1층에 출연하는 광고 (Title 광고)
			if (InterstitialAd.Instance.IsLoaded())
			{
				// On a floor marked A_title with an interstitial ready, players who are not
				// ad-free see the ad and the flag tells GameManager it belongs to the tower.
				// Ad-free players move on, and the mark is cleared to U_null.
				if (!PlayerInfo.Instance.isAdFree)
        		{
					GameManager.Instance.m_isInfinityTowerAd = true;
					InterstitialAd.ShowIfPossible();
				}
				else
				{
					GameManager.Instance.IsNextWave(true);
                    Config.m_InfinityTower[Config.Instance.wave].AdRevival = (int)Config.AdReviInfinityType.U_null;
				}
			}
			// 1층 광고로그가 없고, 광고 유료아이템 구매하지 않았을 경우
			else if (!PlayerInfo.Instance.isAdFree)
			{
				// 1층 광고로그가 있고, 현재 3의 배수일 경우
				// 이전 3의 배수 광고로그에 따라 광고 / 보상 출연
				if (Config.m_InfinityTower[Config.Instance.wave - 1].AdRevival == (int)Config.AdReviInfinityType.A_title && 
                    Config.m_InfinityTower[Config.Instance.wave].index % 3 == 0)
				{
					// Reached when no interstitial is loaded, the player is not ad-free, the
					// previous floor was A_title and this floor's index is a multiple of 3; a
					// revival video is offered if one is available.
					if(AdColonyAdManager.Instance.IsVideoAvailable)
	                {
	                    UIManager.ShowWaitMessage(true, false);
	                    // The next wave starts only when the video reports success; the ad manager
	                    // is reinitialised either way.
	                    AdColonyAdManager.Callback cb = delegate(bool isOk)
	                    {
	                        UIManager.ShowWaitMessage(false, false);
							
							if (isOk)
							{
								GameManager.Instance.IsNextWave(true);
								Config.m_InfinityTower[Config.Instance.wave].AdRevival = (int)Config.AdReviInfinityType.U_null;
							}
							
							AdColonyAdManager.Instance.Init();
	                    };
						
						AdColonyAdManager.Instance.ShowRevivalVideoAd(cb);
	                }
					else
					{
						// 1층 이벤트 광고로그가 없고 보여줄 광고가 없다면
						if (Config.m_InfinityTower[Config.Instance.wave + 1].AdRevival != (int)Config.AdReviInfinityType.W_event)
						{
							// With no video available, the A_title mark moves to the next floor
							// unless that floor is a W_event floor, and play continues.
							Config.m_InfinityTower[Config.Instance.wave + 1].AdRevival = (int)Config.AdReviInfinityType.A_title;
						}
						
						GameManager.Instance.IsNextWave(true);
					}
				}
				// 1층 광고로그가 없고, 그동안 3의 배수의 광고출력 기준은 1이고
				// 현재 3의 배수가 아닐 경우, 다음 3의 배수에서 광고 출연하도록 설정
				else                    
				{
					// Otherwise the A_title mark moves forward to the next floor, keeping an
					// existing W_event mark, so the ad is tried again there.
					if (Config.m_InfinityTower[Config.Instance.wave + 1].AdRevival != (int)Config.AdReviInfinityType.W_event)
					{
						Config.m_InfinityTower[Config.Instance.wave + 1].AdRevival = (int)Config.AdReviInfinityType.A_title;
					}
					
					GameManager.Instance.IsNextWave(true);
				}
			}
            // 광고제거 상품을 사용할 경우에만 적용되며,
            // 그럴 경우 다음에 광고가 출력되지 않도록 설정
            else
            {
                // Ad-free players skip the ad, and the current floor's mark is cleared.
                GameManager.Instance.IsNextWave(true);
                Config.m_InfinityTower[Config.Instance.wave].AdRevival = (int)Config.AdReviInfinityType.U_null;
            }
			
			// In SmashRound the start flag is set after every A_title path, including while an ad
			// or video may still be showing.
			if (GameMode.m_Mode == GameMode.eMode.SmashRound)
			{
				GameManager.Instance.m_IsGameStart = true;
			}
		}
		// 3의 배수층의 경우 APK에 따라 출력조건 결정
		else if (Config.m_InfinityTower[Config.Instance.wave].AdRevival == (int)Config.AdReviInfinityType.W_event)
		{
			// On a W_event floor, an A_title mark on the previous floor is carried to the next
			// floor before the pause menu's ad-watch flow runs.
			if (Config.m_InfinityTower[Config.Instance.wave - 1].AdRevival == (int)Config.AdReviInfinityType.A_title)
			{
				Config.m_InfinityTower[Config.Instance.wave + 1].AdRevival = (int)Config.AdReviInfinityType.A_title;
			}
			
			UIManager.Instance.m_InGame_Pause.InfinityAdWatch();
		}
		// 50층 또는 3의배수가 아닌 층의 경우 보상광고 출력 없이 다음 과정으로.
		else
		{
			if (GameMode.m_Mode == GameMode.eMode.SmashRound)
			{
				GameManager.Instance.m_IsGameStart = true;
			}
			
			// Floors with no ad mark continue straight to the next wave.
			GameManager.Instance.IsNextWave(true);
		}
	}
}
