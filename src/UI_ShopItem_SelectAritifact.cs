/*
 * Backs one entry in an artifact or mystique list. Tapping it fills the book info panel with its
 * item info and an ownership string, or opens the item popup for the held item.
 */
using UnityEngine;

public class UI_ShopItem_SelectAritifact : MonoBehaviour
{
    public GameInfo.ItemInfo m_ItemInfo;
    public UI_ShopItem_BookInfo m_UI_ShopItem_BookInfo;
    public Item m_Item;
    public bool bEquipIcon = false;
    public bool LockItem;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void OpenInfoPanel()
    {
        if (m_ItemInfo != null)
        {
            m_UI_ShopItem_BookInfo.m_ItemInfo = m_ItemInfo;
            if (bEquipIcon)
            {
                m_UI_ShopItem_BookInfo.EquipString = Locale.Get("보유중");
            }
            else
            {
                m_UI_ShopItem_BookInfo.EquipString = Locale.Get("미보유");
            }
            
            UI_ShopItem_BookList.Instance.m_Info_Panel.SetActive(true);
        }
    }

    public void Open_Control_Panel()
    {
        if (m_Item != null)
        {
            // The popup is told whether the skill store is picking an item for enchanting (slot
            // number 3).
            UIManager.PopupItemInfo.ShowItem(m_Item, UI_SkillStore.Instance.iSoltNum == 3);
        }

        // Independently of the popup, a locked entry asks the artifact inventory to buy a slot.
        if(LockItem == true)
        {
            UIInventoryArtifact.Instance.BuySlot();
        }
    }
}
