/*
 * One item slot: shows an item's icon, grade frame, name and enchant level, and the lock over it.
 * Set takes an owned item, a user item record or a bare table row; Clear empties the slot.
 */
using UnityEngine;

public class UISlot : MonoBehaviour
{
	public Item m_Item;
	public GameInfo.ItemInfo m_ItemInfo;

	public UISprite m_SpriteIcon;
	public UISprite m_SpriteFrame;
	public UISprite m_SpriteFrameBG;
	public UILabel m_LabelName;
	public UILabel m_LabelLevel;

	public GameObject m_LockObj;
	public UILabel m_LabelLock;

	public GameObject m_BtnBuy;
	public GameObject m_EquipMark;
	public UILabel m_LabelPrice;
	public UISprite m_SpritePrice;

	/// <summary>
	/// Copies the item's table row into m_ItemInfo so that Refresh reads the table data and the
	/// owned item's level from one place.
	/// </summary>
	public void Set(Item item)
	{
		m_Item = item;
		m_ItemInfo = item.m_Info;
		Refresh();
	}

	public void Set(PlayerInfo.ItemUserInfo info)
	{
		Set(new Item(info));
	}

	/// <summary>
	/// A bare table row leaves m_Item null, so Refresh leaves the level label empty.
	/// </summary>
	public void Set(GameInfo.ItemInfo info)
	{
		m_Item = null;
		m_ItemInfo = info;
		Refresh();
	}

	/// <summary>
	/// Every widget is null-checked, so a slot prefab may omit any of them; m_ItemInfo is read
	/// unchecked, so this must run only after a Set has given it.
	/// </summary>
	protected virtual void Refresh()
	{
		if (m_SpriteIcon != null)
			m_SpriteIcon.spriteName = m_ItemInfo.icon;
		if (m_SpriteFrame != null)
			m_SpriteFrame.spriteName = "Frame_" + m_ItemInfo.grade;
		if (m_SpriteFrameBG != null)
			m_SpriteFrameBG.spriteName = "Frame_" + m_ItemInfo.grade + "BG";
		if (m_LabelName != null)
			m_LabelName.text = Locale.Get(m_ItemInfo.name);
		if (m_LabelLevel != null)
		{
			// Stored level 1 shows nothing, level 3 shows "+2", and a fully enchanted item shows
			// "Max" in NGUI's colour markup.
			m_LabelLevel.text = (m_Item == null) ? string.Empty
				: m_Item.IsFullEnchant ? "[FFD34A]Max[-]"
				: m_Item.m_UserInfo.level > 1 ? "+" + (m_Item.m_UserInfo.level - 1)
				: string.Empty;
		}
	}

	/// <summary>
	/// m_LockObj is used unchecked, unlike the label, so any slot that calls this needs a lock
	/// object.
	/// </summary>
	public void SetLock(bool bLock, string strLock)
	{
		m_LockObj.SetActive(bLock);
		if (m_LabelLock != null)
			m_LabelLock.text = strLock;
	}

	/// <summary>
	/// The background is set to the empty-slot sprite rather than cleared, and the lock is left as
	/// it was.
	/// </summary>
	public void Clear()
	{
		m_Item = null;
		m_ItemInfo = null;

		if (m_SpriteIcon != null)
			m_SpriteIcon.spriteName = string.Empty;
		if (m_SpriteFrame != null)
			m_SpriteFrame.spriteName = string.Empty;
		if (m_SpriteFrameBG != null)
			m_SpriteFrameBG.spriteName = "Main_Lobby_Slot";
		if (m_LabelName != null)
			m_LabelName.text = string.Empty;
		if (m_LabelLevel != null)
			m_LabelLevel.text = string.Empty;
	}
}
