/*
 * Runs the artifact draw shop panel. On enable it checks the online state, fills the normal and
 * rare draw buttons with coupon counts or discounted prices, shows gift-point progress and sorts
 * mystique and artifact item keys into per-grade lists. The draw buttons pick an eBuyType, BuyItem
 * asks for confirmation and checks the balance against GetBuyMoney, and BuyItem_Packet starts the
 * box effect while the server purchase runs. The purchase callback and the ResultWait coroutine
 * share m_bResultOK, m_bSkillExisted and m_ResultItemInfo: the coroutine polls until a result is
 * marked, then reveals the item and opens UI_ShopItem_BuyResult. PlayerInfo.BuyID decides whether
 * first-draw or repeat-draw pricing applies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_ShopItem_Buy : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it stays null until this component has run Start once; the last
    /// instance to start is the one stored.
    /// </summary>
    public static UI_ShopItem_Buy Instance;
    public UILabel m_TitleLable;

    public UILabel m_NormalItemPrice;
    public GameObject m_NormalItemFree;
    public UILabel m_RareItemPrice;
    public GameObject m_RareItemFree;
    public GameObject m_NormalItemBuyButton;
    public GameObject m_RareItemBuyButton;

    public GameObject m_UIItemBookList;

    public GameObject m_ResultEffect;
    public GameObject m_Normaleffect;
    public GameObject m_RareEffect;
    public UISlot m_NormalEffectSlot;
    public UISlot m_RareEffectSlot;

    /// <summary>
    /// Chosen by ShowEffect from the grade and read by ResultWait to fill the slot and play the
    /// result animation.
    /// </summary>
    GameObject m_CurEffect;
    UISlot m_CurSlot;

    public UISprite m_GiftGage;
    public UILabel m_GiftPercent;
    public UILabel m_GiftPoint;

    public UI_ShopItem_BuyResult m_UIBuyResult;

    /// <summary>
    /// Number of gift draws the player can afford, capped at 10 by SetGiftBtn; GiftBuyItem only
    /// proceeds when it is above zero.
    /// </summary>
    private int m_iGiftPoint = 0;
    private float iRemainder;

    public bool bMailItem;

	List<string> MystiqueGrade_C = new List<string>();
	List<string> MystiqueGrade_B = new List<string>(); 
	List<string> MystiqueGrade_A = new List<string>();

	List<string> ArtifactGrade_C = new List<string>();
	List<string> ArtifactGrade_B = new List<string>(); 
	List<string> ArtifactGrade_A = new List<string>();

    public UISprite m_NormalItemIcon;

    public UISprite m_RareItemIcon;

	public enum eItemGrade
	{
		A,
		B,
		C,
	}

    public enum eBuyType
    {
        //구매시 어떤 돈으로 구매했는지 체크하여 1회 구매인지 1회이상 구매인지 체크하게 됨
        Normal,//현금으로 구매
        Cash,//보석으로 구매
        LotteryCoupon,//일반 무료가챠 티켓
        LotteryHighCoupon,//고급 무료가챠 티켓
        LotteryPoint,//뽑기 교환권
    }
	/// <summary>
	/// Last chosen payment type; RetryBuyItem reuses it and UI_ShopItem_BuyResult reads it to pick
	/// the re-buy icon and price.
	/// </summary>
	public eBuyType m_BuyType;

	void Start() 
	{
        Instance = this;
	}

	void Update()
    {
	}

	void OnEnable()
    {
        // When offline the panel closes itself at once, so none of the setup in the else branch
        // runs.
        if(!PlayerInfo.Instance.IsOnLine)
        {
            UIManager.PopupDialog.ShowOfflinePopup();
            gameObject.SetActive(false);
        }
        else
        {
            m_ResultEffect.SetActive(false);
            SetBtn();
            SetGiftBtn();
            LoadItemList();
        }
	}

    #region 아티팩트 등급별로 리스트 관리
    /// <summary>
    /// 아티팩트 등급별로 리스트 관리.
    /// </summary>
    #endregion

	public void LoadItemList()
	{
		List<string> tempList = null;
		tempList = GameInfo.m_MystiqueList;
		// Each key is looked up in the item table and its index is added to the list for its
		// grade; grades other than A, B or C are ignored.
		foreach(string key in tempList)
		{
			GameInfo.ItemInfo info = GameInfo.m_ItemTable[key];
			
			switch (info.grade)
			{
			case "A":
				MystiqueGrade_A.Add(info.index);
				break;
			case "B":
				MystiqueGrade_B.Add(info.index);
				break;
			case "C":
				MystiqueGrade_C.Add(info.index);
				break;
			}
		}
		
		tempList = GameInfo.m_ArtifactList;
		foreach(string key in tempList)
		{
			GameInfo.ItemInfo info = GameInfo.m_ItemTable[key];
			
			switch (info.grade)
			{
			case "A":
				ArtifactGrade_A.Add(info.index);
				break;
			case "B":
				ArtifactGrade_B.Add(info.index);
				break;
			case "C":
				ArtifactGrade_C.Add(info.index);
				break;
			}
		}
	}

    #region 뽑기버튼 초기화
    /// <summary>
    /// 뽑기버튼 초기화.
    /// </summary>
    #endregion

	public void SetBtn()
	{
		// Price multiplier: 1 without the DrawPriceDown event, otherwise 1 minus the event factor,
		// so a factor of 0.2 gives 0.8.
		float fDiscount = DaliyEventManager.Instance.IsDaliyEventActive(DaliyEventManager.eDaliyEventType.DrawPriceDown) ? 1f - DaliyEventManager.Instance.GetFactor() : 1f;

		//일반 상품 부분 Button 설정
		if(PlayerInfo.Instance.m_lotteryCoupon > 0)
		{
            UIAtlasManager.Instance.SetIconName(m_NormalItemIcon, UIAtlasManager.eType.Ticket, (int)UIAtlasManager.eIconSize.Small);

            // While coupons remain, the button shows the coupon count instead of a price and the
            // free marker is on.
            m_NormalItemPrice.text = PlayerInfo.Instance.m_lotteryCoupon.ToString();
            m_NormalItemFree.SetActive(true);
 		}
		else
		{
            UIAtlasManager.Instance.SetIconName(m_NormalItemIcon, UIAtlasManager.eType.Money, (int)UIAtlasManager.eIconSize.Small);

            float fPrice = Config.Instance.normalArtifactBuyPrice * fDiscount;
            
            // Shows the first-draw price truncated by the int cast: a price of 1000 with a 0.2
            // factor shows 800. The repeat-draw price from GetBuyMoney is not what is displayed
            // here.
            m_NormalItemPrice.text = ((int)fPrice).ToString();
            m_NormalItemFree.SetActive(false);
		}

		//고급 상품 부분 Button 설정
		if(PlayerInfo.Instance.m_lotteryHighCoupon > 0)
		{
            UIAtlasManager.Instance.SetIconName(m_RareItemIcon, UIAtlasManager.eType.HighTicket, (int)UIAtlasManager.eIconSize.Small);

            m_RareItemPrice.text = PlayerInfo.Instance.m_lotteryHighCoupon.ToString();
			m_RareItemFree.SetActive(true);
		}
		else
		{
            UIAtlasManager.Instance.SetIconName(m_RareItemIcon, UIAtlasManager.eType.Cash, (int)UIAtlasManager.eIconSize.Small);

            float fPrice = Config.Instance.rareArtifactBuyPrice * fDiscount;

            m_RareItemPrice.text = ((int)fPrice).ToString();
			m_RareItemFree.SetActive(false);
		}
	}

    #region 선물포인트 관련 초기화
    /// <summary>
    /// 선물포인트 관련 초기화.
    /// </summary>
    #endregion

	public void SetGiftBtn()
	{
		m_iGiftPoint = 0;
		//선물포인트에 의해 무료로 새로운 장비를 획득한다.
		float fRemainder = 0;
		// Points convert into whole draws of usePresentPoint each. With usePresentPoint 100 and
		// 250 points the player gets 2 draws, remainder 50, gauge 0.5 and text 50/100. At 1000
		// points or more the count is capped at 10 and the remainder is dropped.
		if (PlayerInfo.Instance.m_lotteryPoint < 10 * Config.Instance.usePresentPoint) 
		{
			m_iGiftPoint = (int)(PlayerInfo.Instance.m_lotteryPoint / Config.Instance.usePresentPoint);
			fRemainder = PlayerInfo.Instance.m_lotteryPoint % Config.Instance.usePresentPoint;
		}
		else
		{
			m_iGiftPoint = 10;
			fRemainder = 0;
		}
		
		m_GiftPoint.text = m_iGiftPoint.ToString();
		// A zero remainder, from an exact multiple or from the cap, shows an empty gauge and 0
		// progress.
		if(fRemainder >0)
		{
			m_GiftGage.fillAmount = fRemainder/Config.Instance.usePresentPoint;
			m_GiftPercent.text = (PlayerInfo.Instance.m_lotteryPoint % Config.Instance.usePresentPoint) +"/"+ Config.Instance.usePresentPoint;
		}
		else
		{
			m_GiftGage.fillAmount = 0f;
			m_GiftPercent.text ="0/" + Config.Instance.usePresentPoint;
		}
	}

    #region 오픈마크 열기
    /// <summary>
    /// 오픈마크 열기.
    /// </summary>
    #endregion

	public void OpenBookObj()
	{
		m_UIItemBookList.SetActive(true);
	}

    #region 뽑기 진행버튼들
    /// <summary>
    /// 뽑기 진행버튼들.
    /// </summary>
    #endregion

	public void GiftBuyItem()
	{
		// Resetting BuyID makes GetBuyMoney charge the first-draw price; only RetryBuyItem keeps
		// the ID from the previous purchase.
		PlayerInfo.Instance.BuyID =0;
		if(m_iGiftPoint >0)
		{
			m_BuyType = eBuyType.LotteryPoint;
			BuyItem (eBuyType.LotteryPoint);
		}
		else
		{
			UIManager.Instance.OpenCompletePopUp(Locale.Get("PresentPointCaution"), true);
		}
	}

	public void NomalBuyItem()
	{
		PlayerInfo.Instance.BuyID =0;
		// A normal coupon is spent before gold whenever the player has any.
		if(PlayerInfo.Instance.m_lotteryCoupon > 0)
		{
			m_BuyType = eBuyType.LotteryCoupon;
        	BuyItem(eBuyType.LotteryCoupon);
		}
        else
        {
			m_BuyType = eBuyType.Normal;
            BuyItem(eBuyType.Normal);
		}
	}
	
	public void RareBuyItem()
	{
		PlayerInfo.Instance.BuyID =0;
		if(PlayerInfo.Instance.m_lotteryHighCoupon > 0)
		{
			m_BuyType = eBuyType.LotteryHighCoupon;
        	BuyItem(eBuyType.LotteryHighCoupon);
		}
        else
        {
			m_BuyType = eBuyType.Cash;
            BuyItem(eBuyType.Cash);
		}
	}

	public void RetryBuyItem()
	{
		// Reuses the previous payment type and leaves BuyID untouched, so a money or cash retry
		// after a successful draw is priced as a repeat draw.
		BuyItem(m_BuyType);
	}

    #region 구매단가 받기
    /// <summary>
    /// 구매단가 받기.
    /// </summary>
    #endregion

	public int GetBuyMoney(eBuyType eType)
	{
		// Base price by type: the gold price for Normal, the cash price for Cash, usePresentPoint
		// for a gift draw, and 1 for either coupon type, which BuyItem compares against the coupon
		// count.
		float fPrice = 0;
		if( eType == eBuyType.Normal)
		{
            fPrice = Config.Instance.normalArtifactBuyPrice;
		}
		else if( eType == eBuyType.Cash)
		{
            fPrice = Config.Instance.rareArtifactBuyPrice;
		}
		else if( eType == eBuyType.LotteryPoint)
		{
			fPrice = Config.Instance.usePresentPoint;
		}
		else
		{
			fPrice = 1;
		}

		float fDiscount = DaliyEventManager.Instance.IsDaliyEventActive(DaliyEventManager.eDaliyEventType.DrawPriceDown) ? 1f - DaliyEventManager.Instance.GetFactor() : 1f;
		
		// Only money and cash draws are discounted. A repeat draw takes a further 0.2 off the
		// multiplier: without the event 1000 costs 800, and with a 0.1 factor the first draw costs
		// 900 and a repeat costs 700.
		if( eType == eBuyType.Normal || eType == eBuyType.Cash)
		{
			if(PlayerInfo.Instance.BuyID != 0)
			{
				//연속 구매
				fPrice *= (fDiscount + 0.8f - 1);
			}
			else
			{
				//첫 구매
				fPrice *= fDiscount;
			}
		}

		return (int)fPrice;
	}

#region 서버에 구입정보 패킷 요청
	/// <summary>
	/// 서버에 구입정보 패킷 요청.
	/// </summary>
#endregion

	public void BuyItem_Packet(int iGrade, bool bMail = false, string itemID = "")
	{
		// Clears the flags ResultWait polls, so it cannot finish on the previous purchase's
		// result.
		m_bResultOK = false;
        m_bSkillExisted = false;

        // The effect and its waiting coroutine start before the server answers; the callback
        // supplies the result later.
        ShowEffect(iGrade);
        SoundManager.Instance.PlayLoopSingleSound("Gotcha_001");

		float fDiscount = DaliyEventManager.Instance.IsDaliyEventActive(DaliyEventManager.eDaliyEventType.DrawPriceDown) ? 1f - DaliyEventManager.Instance.GetFactor() : 1f;

        bMailItem = bMail;

        if (!bMail)
        {
            PlayerInfo.Instance.BuyArtifact(iGrade,
                    fDiscount,
                    (p, success) =>
                    {
                        if (success)
                        {
                            // On success the server's buy ID is stored for repeat pricing, and the
                            // original item ID selects the item that is revealed.
                            var v = (CustomNetwork.GATCHA)p;
                            if (bMail)
                            {
                                PlayerInfo.Instance.BuyID = 0;
                            }
                            else
                            {
                                PlayerInfo.Instance.BuyID = v.buyID;
                            }

                            m_ResultItemInfo = GameInfo.m_ItemTable[v.itemOriginalID.ToString()];
                            m_bResultOK = true;

                            // An itemID of 0 sets m_bSkillExisted, which makes ResultWait open the
                            // existing-skill popup after the result panel.
                            if (v.itemID == 0)
                            {
                                m_bSkillExisted = true;
                            }
                            MissionManager.Instance.CheckOutGameMission(MissionManager.eMissionType2.Buy, m_ResultItemInfo);

                            AchieveManager.AddAchievementStep(AchieveManager.eType.Lottery, 1, false);

                            SetBtn();
                            SetGiftBtn();
                        }
                        else
                        {
                            // On failure the error is shown, the effect is hidden, ResultWait is
                            // stopped and the loop sound is silenced, so no result panel opens.
                            UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
                            m_ResultEffect.SetActive(false);
                            StopAllCoroutines();
                            SoundManager.Instance.SetPlayLoop(false, "Gotcha_001");
                        }
                    });
        }
        else
        {
            // The mail branch makes no server call. The item comes from itemID, BuyID 0 makes the
            // result panel use the coupon layout, and a mystique already in the player's list sets
            // m_bSkillExisted.
            PlayerInfo.Instance.BuyID = 0;

            // 우편 구매
            m_ResultItemInfo = GameInfo.m_ItemTable[itemID];
            if (m_ResultItemInfo.itemType.Equals("Mystique"))
            {
                if (PlayerInfo.Instance.m_MystiqueInfos.Find(delegate(PlayerInfo.ItemUserInfo x) { return x.itemIndex.Equals(m_ResultItemInfo.index); }) != null)
                {
                    m_bSkillExisted = true;
                }
                PlayerInfo.Instance.RefreshInfo(UIAtlasManager.eType.Item);
            }
            else
            {
                PlayerInfo.Instance.RefreshInfo(UIAtlasManager.eType.temp2);
            }
            m_bResultOK = true;

            SetBtn();
            SetGiftBtn();
        }
    }

    #region 구입한 패키지 이펙트 설정
    /// <summary>
    /// 구입한 패키지 이펙트 설정.
    /// </summary>
    #endregion

	bool m_bResultOK = false;
    bool m_bSkillExisted = false;
	GameInfo.ItemInfo m_ResultItemInfo;

#region 패키지 구입 처리
	/// <summary>
	/// 패키지 구입 처리.
	/// </summary>
#endregion

    public void BuyItem(eBuyType eType)
    {
		// Draws are refused while the artifact inventory is at its maximum.
		if(ItemManager.m_Artifacts.Count < PlayerInfo.Instance.m_ArtifactInvenMax)
        {
			int iGrade = 0;

			// Grade sent to the server: 1 for normal draws, 2 for rare draws and 10 for gift-point
			// draws.
			if( eType == eBuyType.Normal || eType == eBuyType.LotteryCoupon)
			{
				iGrade = 1;//Rare;
			}
			else if( eType == eBuyType.Cash || eType == eBuyType.LotteryHighCoupon)
			{
				iGrade = 2;//Legend;
			}
			else if( eType == eBuyType.LotteryPoint)
			{
				iGrade = 10;
			}
            // Price and balance are read before the confirmation popup and captured by the
            // delegate, so the check uses the values from when the button was pressed.
            int iPrice = GetBuyMoney(eType);
            long iCurMoney = 0;
            switch (eType)
            {
                case eBuyType.Cash:
                    iCurMoney = PlayerInfo.Instance.m_Cash;
                    break;
                case eBuyType.Normal:
                    iCurMoney = PlayerInfo.Instance.m_Money;
                    break;
                case eBuyType.LotteryCoupon:
                    iCurMoney = PlayerInfo.Instance.m_lotteryCoupon;
                    break;
                case eBuyType.LotteryHighCoupon:
                    iCurMoney = PlayerInfo.Instance.m_lotteryHighCoupon;
                    break;
                case eBuyType.LotteryPoint:
                    iCurMoney = PlayerInfo.Instance.m_lotteryPoint;
                    break;
            }
            string sTemp = Locale.Get("BuyRandomGearCaution");
			
            UIManager.PopupDialog.OpenTwoBtnPopup(sTemp, delegate(bool isOk)
           {
				if(isOk)
				{
					if(iCurMoney >= iPrice)
					{
						BuyItem_Packet(iGrade);
					}
					else
					{
						// When the balance is short, the shop opens on gold for grade 1 and on
						// cash for any other grade, including gift-point draws.
						UIManager.Instance.Open_GoldShop((iGrade==1)? GameInfo.PriceType.Gold: GameInfo.PriceType.Cash);
					}
					SetGiftBtn();
				}
			});
		}
       	else
        {
			string sText = Locale.Get("ArtifactMaxCountCaution");
			UIManager.PopupDialog.OpenOneBtnPopup( sText, null);
        }
	}

	private void ShowEffect(int iGrade)
	{
        m_ResultEffect.SetActive(true);
		
		// Grade 1 uses the normal box, and grades 2 and 10 use the rare box.
		m_Normaleffect.SetActive(iGrade == 1);
		m_RareEffect.SetActive(iGrade != 1);
		
		m_CurEffect		= (iGrade==1) ? m_Normaleffect		: m_RareEffect;
		m_CurSlot		= (iGrade==1) ? m_NormalEffectSlot 	: m_RareEffectSlot;
		
		m_CurEffect.animation.Stop();
		m_CurEffect.animation.Play("Box_Ani_Loop");

		// The result is revealed no sooner than two seconds later, even if the server answers at
		// once.
		StartCoroutine(ResultWait(2f));
    }

	private IEnumerator ResultWait(float fTime)
    {
		yield return new WaitForSeconds(fTime);

		// Polls each fixed update until the purchase callback or the mail path sets m_bResultOK; a
		// failed purchase stops this coroutine instead.
		while(!m_bResultOK)
        {
			yield return new WaitForFixedUpdate();
		}
		
		m_CurSlot.Set(m_ResultItemInfo);
		m_CurEffect.animation.Play("Box_Ani_Result");

        SoundManager.Instance.SetPlayLoop(false, "Gotcha_001");
        SoundManager.Instance.SoundPlay("Gotcha_002", -1);

		// Gives the result animation two more seconds before the result panel opens; the panel
		// uses BuyID to choose between the money and coupon layouts.
		yield return new WaitForSeconds(2f);
        
        //결과창 오픈
        m_UIBuyResult.OpenResult(m_ResultItemInfo, PlayerInfo.Instance.BuyID);

        if (m_bSkillExisted)
        {
            UIManager.Instance.OpenCompletePopUp(Locale.Get("~ExistedSkillLevelUpCompleted"), true);
        }
    }
}
