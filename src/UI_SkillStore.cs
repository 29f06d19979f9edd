/*
 * Runs the equip store screen for either mystiques or artifacts, as chosen by SetInit. It titles
 * the panel, shows owned counts, fills three equip slots from PlayerInfo's equipped lists, and
 * opens the inventory, buy, book and enchant sub-panels. m_SelectType, set in SetInit, decides
 * which tables, inventories and server calls most later methods use. iSoltNum records which slot
 * an opened inventory is serving. Slot purchases run through OpenSlot, which picks the price, and
 * then OpenSlotResult, which confirms, sends the buy request and refreshes labels and slots on
 * success.
 */
using UnityEngine;

public class UI_SkillStore : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other panels can reach it before Start runs.
    /// </summary>
    static public UI_SkillStore Instance;

    public enum eControlType
    {
        Sell,
        Change,
    }

    public enum eSelectType
    {
        Mystique = 0,
        Artifact,
    }


    public GameObject m_SlotInfo_Obj;
    public UISlot    m_SlotInfo;

    public eSelectType      m_SelectType;
    public eControlType     m_ControlType;

    public UISprite m_TitleIcon;
    public UILabel  m_PanelLable;
    public UILabel  m_PlayerBookLable;
    public UILabel  m_PlayerBookCountLable;
    public UILabel m_BookButtonLable;
    public UISlotEquip[] m_Slots;
    public GameObject m_BookButton;
    public GameObject m_ArtifactBuyButton;

    public GameObject m_UIBookList;
    public GameObject m_UIInventoryMystique;
    public GameObject m_UIInventoryArtifact;
    public GameObject m_UIItemBuy;

    public UI_ShopItem_Enchant m_UIItemEnchant;       // 엔챈트 창

    public int iSoltNum;        // 현재 선택한 슬롯 넘버.. 0 ~ 2 or 3 ( 3일 경우 강화창에서 선택하는경우 )

    public GameObject m_UIStartPanel;
    public GameObject m_Tutorial_MystiqueBtn;

    public GameObject m_DescBG;

    /// <summary>
    /// Set by OpenSlot and read by OpenSlotResult to open the gold shop in the currency that was
    /// short.
    /// </summary>
    GameInfo.PriceType currPriceType;  

    void Start()
    {
        
    }

    void Update()
    {
    }

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Each time the store opens, everything under the center anchor is hidden and only the
        // start panel is left visible.
        Util.SetAllVisible(gameObject.transform.FindChild("01_Anchor_Center"), false);
        
        m_UIStartPanel.SetActive(true);
    }

    void OnDisable()
    {
        UI_OPMainLobby_Character.Instance.SetItemSlot();

        


        // The infinity tower lobby is refreshed only on client versions that include it and only
        // when its instance exists.
        if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && UI_InfinityTower_Lobby.Instance != null)
        {
            UI_InfinityTower_Lobby.Instance.SetItemSlot();
        }

    }
    public void SetInit(eSelectType etype)
    {
        m_SelectType = etype;

        // Opening a type clears that type's new-item flag on the lobby character UI.
        if (m_SelectType == eSelectType.Mystique)
            UI_OPMainLobby_Character.Instance.m_bNewMystique = false;
        else
            UI_OPMainLobby_Character.Instance.m_bNewAritfact = false;

        SetStartLable();
        SetSkillSlot();
    }

    public void SetHaveCountLable()
    {
        int iCount = 0;
        // The switch replaces this dictionary. The label reads owned/limit, e.g. 5 artifacts with
        // an inventory max of 20 gives 5/20; for mystiques the limit is the size of the whole
        // mystique list.
        var itemDic = new System.Collections.Generic.Dictionary<int, Item>();

        switch (m_SelectType)
        {
            case eSelectType.Artifact:
                itemDic = ItemManager.m_Artifacts;
                iCount = PlayerInfo.Instance.m_ArtifactInvenMax;
                break;

            case eSelectType.Mystique:
                itemDic = ItemManager.m_Mystiques;
                iCount = GameInfo.m_MystiqueList.Count;
                break;
        }

        m_PlayerBookCountLable.text = itemDic.Count + "/" + iCount.ToString();
    }


    public void SetStartLable()
    {
        // Both artifact-only buttons start hidden and are shown again only for artifacts.
        m_ArtifactBuyButton.SetActive(false);
        m_BookButton.SetActive(false);

        switch (m_SelectType)
        {
            case eSelectType.Artifact:
                // 유물 등록부
                m_TitleIcon.spriteName = "01_Store_Title_Treasure";
                m_PanelLable.text = Locale.Get("EquipArtifact");
                m_PlayerBookLable.text = Locale.Get("Artifact");
                m_BookButtonLable.text = Locale.Get("ArtifactBookList");
                m_ArtifactBuyButton.SetActive(true);
                m_BookButton.SetActive(true);
                break;
            case eSelectType.Mystique:
                // 비전 책 상점.
                m_TitleIcon.spriteName = "01_Store_Title_Skill";
                m_PanelLable.text = Locale.Get("EquipMystique");
                m_PlayerBookLable.text = Locale.Get("Mystique");
                break;
        }

        SetHaveCountLable();
    }

    public void SetSkillSlot()
    {
        bool bMystic = (m_SelectType == eSelectType.Mystique);        
        Item item = null;
        int iEquipCount = bMystic ? PlayerInfo.Instance.m_EquipedMystiques.Count : PlayerInfo.Instance.m_EquipedArtifacts.Count;

        var equips = bMystic ? PlayerInfo.Instance.m_EquipedMystiques : PlayerInfo.Instance.m_EquipedArtifacts;
        var slots = bMystic ? PlayerInfo.Instance.m_EquipedMystiquesSlot : PlayerInfo.Instance.m_EquipedArtifactsSlot;
        var items = bMystic ? ItemManager.m_Mystiques : ItemManager.m_Artifacts;


        // The description background shows only when at least one item of this type is equipped.
        m_DescBG.SetActive(equips.Count > 0);

        
        // All three slots are first reset to empty with labels 1 to 3, so slots that are no longer
        // equipped don't keep old items.
        for (int i = 0; i < 3; i++)
        {            
            item = null;            
            m_Slots[i].Set(item, i + 1, bMystic);            
        }



        // equips and slots are parallel lists: equips[i] is a dictionary key and slots[i] is the
        // zero-based slot it occupies, e.g. slots[i] of 2 fills the third slot, labelled 3. A key
        // missing from the dictionary throws KeyNotFoundException.
        for (int i = 0; i < equips.Count; i++)
        {
            item = null;            
            item = items[equips[i]];
            m_Slots[slots[i]].Set(item, slots[i] + 1, bMystic);
        }
    }

    public void OpenBookObj()
    {
        m_UIBookList.SetActive(true);
    }

    ///////////////////////////////////////////////////////////////////
    public int GetOpenValue(int iKey)
    {
        int iValue = 0;

        // Returns the limit price of row iKey in the slot-limit table for the current type, the
        // same rows OpenSlot reads.
        switch (m_SelectType)
        {
            case eSelectType.Mystique:
                iValue = GameInfo.m_MystiqueSlotLimitTable[iKey].limitBuyValue;
                break;

            case eSelectType.Artifact:
                iValue = GameInfo.m_ArtifactSlotLimitTable[iKey].limitBuyValue;
                break;
        }

        return iValue;
    }

    public void BuyResultPopUp(string str)
    {
        UIManager.PopupDialog.OpenOneBtnPopup(str, null);
    }

    public void OpenSlotResult(int _PayValue, string _Mes, long _UserMoney)
    {
        // The funds compared are the ones passed in when the popup opened, not a fresh read on
        // confirmation. Success refreshes labels and slots; too little money opens the gold shop
        // in currPriceType.
        string strDesc = Locale.Get(_Mes, _PayValue);
        UIManager.PopupDialog.OpenTwoBtnPopup(strDesc, delegate (bool isOk)
        {
            if (isOk)
            {
                if (_UserMoney >= _PayValue)
                {
                    PlayerInfo.OnResult action = delegate (HttpNetwork.Packet p, bool success)
                    {
                        if (success)
                        {
                            SetStartLable();
                            SetSkillSlot();
                            SoundManager.Instance.SoundPlay("Money_Get");
                            BuyResultPopUp(Locale.Get("SlotOpenOk"));
                        }
                        else
                        {
                            UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE, null);
                        }
                    };

                    if (m_SelectType == eSelectType.Mystique)
                    {    // 비전 슬롯
                        PlayerInfo.Instance.BuyMysticqueSlot(action);
                    }
                    else
                    {            // 보물 슬롯 
                        PlayerInfo.Instance.BuyArtifactSlot(action);
                    }
                }
                else
                {
                    // 골드샵
                    UIManager.Instance.Open_GoldShop(currPriceType);
                }
            }
        });
    }

    public void OpenSlot1()
    {
        // The two slot buttons map to rows 2 and 3 of the slot-limit table.
        OpenSlot(2);        
    }
    public void OpenSlot2()
    {
        OpenSlot(3);        
    }
    public void OpenSlot(int OpenNum)
    {
        int iPayValue = 0;
        string strPrice = string.Empty;
        long currPrice = 0;

        bool bLock = true;
        int currSlot = 0;

        GameInfo.StancePriceInfo price = m_SelectType == eSelectType.Mystique ? GameInfo.m_MystiqueSlotLimitTable[OpenNum] : GameInfo.m_ArtifactSlotLimitTable[OpenNum];
        bool next = false;

        // next selects the limit price. It is true for StageClear while the normal cleared stages
        // are fewer than all stages, for Level while the player level is below limitValue, and
        // always for Cash; any other type uses the normal price. For example, a Level row with
        // limitValue 10 and a player at level 7 charges limitBuyValue in limitBuyType.
        switch (price.limitType)
        {
            case "StageClear":
                next = (PlayerInfo.Instance.m_ClearedStages_Nomal.Count < Config.m_Stages.Count);
                break;

            case "Cash":
                next = true;
                break;
            case "Level":
                next = (PlayerInfo.Instance.m_Level < price.limitValue);
                break;
            default:
                next = false;
                break;

        }

        //price 값을 조정.
        string BuyType = next? price.limitBuyType : price.buyType;
        iPayValue = next? price.limitBuyValue : price.buyValue;


        // Any buy type other than Cash is charged as money.
        if (BuyType == "Cash")
        {
            currPriceType = GameInfo.PriceType.Cash;
        }
        else
        {
            currPriceType = GameInfo.PriceType.Money;
        }


        strPrice = BuyType == "Cash" ? "~SlotOpenCashCaution" : "~SlotOpenMoneyCaution";
        currPrice = BuyType == "Cash" ? PlayerInfo.Instance.m_Cash : PlayerInfo.Instance.m_Money;


        // Row 2 is always offered. Row 3 is offered only once the player's slot count for this
        // type is at least 2; otherwise a condition popup shows.
        currSlot = m_SelectType == eSelectType.Mystique ? PlayerInfo.Instance.m_MystiqueSlot : PlayerInfo.Instance.m_ArtifactSlot;
            // 슬롯1 or 슬롯2 열기 
        if (OpenNum == 2)
        {
            OpenSlotResult(iPayValue, strPrice, currPrice);
        }
        else
        {
            if (currSlot >= 2)
            {
                OpenSlotResult(iPayValue, strPrice, currPrice);
            }
            else
            {
                UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("SlotOpenCondition"), null);
            }
        }
    }

    //////////////////////////////////////////////////

    public void OpenInventory_Change1()
    {
        OpenInventory_Change(eControlType.Change, 0);
    }

    public void OpenInventory_Change2()
    {
        OpenInventory_Change(eControlType.Change, 1);
    }

    public void OpenInventory_Change3()
    {
        OpenInventory_Change(eControlType.Change, 2);
    }

    public void OpenInventory_Change(eControlType cType, int iNum = 0)
    {
        // Stores the mode and slot index for later reads, such as the iSoltNum == 3 check in
        // UI_ShopItem_SelectAritifact. Only the inventory for the current type is opened.
        m_ControlType = cType;

        iSoltNum = iNum;

        if (m_SelectType == eSelectType.Mystique)
        {
            m_UIInventoryMystique.SetActive(true);
        }
        else if(m_SelectType == eSelectType.Artifact)
        {
            m_UIInventoryArtifact.SetActive(true);
        }
    }

    public void SetUIInventoryActive(bool bSet)
    {
        // Only the artifact inventory is toggled, whatever the current type.
        m_UIInventoryArtifact.SetActive(bSet);
    }    



    public void OpenItemBuy()
    {
        m_UIItemBuy.SetActive(true);
    }

    public void CloseItemBuy()
    {
        m_UIItemBuy.SetActive(false);
    }

    public void OnClickEnchant()
    {
        OpenInventory_Change(eControlType.Change, 3);
    }

    public void OpenItemEnchant(Item item)
    {
        // Activating first lets the enchant panel's OnEnable reset it, which clears m_Item.
        // Calling SetItem afterwards keeps the chosen item.
        m_UIItemEnchant.gameObject.SetActive(true);
        m_UIItemEnchant.SetItem(item);
    }


    /////////////////////////////////////////////////
    public string GetEnchantValue(Item _item = null)
    {
        string strValue = string.Empty;
        if (_item != null)
        {
            // Joins each ability's enchant value with ", " except after the last, e.g. values 3
            // and 5 give "3, 5". A null item or no abilities gives an empty string.
            for (int i = 0; i < _item.m_AbilityList.Count; i++)
            {
                strValue += _item.m_AbilityList[i].Info.enchantValue.ToString();
                if ((_item.m_AbilityList.Count - i) != 1)
                    strValue += ", ";
            }
        }
        return strValue;
    }
    public void SetSlotMiniInfo(Item _item, bool bSet)
    {
        // A null item leaves the mini info unchanged. Otherwise bSet shows or hides the mini info,
        // and it is filled with the item.
        if ( _item != null)
        {
            m_SlotInfo_Obj.SetActive(bSet);
            m_SlotInfo.Set(_item);
        }
    }
}
