/*
 * The artifact inventory of the skill store: one row per owned artifact, marked when equipped.
 * A row's click shows the artifact; the locked row buys the next artifact equip slot.
 */
using UnityEngine;

public class UIInventoryArtifact : MonoBehaviour
{
	public static UIInventoryArtifact Instance;

	public GameObject m_Item;
	public GameObject m_Item_Panel;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		SetSkillInventoryList();
	}

	void OnDisable()
	{
		SetGridClear();
	}

	public void SetGridClear()
	{
		for (int i = 0; i < m_Item_Panel.transform.childCount; ++i)
			Destroy(m_Item_Panel.transform.GetChild(i).gameObject);
	}

	public void SetSkillInventoryList()
	{
		m_Item.SetActive(true);

		foreach (Item item in ItemManager.m_Artifacts.Values)
		{
			GameObject obj = NGUITools.AddChild(m_Item_Panel, m_Item);

			UI_ShopItem_SelectAritifact row = obj.GetComponent<UI_ShopItem_SelectAritifact>();
			row.m_Item = item;
			row.m_ItemInfo = item.m_Info;
			row.bEquipIcon = PlayerInfo.Instance.IsEquipedItem(item);

			obj.GetComponent<UISlot>().Set(item);
		}

		m_Item.SetActive(false);
		m_Item_Panel.GetComponent<UIGrid>().Reposition();
	}

	public void Refresh()
	{
		SetGridClear();
		SetSkillInventoryList();
	}

	public void BuySlot()
	{
		UI_SkillStore.Instance.OpenSlot(PlayerInfo.Instance.m_ArtifactSlot + 1);
	}
}
