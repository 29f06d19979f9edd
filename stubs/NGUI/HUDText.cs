// Stand-in for NGUI's HUD Text add-on: floating labels that rise, fade and expire by their curves, and the HUD root they live under.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	protected class Entry
	{
		public float time;
		public float stay;
		public float offset;
		public UILabel label;

		public float movementStart { get { return time + stay; } }
	}

	public UIFont font;
	public int fontSize = 20;
	public AnimationCurve offsetCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(3f, 40f));
	public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(1f, 1f), new Keyframe(3f, 0f));
	public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f));
	protected List<Entry> mList = new List<Entry>();
	int mCounter;

	public void Add(object obj, Color c, float stayDuration)
	{
		GameObject go = new GameObject((mCounter++).ToString());
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		Entry ne = new Entry();
		ne.time = Time.realtimeSinceStartup;
		ne.stay = stayDuration;
		ne.label = go.AddComponent<UILabel>();
		ne.label.font = font;
		ne.label.fontSize = fontSize;
		ne.label.text = obj.ToString();
		ne.label.color = c;
		mList.Add(ne);
	}

	protected void Delete(Entry ent)
	{
		mList.Remove(ent);
		Destroy(ent.label.gameObject);
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		Keyframe[] offsets = offsetCurve.keys;
		Keyframe[] alphas = alphaCurve.keys;
		Keyframe[] scales = scaleCurve.keys;
		float lifetime = Mathf.Max(scales[scales.Length - 1].time, Mathf.Max(offsets[offsets.Length - 1].time, alphas[alphas.Length - 1].time));

		for (int i = mList.Count; i > 0; )
		{
			Entry e = mList[--i];
			float elapsed = now - e.movementStart;
			e.offset = offsetCurve.Evaluate(elapsed);
			e.label.alpha = alphaCurve.Evaluate(elapsed);
			float s = Mathf.Max(scaleCurve.Evaluate(now - e.time), 0.001f);
			e.label.cachedTransform.localScale = new Vector3(s, s, s);
			if (elapsed > lifetime) Delete(e);
			else e.label.enabled = true;
		}

		float offset = 0f;
		for (int i = mList.Count; i > 0; )
		{
			Entry e = mList[--i];
			offset = Mathf.Max(offset, e.offset);
			e.label.cachedTransform.localPosition = new Vector3(0f, offset, 0f);
			offset += Mathf.Round(e.label.cachedTransform.localScale.y * e.label.fontSize);
		}
	}
}

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake() { go = gameObject; }
}
