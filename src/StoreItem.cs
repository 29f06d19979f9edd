/*
 * Runs the pre-run booster shop: it shows the booster catalogue and the player's owned counts,
 * tracks which booster is selected, buys it with in-game money and starts a stage after a short
 * animation. OnEnable rebuilds the whole panel by clearing the labels, choosing the panel that
 * matches the store type and filling in the inventory counts, in that order. The selected booster
 * lives in StoreItemManager.Instance.m_ItemType, so BuySelectItem buys whatever SetSelectItem last
 * stored there. StartNoodles and Update share m_fNoodlesTime, which delays the stage start by half
 * a second.
 */
using UnityEngine;
using HttpNetwork;

public class StoreItem : MonoBehaviour {

    public static StoreItem Instance;

    public UIRanking m_UIRanking;
    public GameObject m_UIMission;
    
    public GameObject[] m_BuyItemButton;
    public UILabel[] m_PlayerItemCount;
    public UILabel[] m_PlayerItemName;

    public UISprite m_RandomSprite;

    public UISprite m_SelectItemIcon;
    public UILabel m_SelectItemName;
    public UILabel m_SelectItemInfo;
    public UILabel m_SelectItemPrice;

    public GameObject m_Noodles;

    GameInfo.PriceType currPriceType;

	/// <summary>
	/// Countdown in seconds before the stage starts. Zero or below means no start is pending.
	/// </summary>
	private float m_fNoodlesTime = 0;

	void Start () {
        Instance = this;

    }

    void Update () {

        // The stage start fires once, on the first frame the timer crosses zero, so the start call
        // runs exactly once for each StartNoodles.
        if (m_fNoodlesTime > 0)
        {
            m_fNoodlesTime -= Time.deltaTime;

            if (m_fNoodlesTime <= 0.0f)
            {
                m_Noodles.SetActive(false);
                UIManager.Instance.UI_GameStart3();
            }
        }
    }

    void OnEnable()
    {
        // Re-enabling the panel cancels any start still counting down.
        m_fNoodlesTime = 0;
        ClearItem();
        SetModeUI();
        UpdatePlayerItem();
    }

    void OnDisable ()
    {
        m_UIRanking.gameObject.SetActive(false);
        m_UIMission.SetActive(false);
    }

    public void ClearItem()
    {
        // Assumes GameInfo.m_SuvivalItemTable has at least as many rows as there are count labels.
        // Label i takes the name of table row i.
        for (int i = 0; i < m_PlayerItemCount.Length; i++)
        {
            m_PlayerItemCount[i].text = string.Empty;
            m_PlayerItemName[i].text = Locale.Get(GameInfo.m_SuvivalItemTable[i].name);
        }
        
        m_RandomSprite.spriteName = "01_Game_Mode_Icon_06";

        int iSelect = 0;
        // If more than one toggle is checked, the last checked index wins. If none is checked,
        // iSelect stays 0.
        for (int i = 0; i < m_BuyItemButton.Length; i++)
        {
            UIToggle Toggle = m_BuyItemButton[i].GetComponent<UIToggle>();

            if (Toggle.isChecked == true)
                iSelect = i;
        }

        // Toggle index i selects item type i+1, and index 5 wraps to 0. For example, a checked
        // toggle 2 selects type 3 and toggle 5 selects type 0. With no toggle checked, type 1 is
        // chosen.
        if (iSelect != 5)
            iSelect++;
        else
            iSelect = 0;

        SetSelectItem((StoreItemManager.eItemType)iSelect);
    }

    public void SetModeUI()
    {
        // Store types other than Stage and Survival leave both panels as they were.
        switch (UIManager.Instance.m_StoreType)
        {
            case UIManager.eStoreType.Stage:
                m_UIRanking.gameObject.SetActive(false);
                m_UIMission.SetActive(true);
                break;

            case UIManager.eStoreType.Survival:
                m_UIRanking.ShowRank();
                m_UIMission.SetActive(false);
                break;
        }
    }

    public void SetSelectItem(StoreItemManager.eItemType eType)
    {
        // Type 0 has no booster icon and gets the fixed default sprite. Every other type goes
        // through UIAtlasManager.SetBoosterIcon.
        if (eType != StoreItemManager.eItemType.RandomItem)
            UIAtlasManager.Instance.SetBoosterIcon(m_SelectItemIcon, (int)eType);
        else
            m_SelectItemIcon.spriteName = "01_Game_Mode_Icon_06";

        m_SelectItemName.text = Locale.Get(GameInfo.m_SuvivalItemTable[(int)eType].name);
        m_SelectItemInfo.text = Locale.Get(GameInfo.m_SuvivalItemTable[(int)eType].desc);
        m_SelectItemPrice.text = GameInfo.m_SuvivalItemTable[(int)eType].price.ToString();

        // Stores the choice that BuySelectItem later reads.
        StoreItemManager.Instance.m_ItemType = eType;        
    }

