/*
 * Drives one stance card in the fist store, showing stats, price, lock, buy/equip buttons and an
 * enchant bar. SetStance picks the stance by zero-based index and resolves mItem, and then
 * UpdateUI picks one of three layouts. An unowned stance gets a price layout, an owned one a
 * select layout, and the equipped one a selected layout. The price that UpdateCurrentPrice
 * computes is kept in fields, and BuyStance, CanBuy and ConsumeMoney later read it. Buy and equip
 * requests take server callbacks that refresh the parent store, the lobby character and the
 * infinity tower lobby when present.
 */
using UnityEngine;

public class UIStance : MonoBehaviour
{
	public UI_FistStore m_FistStoreUI;

	public GameObject lockGo;		//레벨 제한으로 구매 불가능할 때 활성
	public UISprite m_SpriteCharacter;
	public UILabel m_LabelName;
	public UILabel lockLabel;		//레벨 제한으로 구매 불가능합니다.
	public UILabel hpLabel;
	public UILabel defLabel;
	public UILabel dodgeLabel;
	public UISprite stanceSprite;
	public UISprite moneyIconSprite;
	public UILabel priceLabel;
	
	public GameObject buyButtonGo;
	public GameObject equipButtonGo;
	public GameObject equippedMarkGo;
	
	public GameObject fistEnchantBarGo;
	public GameObject fistEnchantPlusButtonGo;
	public GameObject fistEnchantMaxButtonGo;

	public GameObject SetTutorialBtn;				// 튜토리얼 셔터 스피드 버튼에 대한 정보를 기억하는 곳.

	public UISprite fistEnchantBarSprite;
	public UISprite selectBgSprite;
	//UI_FistStore에서 설정해줌
	public UILabel equipLabel;
	public UIButton equipButton;
	public UILabel m_SimpleDesc;

	//Sale
	public GameObject saleMark;
	public GameObject salePrice;
	public UILabel salePriceLabel;
	public UISprite salePriceIcon;
	// 4.4 : 강권 : 슈퍼 펀치 뻥튀기
	private UISprite 	Star_BG;
	private UILabel 	Star_Label;
	private UISprite 	Star_Gage_BG;
	private UISprite 	Star_Gage_Bar;
	private UILabel 	Label_TheOneMaxValue;
	private UILabel 	Label_TheOneTime;

	/// <summary>
	/// Holds the owned Item from ItemManager.m_Stances, or a new preview Item built from
	/// PlayerInfo.NewItem when the stance is not owned.
	/// </summary>
	private Item mItem = null;

	/// <summary>
	/// Zero-based card index; every stance key is mIndex+1 as a string, so index 0 reads key "1".
	/// </summary>
	private int mIndex;
	private GameInfo.PriceType currPriceType;
	/// <summary>
	/// The discounted price after UpdateCurrentPrice, paired with currPriceType; both stay as they
	/// were for owned stances.
	/// </summary>
	private int currPrice;
	
