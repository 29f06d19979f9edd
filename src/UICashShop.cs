/*
 * Builds one shop tab's product list from the shop table. When the player is online, Init
 * activates the shop, clears the grid, and clones the template for each visible product of the
 * current eShopType. It then checks the matching toggle and asks the lobby to send count info. If
 * the shop closes while the revival popup is open, the revival countdown continues.
 */
using UnityEngine;

public class UICashShop : MonoBehaviour {
	public enum eType
	{
		Money,
		Stamina,
		Cash,
		Package,
		Special
	};
	
	public eType eShopType;
	public UIGrid m_Grid;
	public GameObject m_Template;
	public GameObject m_SpecialPopup;
	public UIToggle[] m_Toggle;

	void OnDisable()
	{
		if (UIManager.PopupRevival.gameObject.activeInHierarchy)
		{
			UIRevival_Time revival = UIManager.PopupRevival.GetComponent<UIRevival_Time>();
			revival.Continue();			
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetGridClear()
	{
		if (m_Grid.transform.childCount > 0)
		{
			for (int i = 0; i < m_Grid.transform.childCount; i++)
			{
				// Destroy is deferred to the end of the frame, so childCount stays the same while
				// this loop runs.
				Destroy(m_Grid.transform.GetChild(i).gameObject);
			}
		}
	}

	public void SetInit()
	{
		m_Template.SetActive(true);

		GameInfo.ShopInfo[] shopInfos = System.Array.FindAll(GameInfo.m_ShopInfoTable, 
		                                                     obj =>
		                                                     {
			// Cash products flagged firstBuy are listed under the Special tab instead of Cash.
			string shopType = obj.productType;
			if (shopType == eType.Cash.ToString() && obj.firstBuy == true)
			{
				shopType = eType.Special.ToString();
			}
			
			return shopType == eShopType.ToString();
		});
		
		for (int i = 0; i < shopInfos.Length; i++)
		{
			// On the Special tab, Cash entries with a count above zero are skipped, and the two
			// named product IDs are skipped on every tab.
			if( ( this.eShopType == eType.Special && shopInfos[i].productType == eType.Cash.ToString() && shopInfos[i].count > 0 ) ||
				 shopInfos[i].productID == "adfreei" || shopInfos[i].productID == "staminafreei" )
			{
				continue;
			}

			if( shopInfos[i].productType == eType.Package.ToString() && shopInfos[i].count > 0 )
			{
				continue;
			}

			if( shopInfos[i].IsShow == false )
				continue;

			GameObject newObj = Instantiate(m_Template);
			newObj.transform.parent = m_Grid.transform;
			newObj.transform.localPosition = Vector3.zero;
			newObj.transform.localScale = Vector3.one;
			newObj.SetActive(true);
			
			UICashShopUnit itemunit = newObj.GetComponent<UICashShopUnit>();
			itemunit.Set(shopInfos[i]);
		}		

		m_Template.SetActive(false);
		m_Grid.repositionNow = true;
		UIManager.Instance.UIGridResetPosition(m_Grid);
	}

	public void Init()
	{
		if( PlayerInfo.Instance.IsOnLine == false)
		{
			UIManager.PopupDialog.ShowOfflinePopup();
		}
		else
		{
			this.gameObject.SetActive(true);

			SetGridClear();
			SetInit();	
			SetToggle();
			
			SetOFDPMembers();
		}
	}

	public void SetToggle()
	{
		for (int i = 0; i < m_Toggle.Length; i++)
		{
			m_Toggle[i].isChecked = false;
		}
		
		// Toggles are indexed by the enum value, so the array order must match eType.
		m_Toggle[(int)eShopType].isChecked = true;
	}

	public void SetOFDPMembers()
	{
		UI_OPMainLobby_Character.Instance.SendCheckCountInfo();

		m_SpecialPopup.SetActive( false );
	}
}
