/*
 * One of the three equip slots of the skill store. The slot number is counted from 1; a slot past
 * the player's opened Mystique or Artifact slots shows its lock. Its sub info shows an owned item's
 * level and effect, with the button that enchants it.
 */
using UnityEngine;

public class UISlotEquip : UISlot
{
	public int m_iSlotNum;
	public bool m_bMystique;
	public UIItemSubInfo m_SubInfo;

	public void Set(Item item, int iSlotNum, bool bMystique)
	{
		m_iSlotNum = iSlotNum;
		m_bMystique = bMystique;

		if (item != null)
		{
			Set(item);
		}
		else
		{
			Clear();
			Refresh();
		}
	}

	protected override void Refresh()
	{
		if (m_ItemInfo != null)
			base.Refresh();

		int iOpened = m_bMystique ? PlayerInfo.Instance.m_MystiqueSlot : PlayerInfo.Instance.m_ArtifactSlot;
		SetLock(m_iSlotNum > iOpened, string.Empty);
		if (m_SubInfo != null)
			m_SubInfo.Set(m_Item != null && PlayerInfo.Instance.IsHaveItem(m_Item) ? m_Item : null);
	}
}
