// The buy popup of a special (VIP) product: its name, description and price, and the in-app purchase.
using UnityEngine;

public class UICashSpecialPopup : MonoBehaviour
{
	GameInfo.ShopInfo m_Info;

	public UILabel m_LabelName;
	public UILabel m_LabelDesc;
	public UILabel m_LabelPrice;

	public void Set(GameInfo.ShopInfo info)
	{
		m_Info = info;
		m_LabelName.text = Locale.Get(m_Info.name);
		m_LabelDesc.text = Locale.Get(m_Info.desc);
		m_LabelPrice.text = m_Info.priceKr;
	}

	public void OnClickBuy()
	{
		UIManager.ShowWaitMessage(true, false);
		IABManager.PurchaseProduct(m_Info.productID, null);
		gameObject.SetActive(false);
	}
}
