// The in-run slots that show the equipped mystiques and artifacts, hidden while skills are off.
using System.Collections.Generic;
using UnityEngine;

public class UIInGame_SlotManager : MonoBehaviour
{
	public static UIInGame_SlotManager Instance;

	public UISlot[] m_MystiqueSlots;
	public UISlot[] m_ArtifactSlots;
	public GameObject m_SlotRoot;
	public Animation m_IntroAnimation;

	void Awake()
	{
		Instance = this;
	}

	public void Set(List<Item> mystiques, List<Item> artifacts)
	{
		SetSlots(m_MystiqueSlots, mystiques);
		SetSlots(m_ArtifactSlots, artifacts);
	}

	/// <summary>
	/// Fills slots in list order; slots past the list's end are cleared, and items past the slot
	/// count are not shown.
	/// </summary>
	private void SetSlots(UISlot[] slots, List<Item> items)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if (i < items.Count)
				slots[i].Set(items[i]);
			else
				slots[i].Clear();
		}
	}

	public void SetUIInSlot(bool bRefresh)
	{
		List<Item> mystiques = new List<Item>();
		List<Item> artifacts = new List<Item>();

		// Slot order follows the order of PlayerInfo's equipped IDs, each looked up in
		// ItemManager's table.
		foreach (int id in PlayerInfo.Instance.m_EquipedMystiques)
			mystiques.Add(ItemManager.m_Mystiques[id]);
		foreach (int id in PlayerInfo.Instance.m_EquipedArtifacts)
			artifacts.Add(ItemManager.m_Artifacts[id]);

		Set(mystiques, artifacts);
		// Without bRefresh the slot root's shown or hidden state is left as it was.
		if (bRefresh)
			SetSlotActive(GameMode.IsHideSkill);
	}

	public void SetIntroSlot()
	{
		m_IntroAnimation.Play();
	}

	/// <summary>
	/// Hides or shows the whole slot root at once, not single slots.
	/// </summary>
	public void SetSlotActive(bool bHide)
	{
		m_SlotRoot.SetActive(!bHide);
	}
}
