/*
 * Shows one skill in the store and handles buying or equipping it. SetItem stores the item index
 * and looks for an owned copy in ItemManager.m_Mystiques, or builds an unowned item with NewItem
 * so the slot can still be displayed. Refresh switches between the buy and equip buttons based on
 * ownership, and calls CheckLock to fill the lock state and price from
 * GameInfo.m_MystiqueLimitTable. CheckPrice relies on m_BuyItemInfo having been set by CheckLock,
 * and ConsumeMoney relies on the currency and price that CheckPrice last chose.
 */
using UnityEngine;



public class UISlotMystique : UISlotEquip
{
	public UIInventoryMystique m_ParentUI;
	public GameObject m_BtnEquip = null;
	public UILabel m_LableEquip = null;
	public UISprite m_SpriteEquip = null;

	public GameObject		saleMark;
	public GameObject		salePrice;
	public UILabel		salePriceLabel;
	public UISprite		salePriceIcon;


    /// <summary>
    /// Index of the skill shown here. RefreshItem uses it to search the owned items again.
    /// </summary>
    private string m_ItemIndex = string.Empty;
    private bool m_bHave = false;
    private bool m_bEquiped = false;

    /// <summary>
    /// Price and level-limit row for this skill. Only CheckLock sets it, and only while the skill
    /// is not owned.
    /// </summary>
    GameInfo.StancePriceInfo m_BuyItemInfo;


	void Start ()
	{
	}

	void Update ()
	{
	}
	
    protected override void Refresh()
    {
        base.Refresh();

        if (m_ItemInfo != null)
        {
            if (m_BtnEquip != null)
            {
                m_BtnEquip.SetActive(m_bHave);
            }

            if (m_BtnBuy != null)
            {
                m_BtnBuy.SetActive(!m_bHave);
            }

            // Only an owned skill has a user id that can be matched against the equipped list.
            if (m_bHave == true)
            {
                m_bEquiped = PlayerInfo.Instance.m_EquipedMystiques.Contains(m_Item.m_UserInfo.id);
                if (m_EquipMark != null)
                {
                    // Switching the mark off before setting it means an equipped mark goes from
                    // inactive to active, so its enable handlers run again.
                    m_EquipMark.SetActive(false);
                    m_EquipMark.SetActive(m_bEquiped);
                }

                if (m_BtnEquip != null)
                {
                    m_BtnEquip.GetComponent<UIButton>().isEnabled = !m_bEquiped;
                }
                if (m_LableEquip != null)
                {
                    m_LableEquip.text = m_bEquiped ? Locale.Get("Equiped") : Locale.Get("Equip");
                }
                if (m_bEquiped == true && m_SpriteEquip != null)
                {
                    m_SpriteEquip.spriteName = "02_Store__Kungfu_Btn_Select";
                }
            }
            CheckLock();
        }
    }

    public void RefreshItem()
    {
        GetMyItem(m_ItemIndex);
    }

    private void GetMyItem(string itemIndex)
    {
        // Reset first so a skill that is no longer owned falls back to the buy state. If more than
        // one owned copy has the same index, the first one found is used.
        m_bHave = false;
        foreach (Item item in ItemManager.m_Mystiques.Values)
        {
            if (item.m_Info.index == itemIndex)
            {
                m_bHave = true;
                Set(item);
                break;
            }
        }
    }


    public void SetItem(string itemIndex)
    {
        m_ItemIndex = itemIndex;
        GetMyItem(itemIndex);

        // An unowned skill still needs item info for display, so an item is made from the index
        // without adding it to the inventory.
        if (m_bHave == false)
        {
            m_Item = new Item(PlayerInfo.Instance.NewItem(m_ItemIndex));
        }

        Set(m_Item);

        //Tutorial
        if (m_Item.m_Info.index == "100" && PlayerInfo.Instance.m_Tutorial_Mystique == false)
        {
            TutorialUICustom.Instance.m_Tutorial_TempBtn = m_BtnEquip;
        }
    }

    private void CheckLock()
    {
        if (m_bHave == false)
        {
            m_BuyItemInfo = GameInfo.m_MystiqueLimitTable[m_ItemIndex];
            int price = 0;

            UIAtlasManager.eType limitType = UIAtlasManager.eType.Cash;
            // Only "Level" is handled. Any other limit type leaves the price at 0 and the sale
            // icon type at Cash.
            switch (m_BuyItemInfo.limitType)
            {
                case "Level":
                    if (m_BuyItemInfo.limitValue <= PlayerInfo.Instance.m_Level)
                    {
                        SetLock(false, string.Empty);
                        UIAtlasManager.Instance.SetIconName(m_SpritePrice, UIAtlasManager.eType.Money, 0);
                        price = m_BuyItemInfo.buyValue;

                        // Enum.Parse throws if buyType does not match a member name of eType.
                        limitType = (UIAtlasManager.eType)System.Enum.Parse(typeof(UIAtlasManager.eType), m_BuyItemInfo.buyType);	
                    }
                    else
                    {
                        SetLock(true, m_BuyItemInfo.limitType + " " + m_BuyItemInfo.limitValue.ToString());
                        UIAtlasManager.Instance.SetIconName(m_SpritePrice, UIAtlasManager.eType.Cash, 0);
                        price = m_BuyItemInfo.limitBuyValue;
                        limitType = (UIAtlasManager.eType)System.Enum.Parse(typeof(UIAtlasManager.eType), m_BuyItemInfo.limitBuyType);	
                    }
                    break;
            }

			// The original price is shown as the struck price, then reduced and truncated.
			// Example: 999 with saleFactor 15 gives 999 × 0.85 = 849.15, which becomes 849.
			if(m_BuyItemInfo.saleFactor > 0)
			{
				salePriceLabel.text = price.ToString();
				saleMark.SetActive(true);
				salePrice.SetActive(true);
				
				// 할인율 계산 정수
				price = (int)(price * (1f - m_BuyItemInfo.saleFactor / 100f));
				// IconName
				UIAtlasManager.Instance.SetIconName(salePriceIcon, limitType, 0);

			}
			else
			{
				saleMark.SetActive(false);
				salePrice.SetActive(false);
			}
			m_LabelPrice.text = price.ToString();
        }
        else
        {
			saleMark.SetActive(false);
			salePrice.SetActive(false);
            SetLock(false, string.Empty);
        }
    }

