/*
 * The artifact book: one row for every artifact in the item table, marked owned or not; a row's
 * click opens m_Info_Panel with the artifact's details.
 */
using UnityEngine;

public class UI_ShopItem_BookList : MonoBehaviour
{
	public static UI_ShopItem_BookList Instance;

	public GameObject m_Info_Panel;
	public UI_ShopItem_BookInfo m_BookInfo;
	public GameObject m_Item;
	public UIGrid m_Grid;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		m_Item.SetActive(true);

		foreach (string index in GameInfo.m_ArtifactList)
		{
			GameObject obj = NGUITools.AddChild(m_Grid.gameObject, m_Item);
			GameInfo.ItemInfo info = GameInfo.m_ItemTable[index];

			UI_ShopItem_SelectAritifact row = obj.GetComponent<UI_ShopItem_SelectAritifact>();
			row.m_ItemInfo = info;
			row.m_UI_ShopItem_BookInfo = m_BookInfo;
			row.bEquipIcon = PlayerInfo.Instance.m_ArtifactInfos.Exists(element => element.itemIndex == index);

			obj.GetComponent<UISlot>().Set(info);
		}

		m_Item.SetActive(false);
		m_Grid.Reposition();
	}

	void OnDisable()
	{
		for (int i = 0; i < m_Grid.transform.childCount; ++i)
			Destroy(m_Grid.transform.GetChild(i).gameObject);
	}
}
