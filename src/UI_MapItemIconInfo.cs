/*
 * On click, shows the item info panel for `iItemIndex`: it looks up the item table by the index as
 * a string and clears the panel's equip text. The `None` value is ignored.
 */
using UnityEngine;

public class UI_MapItemIconInfo : MonoBehaviour {

	public UI_ShopItem_BookInfo m_UI_ShopItem_BookInfo;
	public GameObject m_Info_Panel;
	
	public int			iItemIndex;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnClick ()
	{
		if(iItemIndex != (int)UIAtlasManager.eType.None)
		{
			GameInfo.ItemInfo kItemInfo = GameInfo.m_ItemTable[iItemIndex.ToString()];
			m_UI_ShopItem_BookInfo.m_ItemInfo = kItemInfo;
			m_UI_ShopItem_BookInfo.EquipString = string.Empty;
			m_Info_Panel.SetActive(true);
		}
	}


}
