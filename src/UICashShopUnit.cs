/*
 * Drives one product row in the cash shop from a GameInfo.ShopInfo. Set chooses the layout by
 * product type. Special products hand their display to m_Unit_Special, while the others show an
 * icon, a name with the total amount, a price button, a bonus badge and a first-buy marker.
 * OnClick routes by the same product type: packages and specials open popups, cash products go to
 * the in-app purchase flow, and everything else asks for confirmation before buying through
 * PlayerInfo. Set must run before OnClick, because OnClick reads the m_Info it stores.
 */
using UnityEngine;
using HttpNetwork;

public class UICashShopUnit : MonoBehaviour {

    GameInfo.ShopInfo m_Info;
    public UISprite m_SpriteEvent;
    public UISprite m_SpriteIcon;
    public UILabel m_LabelName;
    public GameObject m_Event;
    public UILabel m_LabelEventPercent;
    public UILabel m_LabelOriAmount;
    public UILabel m_LabelEvenAmountt;
    public UILabel m_LabelPrice;
    public UISprite m_LabelPrice_Icon;

    public GameObject m_ItemName;
    public GameObject m_BuyBtn;

    // special
    public GameObject m_Special;

    // 노떨무료일때만 노떨 이미지 나오게
    public GameObject m_Noodle_Free;

    public UICashPackagePopup   m_PackagePopup;
    public UICashSpecialPopup   m_SpecialPopup;
    public UICashShopUnit_Special m_Unit_Special;
    public GameObject m_OneTimeItem;

    public UILabel m_SaleAmount;

    void Start () {
	
	}
	

	void Update () {
	
	}

    public void Set(GameInfo.ShopInfo info)
    {
        // Kept for OnClick and the popups.
        m_Info = info;

        m_BuyBtn.SetActive(m_Info.productType != UICashShop.eType.Special.ToString());

        m_Special.SetActive(m_Info.productType == UICashShop.eType.Special.ToString());

        if(m_Info.productType == UICashShop.eType.Special.ToString())
            m_Unit_Special.Set(m_Info);

        m_ItemName.SetActive(m_Info.productType != UICashShop.eType.Special.ToString());

        if (m_Info.productType != UICashShop.eType.Special.ToString())
        {
            // Package rows show the icon on m_SpriteEvent, and other rows on m_SpriteIcon. Both
            // sprites get the same name.
            bool PackageChk = m_Info.productType == UICashShop.eType.Package.ToString();

            m_SpriteIcon.gameObject.SetActive(!PackageChk);
            m_SpriteEvent.gameObject.SetActive(PackageChk);
            m_SpriteEvent.spriteName = m_Info.iconName;
            m_SpriteIcon.spriteName = m_Info.iconName;
            m_SpriteIcon.MakePixelPerfect();

            // Moves the icon to y 53 when a first-buy offer is showing and to y 30 otherwise.
            m_SpriteIcon.transform.localPosition = new Vector3(-2, m_Info.firstBuy ? 53 : 30, 0);

            if (GameInfo.IsGSP)
            {

                // On GSP builds running on iPhone, the free-stamina product is matched by
                // "staminafreei". Everywhere else it is matched by "staminafree".
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    m_Noodle_Free.SetActive(m_Info.productID.Equals("staminafreei"));  // 노떨무료
                }
                else
                {
                    m_Noodle_Free.SetActive(m_Info.productID.Equals("staminafree"));
                }
            }
            else
            {
                m_Noodle_Free.SetActive(m_Info.productID.Equals("staminafree"));
            }


            // The total, amount plus moreAmount, is appended unless the row is a package or the
            // amount is empty or "0". For example, amount "100" and moreAmount 20 give the name
            // followed by "120". A non-numeric amount makes int.Parse throw.
            m_LabelName.text = Locale.Get(m_Info.name) +
                        (m_Info.productType == UICashShop.eType.Package.ToString() ||
                         string.IsNullOrEmpty(m_Info.amount) || m_Info.amount == "0" ? string.Empty : (int.Parse(m_Info.amount) + m_Info.moreAmount).ToString());

            SetButtonInfo(m_Info.productType, m_Info.priceKr);

            // Package rows leave the badge, the amount labels and the one-time marker as they
            // were.
            if (!PackageChk)
            {
                // The percent label is filled even when the badge stays hidden.
                m_Event.SetActive(m_Info.morePercent > 0);
                m_LabelEventPercent.text = m_Info.morePercent + "%";
                m_LabelOriAmount.text = m_Info.amount;
                m_LabelEvenAmountt.text = string.IsNullOrEmpty(m_Info.amount) ? string.Empty : (int.Parse(m_Info.amount) + m_Info.moreAmount).ToString();

                m_OneTimeItem.SetActive(m_Info.firstBuy);
            }
        }

    }

    private void SetOneTimeItem()
    {
    }

    public void SetButtonInfo(string type, string price)
    {
        // Cash and package rows show the localized "~Buy" text with no price icon. Every other
        // type shows the given price string and its icon.
        m_LabelPrice.text = (type == UICashShop.eType.Cash.ToString() ||
            type == UICashShop.eType.Package.ToString()) ? Locale.Get("~Buy") : price;

        m_LabelPrice_Icon.enabled = !(type == UICashShop.eType.Cash.ToString() ||
            type == UICashShop.eType.Package.ToString());
    }

    public void OnClick()
    {
        if (m_Info.productType == UICashShop.eType.Package.ToString())
        {            
            OpenPackagePopup();
        }
        else if (m_Info.productType == UICashShop.eType.Special.ToString())
        {
            OpenSpecialPopup();
        }
        else if (m_Info.productType == UICashShop.eType.Cash.ToString())
        {
            UIManager.ShowWaitMessage(true);
            // The wait message is turned on here. This method never hides it.
            IABManager.PurchaseProduct(m_Info.productID);
        }
        else
        {            
            string confrim = Locale.Get("BuyConfirm");

            UIManager.PopupDialog.OpenTwoBtnPopup(confrim, (isOk) =>
            {
                if (isOk)
                {
                    PlayerInfo.Instance.BuyShopItem(m_Info.itemID, // 상품
                        (Packet p, bool success) =>
                        {
                            // Success is judged by p.ERROR being 0, not by the success flag. Any
                            // other error shows the server's localized message.
                            if (p.ERROR == 0)
                            {
                                UIManager.PopupDialog.OpenOneBtnPopup(Locale.Get("BuyOk"));

                                SoundManager.Instance.SoundPlay("Money_Get", -1); // sound
                            }
                            else
                            {
                                UIManager.PopupDialog.OpenOneBtnPopup(p.LOCALIZED_ERROR_MESSAGE);
                            }
                        });
                }
            });
        }
    }

    private void OpenPackagePopup()
    {
        m_PackagePopup.gameObject.SetActive(true);
        m_PackagePopup.Set(m_Info);
    }

    private void OpenSpecialPopup()
    {
        // Converts the remaining VIP seconds to a TimeSpan so whole days can be compared.
        System.TimeSpan remainTime = new System.TimeSpan(0, 0, PlayerInfo.Instance.m_iVipRemainSeconds);
        // The popup opens when VIP time has run out or when Days is 3 or less. For example, 3 days
        // and 23 hours still opens it, but exactly 4 days does not, and then the click does
        // nothing.
        if (PlayerInfo.Instance.m_iVipRemainSeconds <= 0 ||
            PlayerInfo.Instance.m_iVipRemainSeconds > 0 && remainTime.Days <= 3)
        {
            m_SpecialPopup.gameObject.SetActive(true);
            m_SpecialPopup.Set(m_Info);
        }
    }
}
