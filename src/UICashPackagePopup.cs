/*
 * Shows a purchasable package. Set stores the shop entry, and Refrash turns its comma-separated
 * amount and description strings into item icons and labels. Refrash also switches the item and
 * plus-sign slots on or off to match the item count and picks the price display by product type.
 * OnClickBuy starts the platform purchase for the stored product ID and closes the popup.
 */
using UnityEngine;

public class UICashPackagePopup : MonoBehaviour {
	private GameInfo.ShopInfo m_Info;
	public UILabel m_LabelName;
	public UISprite[] m_SpriteItem;
	public UILabel[] m_LabelItem;
	public UIGrid m_GridItem;
	public UIGrid m_GridPlus;
	public GameObject[] m_Items;
	public GameObject[] m_Pluss;
	public UILabel m_LabelDesc;
	public UILabel m_LabelPrice;
	public UISprite m_SpritePriceIcon;
	public UILabel m_LimitedPakageNotice1;
	public UILabel m_LimitedPakageNotice2;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Set(GameInfo.ShopInfo info)
	{
		m_Info = info;
		Refrash();
	}
	
	void Refrash()
	{
		if (m_Info != null)
		{
			m_LabelName.text = Locale.Get(m_Info.name);
			m_Info.desc = Locale.Get(m_Info.desc);

			if( m_Info.amount.StartsWith("\"") )
			{
				// Every double quote is removed, not only the leading one.
				m_Info.amount = m_Info.amount.Replace("\"", string.Empty);
			}

			if( m_Info.desc.StartsWith("\"") )
			{
				m_Info.desc = m_Info.desc.Replace("\"", string.Empty);
			}

			string[] cashs = m_Info.amount.Split(',');
			string[] cashDescs = m_Info.desc.Split(',');
			
			for( int i = 0 ; i < m_Items.Length ; i++ )
			{
				m_Items[i].SetActive( i < cashs.Length );
			}
			
			for( int i = 0 ; i < m_Pluss.Length ; i++ )
			{
				// Plus signs sit between items, so three items show two plus signs.
				m_Pluss[i].SetActive( i < cashs.Length - 1 );
			}
			
			m_GridItem.repositionNow = true;
			m_GridItem.Reposition();
			
			m_GridPlus.repositionNow = true;
			m_GridPlus.Reposition();
			
			int dataIndex = 0;
			int descIndex = 0;
			foreach( string cash in cashs )
			{
				if (!string.IsNullOrEmpty(cash))
				{
					// Each entry is a type and a value separated by a space. Boosters take their
					// number from the type's last character, and other types pass the parsed value
					// to the package icon.
					string[] stingValues = cash.Split(' ');
					if(stingValues[0].Contains("Booster"))
					{
						UIAtlasManager.Instance.SetBoosterIcon(m_SpriteItem[dataIndex], int.Parse(stingValues[0].Substring(stingValues[0].Length-1, 1)));
					}
					else
					{
						UIAtlasManager.eType eIconType = (UIAtlasManager.eType)(System.Enum.Parse(typeof(UIAtlasManager.eType), stingValues[0]));
						UIAtlasManager.Instance.SetPackageIcon(m_SpriteItem[dataIndex], eIconType, int.Parse(stingValues[1]));
					}
					// descIndex moves forward only for non-empty entries, so descriptions pair
					// with items in order and empty amount entries are skipped.
					m_LabelItem[ dataIndex ].text = cashDescs[ descIndex++ ];
					dataIndex++;
				}
			}
			
			m_LabelDesc.text = Locale.Get("~BuyThis", Locale.Get(m_Info.name));
			m_LimitedPakageNotice1.text = string.Empty;
			m_LimitedPakageNotice2.text = string.Empty;

			// Packages show a localized buy label, centered, with no price icon, and hidden
			// packages also show the two limited notices. Other products show priceKr shifted
			// beside the icon.
			if(m_Info.productType == UICashShop.eType.Package.ToString() && m_Info.IsShow)
			{
			    m_LabelPrice.text = Locale.Get("~Buy");
				m_LabelPrice.gameObject.transform.localPosition = Vector3.zero;
				m_SpritePriceIcon.enabled = false;
			}
			else if(m_Info.productType == UICashShop.eType.Package.ToString() && m_Info.IsShow == false)
			{
			    m_LabelPrice.text = Locale.Get("~Buy");
				m_SpritePriceIcon.enabled = false;
				m_LabelPrice.gameObject.transform.localPosition = Vector3.zero;
				m_LimitedPakageNotice1.text = Locale.Get("LimitedPackageNotice1");
				m_LimitedPakageNotice2.text = Locale.Get("LimitedPackageNotice2");
			}
			else
			{
				m_LabelPrice.text = m_Info.priceKr;
				m_LabelPrice.gameObject.transform.localPosition = new Vector3(18,0,0);
				m_SpritePriceIcon.enabled = true;
			}
		}
	}
	
	public void OnClickBuy()
	{
		UIManager.ShowWaitMessage(true, false);
		IABManager.PurchaseProduct(m_Info.productID, null);
		this.gameObject.SetActive(false);
	}
}