    public void BuySelectItem()
    {
        BuyItem(StoreItemManager.Instance.m_ItemType);
    }

    public void BuyHpUp()
    {
        SetSelectItem(StoreItemManager.eItemType.HPUp);
    }

    public void BuyScoreUp()
    {
        SetSelectItem(StoreItemManager.eItemType.ScoreUp);
    }

    public void BuyRevival()
    {
        SetSelectItem(StoreItemManager.eItemType.Revival);
    }

    public void BuyExpUp()
    {
        SetSelectItem(StoreItemManager.eItemType.ExpUp);
    }

    public void BuyArmorUp()
    {
        SetSelectItem(StoreItemManager.eItemType.ArmorUp);
    }

    public void BuyMoneyUp()
    {
        SetSelectItem(StoreItemManager.eItemType.MoneyUp);
    }

    public void BuyRandomItem()
    {
        SetSelectItem(StoreItemManager.eItemType.RandomItem);
    }

    public void UpdatePlayerItem()
    {
        // Counts are only written and never reset here, so this relies on ClearItem having cleared
        // them first, as OnEnable does.
        for (int i = 0; i < PlayerInfo.Instance.m_BoosterItemInventory.Count; i++)
        {
            int iItemId = PlayerInfo.Instance.m_BoosterItemInventory[i].instantItemID;
            int iAmount = PlayerInfo.Instance.m_BoosterItemInventory[i].amount;
            int iRandom = PlayerInfo.Instance.m_BoosterItemInventory[i].randomItemID;

            // An entry with item id n fills label n-1, so id 3 fills label 2. A zero amount leaves
            // that label blank.
            if (iItemId != 0)
            {
                if (iAmount != 0)
                    m_PlayerItemCount[iItemId - 1].text = iAmount.ToString();
            }
            else
            {
                // Entries with id 0 drive slot 5. Its count is always blank, and its sprite shows
                // the booster icon for randomItemID, or the default sprite when that is 0.
                m_PlayerItemCount[5].text = string.Empty;

                if (iRandom == 0)
                    m_RandomSprite.spriteName = "01_Game_Mode_Icon_06";
                else
                    UIAtlasManager.Instance.SetBoosterIcon(m_RandomSprite, iRandom);
            }
        }
    }

    public void BuyItem(StoreItemManager.eItemType eType)
    {
        // The money check is local and lets through a price equal to the balance. Too little money
        // opens the money shop instead of sending a request.
        if (GameInfo.m_SuvivalItemTable[(int)eType].price <= PlayerInfo.Instance.m_Money)
        {
            PlayerInfo.Instance.BuyBooster((int)eType,
                (Packet p, bool success) =>
                {
                    // A failed purchase shows nothing from this callback.
                    if (success)
                        UIManager.Instance.OpenCompletePopUp(Locale.Get("BuyOk"), true);
                });
        }
        else
        {
            UIManager.Instance.Open_GoldShop(GameInfo.PriceType.Money);
        }
    }

    public void Exit()
    {
        gameObject.SetActive(false);
    }

	public void StartNoodles()
	{
        // 모험모드 일때만 국수 소모하도록 설정
        if (UIManager.Instance.m_StoreType == UIManager.eStoreType.Stage)
        {
            // A start needs stamina above zero or free stamina. Otherwise a popup can send the
            // player to the stamina cash shop.
            if ((PlayerInfo.Instance.m_Stamina > 0) || (PlayerInfo.Instance.isStaminaFree))
            {                
                SoundManager.Instance.SoundPlay("gong", -1);
                m_Noodles.SetActive(true);
                // Update hides the animation and starts the stage after 0.5 seconds.
                m_fNoodlesTime = 0.5f;
            }
            else
            {
                string message = Locale.Get("LackOfStamina");

                UIManager.PopupDialog.OpenOneBtnPopup(message, (isOk) =>
                {
                    if (isOk)
                    {
                        UIManager.Instance.OpenCashShop_Noodles();
                    }
                });
            }
        }
	}
}