    public void OnClickEquip()
    {
        if (m_bEquiped == false)
        {
			int slotIndex = UI_SkillStore.Instance.iSoltNum;
			
			// Passes the store's selected slot number plus one. The result callback runs after the
			// request completes.
			PlayerInfo.Instance.EquipMyticqe(m_Item.m_UserInfo.id, slotIndex+1, (p, success) =>
			{
                if (success == true)
				{
					// TOP BUTTON LAYER OFF
					if ( m_ParentUI != null)
					{
						m_ParentUI.gameObject.SetActive(false);
					}

					
					// 착용 UI 다시세팅
					UI_OPMainLobby_Character.Instance.SetItemSlot();
					// 구매 및 장착 성공문구 
					UI_SkillStore.Instance.BuyResultPopUp(Locale.Get("EquipOK"));
					UI_SkillStore.Instance.SetSkillSlot();
					// 스킬 장착 업적.
					AchieveManager.CheckAchievements(AchieveManager.eType.EquipSkill, false);

				}
				else
                {
                    UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
                }				
			});						

        }
        // 같은거 착용시 "고유번호가 다른 스킬을 사용하게 슬롯에 끼우세요" 메시지 처리
        else
        {
            UI_SkillStore.Instance.BuyResultPopUp(Locale.Get("UniqueNumDiff"));
        }
    }

    public void OnClickBuy()
    {
        string confirmMsg = Locale.Get("BuyConfirm");
        UIManager.PopupDialog.OpenTwoBtnPopup(confirmMsg, (isOk) =>
            {
                if (isOk)
                {
                    // Not enough currency opens the shop for the currency that CheckPrice
                    // selected.
                    if (CheckPrice() == true)
                    {
						PlayerInfo.Instance.BuyMysticque(m_ItemIndex, (p,success) =>
						{
							if (success == true)
							{
								// When offline, the item is added and the price is charged here.
								// The online path leaves both to the BuyMysticque call.
								if (PlayerInfo.Instance.IsOnLine == false)
								{
									ItemManager.AddItem(PlayerInfo.Instance.NewItem(m_ItemIndex));
									ConsumeMoney();
								}
								MissionManager.Instance.CheckOutGameMission(MissionManager.eMissionType2.Buy, GameInfo.m_ItemTable[m_ItemIndex]);
								SoundManager.Instance.SoundPlay("Money_Get", -1);
								
								if (m_ParentUI != null)
								{
									// Rebuilding the parent UI lets the slot reflect the new
									// ownership.
									m_ParentUI.RefreshUI();
								}
							}
							else
							{
								UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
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

    GameInfo.PriceType currPriceType;
    int curPrice;
    /// <summary>
    /// Chooses the currency from the lock overlay, matching the branches in CheckLock. Unlocked
    /// uses game money at buyValue. Locked uses premium cash at limitBuyValue. Either is reduced by
    /// saleFactor percent, as CheckLock shows it. It also stores the currency and price that
    /// ConsumeMoney will charge.
    /// </summary>
    private bool CheckPrice()
    {
        long havePrice = 0;
        // activeInHierarchy also depends on parent objects, so the slot must be on screen for the
        // unlocked branch to be picked correctly.
        if (m_LockObj.activeInHierarchy == false)
        {
            havePrice = PlayerInfo.Instance.m_Money;
            curPrice = m_BuyItemInfo.buyValue;
            currPriceType = GameInfo.PriceType.Money;
        }
        else
        {
            havePrice = PlayerInfo.Instance.m_Cash;
            curPrice = m_BuyItemInfo.limitBuyValue;
            currPriceType = GameInfo.PriceType.Cash;
        }
        curPrice = (int)(curPrice * (1f - m_BuyItemInfo.saleFactor / 100f));
        // Equal balance is enough. For example, 500 money against a buyValue of 500 passes.
        return havePrice >= curPrice;
    }

    private void ConsumeMoney()
    {
        // Uses the currency and price from the last CheckPrice call, so CheckPrice must run first.
        if (currPriceType == GameInfo.PriceType.Cash)
        {
            PlayerInfo.Instance.PayCash(curPrice);
        }
        else if (currPriceType == GameInfo.PriceType.Money)
        {
            PlayerInfo.Instance.PayMoney(curPrice);
        }
    }
}
