/*
 * Builds a scrolling list of slots for every mystique in the game table. Each time the panel is
 * enabled it sorts that table and clones the template slot once per entry under the item panel. It
 * clears those clones again when the panel is disabled or exited. Slots receive this panel as
 * their parent and can be redrawn in place through RefreshUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInventoryMystique : MonoBehaviour
{
	public static UIInventoryMystique Instance;

	public GameObject m_Item;
	public GameObject m_Item_Panel;

	public UILabel m_TitleLable;

	void Start()
	{
		Instance = this;
	}
	void Update()
	{

	}

	void OnEnable()
	{
		// 리스트 갱신.
		SetSkillInventoryList();
	}

	void OnDisable()
	{
		SetGridClear();
	}

	public void Exit()
	{
		SetGridClear();
		gameObject.SetActive(false);
	}

	public void SetGridClear()
	{
		if (m_Item_Panel.transform.childCount > 0)
		{
			GridClear();
		}
	}


	int Sorting(string a, string b)
	{
		if (a == b)
			return 0;

		List<PlayerInfo.ItemUserInfo> u_items = PlayerInfo.Instance.m_MystiqueInfos;

		// Grade "S" maps to 64 so it sorts ahead of letter grades: 'A' is 65 and 'B' is 66, so the
		// ascending order is S, A, B and so on.
		int rareA = (GameInfo.m_ItemTable[a].grade == "S") ? 64 : GameInfo.m_ItemTable[a].grade[0];
		int rareB = (GameInfo.m_ItemTable[b].grade == "S") ? 64 : GameInfo.m_ItemTable[b].grade[0];

		bool bMissingA = u_items.Find(element => element.itemIndex == a) == null;
		bool bMissingB = u_items.Find(element => element.itemIndex == b) == null;

		// Tie-breakers are applied in order. Owned items come before missing ones because false
		// compares below true. Then limitValue ascends, then grade, then the index parsed as an
		// integer, so "9" comes before "10".
		int[] priority = new int[4]
		{
			bMissingA.CompareTo(bMissingB),
			GameInfo.m_MystiqueLimitTable[a].limitValue.CompareTo(GameInfo.m_MystiqueLimitTable[b].limitValue),
			rareA.CompareTo(rareB),
			int.Parse(a).CompareTo(int.Parse(b))
		};

		foreach (int result in priority)
		{
			if (result == 0) continue;
			return result;
		}
		return 0;
	}

	public void SetSkillInventoryList()
	{
		// The template is switched on while cloning so that every copy starts active, and is
		// hidden again afterwards.
		m_Item.SetActive(true);

		UIGrid grid = gameObject.GetComponentInChildren<UIGrid>();

		// Sorts the shared GameInfo list in place, so other readers of m_MystiqueList also see
		// this order.
		GameInfo.m_MystiqueList.Sort(Sorting);

		foreach (string MystiqueIndex in GameInfo.m_MystiqueList)
		{
			GameObject obj = NGUITools.AddChild(m_Item_Panel, m_Item);

			UISlotMystique s = obj.GetComponent<UISlotMystique>();
			s.m_ParentUI = this;

			s.SetItem(MystiqueIndex);
		}
		
		m_Item.SetActive(false);

		// Repositions once, after all children exist, so the grid lays out the full set.
		grid.Reposition();
	}

	public void GridClear()
	{
		// Destroy is deferred until the end of the frame, so childCount stays the same while this
		// loop runs and every child is visited.
		for (int i = 0; i < m_Item_Panel.transform.childCount; ++i)
			Destroy(m_Item_Panel.transform.GetChild(i).gameObject);
	}

	public void RefreshUI()
	{
		UISlotMystique[] slots = m_Item_Panel.GetComponentsInChildren<UISlotMystique>();
		foreach (UISlotMystique slot in slots)
			slot.RefreshItem();
	}
}
