/*
 * Drives the enchant panel for a single mystique or artifact. A chosen item is shown with its
 * next-level text and its money and cash prices, and an upgrade request is sent to the server once
 * the player confirms the price. The server callback only records m_bResponseOK and m_bSuccess.
 * The Result coroutine, started through EnchantUIResult from UI_ShopItem_EnchantWait.OnDisable,
 * polls those flags and then shows the success or fail overlay and refreshes inventories and lobby
 * slots. The wait, success and fail overlays also act as a busy lock that IsPossibility checks,
 * and SetButton clears the flags and overlays when the panel closes.
 */
using UnityEngine;
using System.Collections;

public class UI_ShopItem_Enchant : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until the panel has been enabled and has run its first
    /// Start.
    /// </summary>
    static public UI_ShopItem_Enchant Instance;

    public enum eEnchantType
    {
        Money,
        Cash,
    }

    public UISlot m_Slot;

    public UILabel m_NextSkillInfo;
    public UILabel m_NormalEnchantLable;
    public UILabel m_CashEnchantLable;

    public Item m_Item;

    public GameObject m_NormalEnchantButton;
    public GameObject m_CashEnchantButton;
    public GameObject m_MaxEnchantButton;

    public GameObject m_EnchantSuccess;
    public GameObject m_EnchantFail;
    public GameObject m_EnchantWait;

    public BoxCollider m_ExitButton;

    public GameObject m_MissionInfo;
    public UILabel m_MissionInfoLabel;

    int enchantPrice;
    int enchantCashPrice;

    /// <summary>
    /// Written by the network callback and read by Result. m_bResponseOK is set after both server
    /// success and failure, so Result also stops waiting after a failed request.
    /// </summary>
    bool m_bResponseOK;
    bool m_bSuccess;

    GameInfo.PriceType currPriceType;
    public eEnchantType m_eEnchantType;

	// Use this for initialization
	void Start ()
    {
        Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnEnable()
    {
        // Offline players get a popup and the panel deactivates itself at once. Otherwise SetStart
        // clears m_Item, so any item must be assigned after the panel is activated.
        if (!PlayerInfo.Instance.IsOnLine)
        {
            UIManager.PopupDialog.ShowOfflinePopup();
            gameObject.SetActive(false);
            return;
        }
        SetStart();
        SetMissionInfo();
    }

    void OnDisable()
    {
        // Clearing the flags and hiding the result overlays here lets IsPossibility pass the next
        // time the panel opens.
        SetButton();
    }

    public void SetMissionInfo()
    {
        m_MissionInfo.SetActive(false);


        // The mission hint is shown only while the mission list holds an entry whose info index is
        // 71.
        var mission = MissionManager.Instance.m_MissionList.Find(obj => obj.m_Info.index == 71);

        if (mission != null)
        {
            m_MissionInfo.SetActive(true);
            m_MissionInfoLabel.text = Locale.Get("~UIMissionDescEnchantFullArtifact");
        }
    }

    public void SetButton()
    {
        m_bResponseOK = false;
        m_bSuccess = false;

        m_ExitButton.enabled = true;


        m_EnchantSuccess.SetActive(false);
        m_EnchantFail.SetActive(false);
    }

    public void SetStart()
    {
        m_NextSkillInfo.gameObject.SetActive(true);
        m_NormalEnchantLable.text = "0";
        m_CashEnchantLable.text = "0";
        m_Item = null;
        // Passing false shows the normal and cash buttons and hides the max button.
        SetEnchantButton(false);
    }

    public void SetItem(Item item)
    {
        m_Item = item;
        SetEnchantItemInfo();
    }

    public void SelectArtifacts()
    {
        // Slot number 3 marks an inventory opened from the enchant panel rather than for an equip
        // slot.
        UI_SkillStore.Instance.OpenInventory_Change(UI_SkillStore.eControlType.Change, 3);
    }

    public void SetEnchantItemInfo()
    {
        m_Slot.Set(m_Item);
        UpdateEnchantInfo();
    }

    
    
    public void UpdateEnchantInfo()
    {
        // Items whose level is within the enchant price table length get prices and next-level
        // text. Above that, the text is hidden and only the max button shows. A positive GetTurn
        // adds a prefix, e.g. 3 puts the active-count label, " : 3, " before the description.
        if (m_Item.m_UserInfo.level <= GameInfo.m_EnchantPriceTable.Length)
        {
            string turn = string.Empty;
            int check = m_Item.GetTurn(true);

            if (check > 0)
            {
                turn = Locale.Get("ActiveCount") + " : " + check.ToString() + ", ";
            }                

            m_NextSkillInfo.text = turn + m_Item.GetDesc(true);

            enchantPrice = m_Item.EnchantPrice;
            enchantCashPrice = m_Item.CashPrice;

            m_NormalEnchantLable.text = enchantPrice.ToString();
            m_CashEnchantLable.text = enchantCashPrice.ToString();
            SetEnchantButton(false);
        }
        else
        {
            m_NextSkillInfo.gameObject.SetActive(false);
            SetEnchantButton(true);
        }
    }

    public void SetEnchantButton(bool bSet)
    {
        m_NormalEnchantButton.SetActive(!bSet);
        m_CashEnchantButton.SetActive(!bSet);
        m_MaxEnchantButton.SetActive(bSet);
    }

    public void MoneyEnchant()
    {
        // Ignored while any wait, success or fail overlay is visible, which blocks a second
        // request while one is pending or showing.
        if (IsPossibility())
        {
            EnchantArtifac(eEnchantType.Money);
        }
    }

    public void CashEnchant()
    {
        if (IsPossibility())
        {
            EnchantArtifac(eEnchantType.Cash);
        }
    }

    public void EnchantArtifac(eEnchantType type)
    {
        // The server receives 1 for money and 2 for cash.
        int iPriceType = type == eEnchantType.Money ? 1 : 2;

        long totalPrice = type == eEnchantType.Cash ? PlayerInfo.Instance.m_Cash : PlayerInfo.Instance.m_Money;
        int price = type == eEnchantType.Cash ? enchantCashPrice : enchantPrice;


        if (m_Item == null)
        {
            UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("SelectArtifactCaution"), null);
            return;
        }


        // If the player has too little of the chosen currency, the gold shop opens for that
        // currency and no request is sent.
        if (totalPrice < price)
        {
            if (iPriceType == 1)
            {
                currPriceType = GameInfo.PriceType.Money;
            }
            else
            {
                currPriceType = GameInfo.PriceType.Cash;
            }
            UIManager.Instance.Open_GoldShop(currPriceType);
            return;
        }

        string strDesc = iPriceType == 1 ? Locale.Get("EnchantPriceMoney", price) : Locale.Get("EnchantPriceCash", price);


        UIManager.PopupDialog.OpenTwoBtnPopup(strDesc, delegate(bool isOk)
        {
            if (isOk)
            {
                // Exit stays locked and the wait overlay stays up until Result finishes. The loop
                // sound started here is stopped by Result.
                m_ExitButton.enabled = false;
                m_EnchantWait.SetActive(true);
                m_bResponseOK = false;
                m_bSuccess = false;
                SoundManager.Instance.PlayLoopSingleSound("Upgrade_001");

                PlayerInfo.OnResult action = delegate(HttpNetwork.Packet p, bool success)
                {
                    if (success)
                    {
                        var up = (CustomNetwork.UPGRADEITEM)p;

                        m_bResponseOK = true;
                        // An upgrade value of 1 means the enchant took; any other value leads
                        // Result to show the fail overlay.
                        m_bSuccess = up.upgrade == 1;

                        AchieveManager.AddAchievementStep(AchieveManager.eType.Enchant);

                        // 인챈트 +1 완성시
                        MissionManager.Instance.CheckOutGameMission(MissionManager.eMissionType2.Enchant, m_Item.m_Info);

                        // 인챈트 5단계 달성시
                        if (ItemManager.GetItem(m_Item.m_UserInfo.id, m_Item.m_ItemType).IsFullEnchant == true)
                        {
                            // The full-enchant check re-reads the item from ItemManager, so it
                            // sees the state ItemManager holds after the upgrade.
                            MissionManager.Instance.CheckOutGameMission(MissionManager.eMissionType2.EnchantFull, m_Item.m_Info);
                        }
                    }
                    else
                    {
                        // A failed request still sets m_bResponseOK with m_bSuccess false, so
                        // Result shows the fail overlay behind the error popup.
                        m_bResponseOK = true;
                        UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
                    }
                };

                //이벤트에 강화 성공 확률 증가일때 강화시도
                float fEnchantFactor = DaliyEventManager.Instance.IsDaliyEventActive(DaliyEventManager.eDaliyEventType.EnchantProbabilityUp) ? 1 + DaliyEventManager.Instance.GetFactor() : 1;

                // During the daily probability event the factor is 1 plus the event factor, e.g.
                // 0.2 gives 1.2; otherwise it is 1.
                if (m_Item.m_ItemType == eItemType.Mystique)
                {
                    PlayerInfo.Instance.UpgradeMyticqe(m_Item.m_UserInfo.id, iPriceType, fEnchantFactor , action);
                }
                else if (m_Item.m_ItemType == eItemType.Artifact)
                {
                    PlayerInfo.Instance.UpgradeArtifact(m_Item.m_UserInfo.id, iPriceType, fEnchantFactor, action);
                }
            }
        });



    }

    //화면 효과 보여지고 탈출 가능하게 수정
    public void EnchantUIResult()
    {
        // Called from UI_ShopItem_EnchantWait.OnDisable.
        StartCoroutine(Result());
    }

    IEnumerator Result()
    {
        // Polls once per fixed update until the callback has reported a response.
        while (true)
        {
            if (m_bResponseOK)
            {
                break;
            }

            yield return new WaitForFixedUpdate();
        }

        SoundManager.Instance.SetPlayLoop(false, "Upgrade_001");

        if (m_bSuccess)
        {
            // Reloads the upgraded item from ItemManager. This runs SetEnchantItemInfo again, so
            // the prices and text show the new level.
            SetItem(ItemManager.GetItem(m_Item.m_UserInfo.id, m_Item.m_ItemType));

            // A level of exactly 8 after the upgrade triggers a count-info send on the lobby
            // character UI.
            if (m_Item.m_UserInfo.level == 8)
            {
                UI_OPMainLobby_Character.Instance.SendCheckCountInfo();
            }

            m_EnchantSuccess.SetActive(true);

            if (m_Item.m_ItemType == eItemType.Mystique)
            {
                if (UIInventoryMystique.Instance != null)
                    UIInventoryMystique.Instance.RefreshUI();
            }
            else
            {
                if (UIInventoryArtifact.Instance != null)
                    UIInventoryArtifact.Instance.Refresh();
            }


            UI_OPMainLobby_Character.Instance.SetItemSlot();            
            UI_SkillStore.Instance.SetSkillSlot();
            SoundManager.Instance.SoundPlay("Upgrade_002_Success");
        }
        else
        {
            m_EnchantFail.SetActive(true);
            SoundManager.Instance.SoundPlay("Upgrade_003_Failure");
        }


        
        // Clears the flags and unlocks exit. The result overlay stays visible, which keeps
        // IsPossibility false until the overlay is hidden or the panel is disabled.
        m_bResponseOK = false;
        m_bSuccess = false;
        m_ExitButton.enabled = true;
    }

    public bool IsPossibility()
    {
        bool bSet = false;
        if (!m_EnchantWait.activeInHierarchy &&
            !m_EnchantSuccess.activeInHierarchy &&
            !m_EnchantFail.activeInHierarchy)
        {
            bSet = true;
        }
        return bSet;
    }
}
