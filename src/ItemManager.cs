/*
 * The player's inventories as Item objects, built from PlayerInfo's item lists: stances keyed by
 * item index, mystiques and artifacts keyed by the player's item id. InitEquipItems equips the
 * skills of the equipped items and puts on an equipped hat.
 */
using System.Collections.Generic;
using System.Linq;

public static class ItemManager
{
	/// <summary>
	/// Stances are keyed by itemIndex, while mystiques and artifacts are keyed by the player's item
	/// id.
	/// </summary>
	public static Dictionary<string, Item> m_Stances = new Dictionary<string, Item>();
	public static Dictionary<int, Item> m_Mystiques = new Dictionary<int, Item>();
	public static Dictionary<int, Item> m_Artifacts = new Dictionary<int, Item>();

	/// <summary>
	/// Rebuilds everything from PlayerInfo, and equips only after every item has been inserted.
	/// </summary>
	public static void CreateInven()
	{
		m_Stances.Clear();
		m_Mystiques.Clear();
		m_Artifacts.Clear();

		PlayerInfo info = PlayerInfo.Instance;
		foreach (PlayerInfo.ItemUserInfo item in info.m_StanceInfos.Concat(info.m_MystiqueInfos).Concat(info.m_ArtifactInfos))
			Insert(new Item(item));

		InitEquipItems();
	}

	/// <summary>
	/// Also appends the info to PlayerInfo's matching list and saves straight away.
	/// </summary>
	public static void AddItem(PlayerInfo.ItemUserInfo info)
	{
		Item item = new Item(info);
		Insert(item);
		PlayerInfo.Instance.GetItemInfos(item.m_ItemType).Add(info);
		PlayerInfo.Save();
	}

	static void Insert(Item item)
	{
		switch (item.m_ItemType)
		{
		// A repeated key overwrites the earlier item, so the last one wins.
		case eItemType.Stance: m_Stances[item.m_UserInfo.itemIndex] = item; break;
		case eItemType.Mystique: m_Mystiques[item.m_UserInfo.id] = item; break;
		case eItemType.Artifact: m_Artifacts[item.m_UserInfo.id] = item; break;
		}
	}

	public static Item GetItem(int id, eItemType type)
	{
		switch (type)
		{
		// An unknown id throws KeyNotFoundException, whereas the stance scan below returns null.
		case eItemType.Mystique: return m_Mystiques[id];
		case eItemType.Artifact: return m_Artifacts[id];
		}
		foreach (Item item in m_Stances.Values)
		{
			if (item.m_UserInfo.id == id)
				return item;
		}
		return null;
	}

	public static void InitEquipItems()
	{
		PlayerInfo info = PlayerInfo.Instance;
		List<Item> items = new List<Item>();
		// The equipped stance and every equipped id must be present in the dictionaries, or a
		// KeyNotFoundException is thrown.
		items.Add(m_Stances[info.m_EquipedStance]);
		foreach (int id in info.m_EquipedMystiques)
			items.Add(m_Mystiques[id]);
		foreach (int id in info.m_EquipedArtifacts)
			items.Add(m_Artifacts[id]);

		foreach (Item item in items)
		{
			if (item.IsHat)
				GameManager.Instance.SetHeroHat(item.m_Info.classType);
			foreach (Skill skill in item.m_AbilityList)
				SkillManager.Instance.EquipSkill(skill);
		}
	}

	/// <summary>
	/// Reports a hat equipped in any slot other than iSlot, so a hat may replace the one in its own
	/// slot. It assumes m_EquipedArtifactsSlot runs parallel to m_EquipedArtifacts.
	/// </summary>
	public static bool CheckAleadyEquipedHat(int iSlot)
	{
		PlayerInfo info = PlayerInfo.Instance;
		for (int i = 0; i < info.m_EquipedArtifacts.Count; i++)
		{
			if (info.m_EquipedArtifactsSlot[i] != iSlot && m_Artifacts[info.m_EquipedArtifacts[i]].IsHat)
				return true;
		}
		return false;
	}
}
