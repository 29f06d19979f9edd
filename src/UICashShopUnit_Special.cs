// The face of a special (VIP) product's row in the cash shop: its icon, name, price and the VIP time left.
using UnityEngine;

public class UICashShopUnit_Special : MonoBehaviour
{
	public UISprite m_SpriteIcon;
	public UILabel m_LabelName;
	public UILabel m_LabelPrice;
	public UILabel m_LabelRemainTime;

	public void Set(GameInfo.ShopInfo info)
	{
		m_SpriteIcon.spriteName = info.iconName;
		m_LabelName.text = Locale.Get(info.name);
		m_LabelPrice.text = info.priceKr;
		m_LabelRemainTime.text = PlayerInfo.Instance.m_iVipRemainSeconds > 0
			? Util.ToRemainTimeString(PlayerInfo.Instance.m_iVipRemainSeconds)
			: Locale.Get("~Inactive");
	}
}
