/*
 * The item detail panel of the artifact book and of the map's item icons: shows m_ItemInfo's icon,
 * name, grade, abilities and description, with EquipString telling whether the player owns it.
 */
using UnityEngine;

public class UI_ShopItem_BookInfo : MonoBehaviour
{
	public GameInfo.ItemInfo m_ItemInfo;
	public string EquipString = string.Empty;

	public UISprite m_SpriteIcon;
	public UISprite m_SpriteFrame;
	public UISprite m_SpriteFrameBG;
	public UILabel m_LabelName;
	public UILabel m_LabelGrade;
	public UILabel m_LabelEffect;
	public UILabel m_LabelDesc;
	public UILabel m_LabelEquip;

	void OnEnable()
	{
		Refresh();
	}

	public void OpenItemInfo(GameInfo.ItemInfo info)
	{
		m_ItemInfo = info;
		EquipString = string.Empty;
		gameObject.SetActive(true);
		Refresh();
	}

	void Refresh()
	{
		if (m_ItemInfo != null)
		{
			Item item = new Item(PlayerInfo.Instance.NewItem(m_ItemInfo.index));

			m_SpriteIcon.spriteName = m_ItemInfo.icon;
			m_SpriteFrame.spriteName = "Frame_" + m_ItemInfo.grade;
			m_SpriteFrameBG.spriteName = "Frame_" + m_ItemInfo.grade + "BG";
			m_LabelName.text = Locale.Get(m_ItemInfo.name);
			m_LabelGrade.text = m_ItemInfo.grade;
			m_LabelEffect.text = item.GetDesc();
			m_LabelDesc.text = Locale.Get(m_ItemInfo.desc);
			m_LabelEquip.text = EquipString;
		}
	}
}
