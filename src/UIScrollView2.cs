/*
 * A vertical list of numbered rows in a clipped panel. Init makes one row per item from a template,
 * names it "item index:N", places it cellHeight below the one before and has the fill callback draw
 * it. UpdateCurrentPosition redraws the rows that the panel shows now.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView2 : MonoBehaviour
{
	public delegate void OnFillItem(UIListItem item, int index);

	public UIPanel panel;
	public float cellHeight;

	List<UIListItem> m_Items = new List<UIListItem>();
	OnFillItem m_OnFillItem;

	public void Init(int numItems, OnFillItem onFillItem, GameObject template)
	{
		m_OnFillItem = onFillItem;

		for (int i = 0; i < numItems; i++)
		{
			UIListItem item = new UIListItem();
			item.Target = NGUITools.AddChild(gameObject, template);
			item.Target.name = "item index:" + i;
			item.Target.transform.localPosition = new Vector3(0f, -cellHeight * i, 0f);
			item.Target.SetActive(true);
			item.SetIndex(i);
			m_Items.Add(item);

			m_OnFillItem(item, i);
		}
		template.SetActive(false);
	}

	public void UpdateCurrentPosition()
	{
		int first = Mathf.FloorToInt(panel.transform.localPosition.y / cellHeight);
		int last = first + Mathf.FloorToInt(panel.height / cellHeight) + 1;

		foreach (UIListItem item in m_Items)
		{
			if (item.Index >= first && item.Index <= last)
				m_OnFillItem(item, item.Index);
		}
	}
}