	void OnEnable()
	{
		// The star and gauge widgets are only looked up in versions that support stance training,
		// so in older versions these fields stay null. The names are fixed child paths, and the
		// digit labels are found beneath their parent labels.
		if (GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
		{
			this.Star_BG	= this.transform.FindChild("42_Sprite_FistNameBG/48_Sprite_StarBG").GetComponent<UISprite>();
			this.Star_Label = this.Star_BG.transform.FindChild("49_Label_StarDigit").GetComponent<UILabel>();
			this.Star_Gage_BG	= this.transform.FindChild("42_Sprite_FistNameBG/45_Sprite_ExpGagueBG").GetComponent<UISprite>();
			this.Star_Gage_Bar	= this.Star_Gage_BG.transform.FindChild("46_Sprite_ExpGague").GetComponent<UISprite>();
			
			UILabel Label_TheOne_EXP = Radical.FindChildIncludingDeactivated( this.transform,"24_Label_OneCombo" ).GetComponent<UILabel>();
			this.Label_TheOneMaxValue	= Radical.FindChildIncludingDeactivated( Label_TheOne_EXP.transform,"24_Label_OneComboDigit" ).GetComponent<UILabel>();		
	
			UILabel Label_TheOne_Time = Radical.FindChildIncludingDeactivated( this.transform,"24_Label_OneDuration" ).GetComponent<UILabel>();
			this.Label_TheOneTime 	= Radical.FindChildIncludingDeactivated( Label_TheOne_Time.transform,"24_Label_OneDurationDigit" ).GetComponent<UILabel>();			
		}		
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	//New Only...
	public void OpenStanceInfo()
	{
		UIManager.PopupItemInfo.ShowItem(mItem, true);
	}
	
	public void SetStance(int idx)
	{
		mIndex = idx;
		
		// Addition runs before concatenation here, so idx 2 gives "3", not "21".
		string classType = idx+1 + "";
		if(PlayerInfo.Instance.IsBoughtStance(classType))
		{
			mItem = ItemManager.m_Stances[classType];
		}
		else
		{
			mItem = new Item(PlayerInfo.Instance.NewItem(classType));
		}
		
		UpdateUI();
		
		// ■■■■■■■■■■■ 튜토리얼 셔터 스피드 버튼을 기억한다. ■■■■■■■■■■■
		if( idx == 0 && PlayerInfo.Instance.m_TutorialState < TutorialManager.TutorialType.BeginnerStance )
		{
			TutorialUICustom.Instance.m_Tutorial_TempBtn = SetTutorialBtn;
		}
	}
	
	private void UpdateUI()
	{
		int hp = 0;
		int def = 0;
		int dodge = 0;

		// The skill values are cast to int, which drops any fractional part.
		hp += (int)mItem.GetSkillValue("HP");
		def += (int)mItem.GetSkillValue("DEF");
		dodge += (int)mItem.GetSkillValue("Dodge");
			
		m_LabelName.text = Locale.Get( mItem.m_Info.name );
		hpLabel.text = hp.ToString();
		defLabel.text = def.ToString();
		stanceSprite.spriteName = mItem.m_Info.icon;
		m_SpriteCharacter.spriteName = "Fist_" + mItem.m_Info.classType;
		
		m_SimpleDesc.text = Locale.Get(mItem.m_Info.miniDesc);
		
		// An unowned stance shows the price layout; an owned one shows the selected or selectable
		// layout, depending on whether it is equipped.
		if( !PlayerInfo.Instance.IsBoughtStance((mIndex+1).ToString()) )
		{
			UpdateCurrentPrice();
			UIManager.Instance.EnchantStanceUpgrade(Star_BG, Star_Label, Label_TheOneMaxValue, Label_TheOneTime, Star_Gage_Bar, null, mItem, null, false);
		}
		else
		{
			if (PlayerInfo.Instance.IsEquipedItem(mItem))
			{
				UpdateUISelectedStance();
			}
			else
			{
				UpdateUIBoughtStance();
			}
			// 4.4버젼 강권 : Stance strengthening 로직 추가
			if (GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
			{
				// For owned stances in training-capable versions, the hp and def labels and the
				// star widgets go to UIManager, which refreshes the enchant data.
				UIManager.Instance.EnchantStanceHPdef(mIndex, mItem, hpLabel, defLabel);
				this.Star_BG.gameObject.SetActive(true);
				this.Star_Gage_BG.gameObject.SetActive(true);
				UIManager.Instance.EnchantStanceUpgrade(Star_BG, Star_Label, Label_TheOneMaxValue, Label_TheOneTime, Star_Gage_Bar, null, mItem, null, false);
			}
			
		}
	}
	
	private void UpdateCurrentPrice()
	{
		GameInfo.StancePriceInfo table = GameInfo.m_StancePriceTable[mItem.m_Info.classType];
		UIAtlasManager.eType salType = UIAtlasManager.eType.Cash;
		// The normal price applies when the stance has no limit or the player meets the level;
		// otherwise the limitBuy price and currency apply.
		if( table.limitType == "None" || PlayerInfo.Instance.m_Level >= table.limitValue )
		{
			this.currPrice = table.buyValue;
			// Enum.Parse throws if the table's currency string names no member of the enum.
			this.currPriceType = (GameInfo.PriceType)System.Enum.Parse(typeof(GameInfo.PriceType), table.buyType);
			salType = (UIAtlasManager.eType)System.Enum.Parse(typeof(UIAtlasManager.eType), table.buyType);
		}
		else
		{
			this.currPrice = table.limitBuyValue;
			this.currPriceType = (GameInfo.PriceType)System.Enum.Parse(typeof(GameInfo.PriceType), table.limitBuyType);
			salType = (UIAtlasManager.eType)System.Enum.Parse(typeof(UIAtlasManager.eType), table.limitBuyType);
		}
		
		if( table.saleFactor > 0 )
		{
			// On sale, this label shows the price before the discount, and priceLabel later shows
			// the discounted one.
			salePriceLabel.text = this.currPrice.ToString();
			saleMark.SetActive(true);
			salePrice.SetActive(true);
			UIAtlasManager.Instance.SetIconName(salePriceIcon, salType, 0);
		}
		else
		{
			saleMark.SetActive(false);
			salePrice.SetActive(false);
		}
		
		// saleFactor is a percent: a price of 1000 at saleFactor 20 gives (1 - 0.2) * 1000 = 800,
		// and the int cast truncates any fraction.
		this.currPrice = (int)((1.0f-(table.saleFactor/100.0f))*this.currPrice);
		
		UpdateUIBuyStance();
	}
	
	private void SetEquipButtonTouchable(bool touchable)
	{
		equipButton.isEnabled = touchable;
	}
	
	public void BuyStance()
	{
		// Money prices use the money message format; every other currency uses the cash one.
		string format = (currPriceType == GameInfo.PriceType.Money) ? "FistBuyMoney" : "FistBuyCash";
		string msg = Locale.Get(format, new System.Object[] { Locale.Get(mItem.m_Info.name), currPrice });
		
		UIManager.PopupDialog.OpenTwoBtnPopup( msg, delegate(bool isOk)
		{
			if(isOk)
			{
				// Funds are checked only after the player confirms, and a shortfall opens the shop
				// for that currency instead of sending a request.
				if( CanBuy() )
				{
					PlayerInfo.Instance.BuyStance( (mIndex+1).ToString(), 
					delegate(HttpNetwork.Packet p, bool success)
					{
						if(success)
						{
							if(GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && UI_InfinityTower_Lobby.Instance != null)
							{
								if(UI_InfinityTower_Lobby.Instance.InfinityTowerLobby)
								{
									UI_InfinityTower_Lobby.Instance.SetStanceHaveList();
									UIManager.Instance.CheckInfinityStart();
								}
							}
							if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
							{
								UIManager.Instance.CheckInfinityStart();
							}
							// Only in offline mode does the client add the item and deduct the
							// price itself.
							if( !PlayerInfo.Instance.IsOnLine )
							{
								ItemManager.AddItem( PlayerInfo.Instance.NewItem((mIndex+1).ToString()) );
								ConsumeMoney();
							}
							
							SoundManager.Instance.SoundPlay("Money_Get", -1);
							// The store refresh redraws the cards, so this card moves to its owned
							// layout.
							m_FistStoreUI.RefreshStanceInfo();
							
							string msg2 = Locale.Get("FistBuySuccess", new System.Object[] { Locale.Get(mItem.m_Info.name) });
							UIManager.PopupDialog.OpenOneBtnPopup( msg2, null );
						}
						else
						{
			                UIManager.PopupDialog.OpenOneBtnPopup( p.LOCALIZED_ERROR_MESSAGE, null );
						}
					});
				}
				else
				{
					UIManager.Instance.Open_GoldShop(currPriceType);
				}
			}
		});
	}
	
	public void EquipStance()
	{
		// Uses m_UserInfo.id, so it applies to an owned stance, which SetStance resolves from
		// ItemManager.m_Stances.
		PlayerInfo.Instance.EquipStance( mItem.m_UserInfo.id, 
		delegate(HttpNetwork.Packet p, bool success)
		{
			if(success)
			{
				m_FistStoreUI.RefreshStanceInfo();
					
				string msg = Locale.Get( "FistSelected", new System.Object[] { Locale.Get(mItem.m_Info.name) } );
				UIManager.PopupDialog.OpenOneBtnPopup( msg, null );

				// 메인 로비 캐릭터 스탠스 갱신
				UI_OPMainLobby_Character.Instance.SetStanceEffect();
				
				
				//무한의 탑 초기화
				if(GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && UI_InfinityTower_Lobby.Instance != null)
				{
					// Changing stance clears the infinity tower progress and re-applies the lobby
					// stance effect.
					UI_InfinityTower_Lobby.Instance.ClearInfinityTower();
					UI_InfinityTower_Lobby.Instance.SetStanceEffect();
					UIManager.Instance.CheckInfinityStart();
				}
				
				
            }
            else
            {
                UIManager.PopupDialog.OpenOneBtnPopup( p.LOCALIZED_ERROR_MESSAGE, null );
            }
		});
	}
	
	private void ConsumeMoney()
	{
		// Currency types other than Cash and Money deduct nothing.
		if( this.currPriceType == GameInfo.PriceType.Cash )
		{
			PlayerInfo.Instance.PayCash(this.currPrice);
		}
		else if( this.currPriceType == GameInfo.PriceType.Money )
		{
			PlayerInfo.Instance.PayMoney(this.currPrice);
		}
	}
	
	private bool CanBuy()
	{
		bool res = false;
		
		Util.DebugLog("currPriceType :" + currPriceType);	
		Util.DebugLog("currPrice : " + currPrice);	
	    // Any currency other than Cash or Money leaves res false, so BuyStance opens the gold
	    // shop.
	    if( currPriceType == GameInfo.PriceType.Cash )
		{
			if(currPrice <= PlayerInfo.Instance.m_Cash)
			{
				res = true;
			}
			else
			{
				res = false;
			}

		}
		else if(currPriceType == GameInfo.PriceType.Money)
		{
			if(currPrice <= PlayerInfo.Instance.m_Money)
			{
				res = true;
			}
			else
			{
				res = false;
			}
		}
		return res;
	}
	
	public void ResetUI()
	{
		//invisible buy button and active fist bar
		if( PlayerInfo.Instance.IsBoughtStance((mIndex+1).ToString()) )
		{
			// Unowned cards keep their price layout; only owned ones switch to the select layout.
			UpdateUIBoughtStance();
		}
	}
	
	private void UpdateUIBoughtStance()
	{
		saleMark.SetActive(false);
		salePrice.SetActive(false);
		buyButtonGo.SetActive(false);
		
		equipButtonGo.SetActive(true);
		equippedMarkGo.SetActive(false);
		
		// In the infinity tower lobby, a stance whose useCharacter flag is set cannot be selected.
		if(GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && UI_InfinityTower_Lobby.Instance != null)
		{
			if(UI_InfinityTower_Lobby.Instance.InfinityTowerLobby)
			{
				if(ItemManager.m_Stances[(mIndex+1).ToString()].m_UserInfo.useCharacter)
				{
					equipLabel.text = Locale.Get("~NotActive");
					equipButton.isEnabled = false;
				}
				else
				{
					equipLabel.text = Locale.Get("Select");
					if(equipButton.isEnabled == false)
						equipButton.isEnabled = true;
				}
			}
			else
			{
				equipLabel.text = Locale.Get("Select");
				if (equipButton.isEnabled == false)
					equipButton.isEnabled = true;
			}
		}
		else
		{
			equipLabel.text = Locale.Get("Select");
			if (equipButton.isEnabled == false)
				equipButton.isEnabled = true;
		}
		
		// The unselected background sprite; UpdateUISelectedStance sets the highlighted one.
		selectBgSprite.spriteName = "02_Store__Kungfu_Btn_Select_No";
		
		if(lockGo.activeInHierarchy)
			lockGo.SetActive(false);
		
		
		fistEnchantPlusButtonGo.SetActive(true);
		fistEnchantMaxButtonGo.SetActive(false);

		ChangeEnchantBar ();
	}
	
	private void UpdateUIBuyStance()
	{
		buyButtonGo.SetActive(true);
		equipButtonGo.SetActive(false);
		fistEnchantBarGo.SetActive(false);
		fistEnchantPlusButtonGo.SetActive(false);
		fistEnchantMaxButtonGo.SetActive(false);
		
		UIAtlasManager.eType iconType = (currPriceType == GameInfo.PriceType.Money) ? UIAtlasManager.eType.Money : UIAtlasManager.eType.Cash;
		UIAtlasManager.Instance.SetIconName(moneyIconSprite, iconType, 0);
		priceLabel.text = currPrice + "";
		
		SetLock();
	}
	
	void SetLock()
	{
		GameInfo.StancePriceInfo table = GameInfo.m_StancePriceTable[mItem.m_Info.classType];
		// The lock depends only on level against limitValue, with no check of limitType.
		if( PlayerInfo.Instance.m_Level >= table.limitValue )
		{
			lockGo.SetActive(false);
		}
		else
		{
			lockGo.SetActive(true);
			lockLabel.text = Locale.Get("~StanceLockInfoLevel", new System.Object[] { table.limitValue });
		}
	}
	
	public void Refresh()
	{
		UpdateUI();
		
		// The extra ChangeEnchantBar call runs only for owned stances, as it reads
		// ItemManager.m_Stances.
		if(PlayerInfo.Instance.IsBoughtStance(string.Empty + (mIndex+1)))
		{
			ChangeEnchantBar ();
		}
	}
	
	private void UpdateUISelectedStance()
	{
		saleMark.SetActive(false);
		salePrice.SetActive(false);
		buyButtonGo.SetActive(false);
		
		equipButtonGo.SetActive(true);
		equippedMarkGo.SetActive(true);
		
		// The equipped stance cannot be selected again, so its button is disabled.
		equipButton.isEnabled = false;
		equipLabel.text = Locale.Get("Selected");
		
		selectBgSprite.spriteName = "02_Store__Kungfu_Btn_Select";
		
		ChangeEnchantBar ();
	}

	void ChangeEnchantBar()
	{
		if(!fistEnchantBarGo.activeInHierarchy)
			fistEnchantBarGo.SetActive(true);
		
		string classType = (mIndex+1) + "";
		Item fist = ItemManager.m_Stances[classType];
		// Levels 1 to 8 map onto 0 to 1: level 4 gives 3/7 ≈ 0.43, and level 8 fills the bar and
		// swaps in the max button.
		float lv = (fist.m_UserInfo.level-1)/7.0f;
		fistEnchantBarSprite.fillAmount = lv;

		if(fist.m_UserInfo.level == 8)
		{
			fistEnchantPlusButtonGo.SetActive(false);
			fistEnchantMaxButtonGo.SetActive(true);
		}
	}
	
	public void RefreshInfo()
	{
		// Re-running SetStance resolves mItem again, so a stance bought since then is read from
		// ItemManager.m_Stances.
		SetStance(mIndex);
	}
}
