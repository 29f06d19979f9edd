// Stand-in for NGUI's layout helpers: NGUITools.AddChild, UIGrid placing its children by cell, UIScrollView and SpringPanel moving a panel.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
		}
		if (sorting == Sorting.Alphabetic) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));

		int x = 0, y = 0;
		foreach (Transform t in children)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;
	UIPanel mPanel;
	Vector3 mStartPosition;
	Vector2 mStartOffset;

	public UIPanel panel { get { return mPanel; } }
	public Vector2 dragAmount { get; private set; }

	void Awake()
	{
		mPanel = GetComponent<UIPanel>();
		mStartPosition = transform.localPosition;
		mStartOffset = mPanel.clipOffset;
	}

	public bool shouldMoveVertically
	{
		get
		{
			if (movement == Movement.Horizontal) return false;
			float min = 0f, max = 0f;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				float y = 0f;
				for (Transform t = w.transform; t != transform; t = t.parent) y += t.localPosition.y;
				min = Mathf.Min(min, y - w.height * 0.5f);
				max = Mathf.Max(max, y + w.height * 0.5f);
			}
			return Mathf.RoundToInt(max - min - mPanel.height) > 0;
		}
	}

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		dragAmount = new Vector2(x, y);
	}

	public void ResetPosition()
	{
		if (mPanel == null) Awake();
		SetDragAmount(0f, 0f, false);
		transform.localPosition = mStartPosition;
		mPanel.clipOffset = mStartOffset;
	}
}

[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;
	UIPanel mPanel;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, OnFinished onFinished)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.mPanel = go.GetComponent<UIPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = onFinished;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		int ms = Mathf.RoundToInt(Mathf.Min(Time.unscaledDeltaTime, 1f) * 1000f);
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Pow(1f - 0.001f * strength, ms));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		mPanel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
		if (done && onFinished != null) onFinished();
	}
}
