/*
 * Floating HUD text with an extra yscaleCurve, so a label's height can grow separately from its
 * width. Entries are animated on real time, removed after their lifetime, and stacked along dir.
 */
using UnityEngine;

public class HUDText2 : HUDText
{
    public AnimationCurve yscaleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f));

    public Vector3 dir = Vector3.up;
    public Color color = Color.white;
    public float time = 1f;

    public void Set(string text)
    {
        // Set deletes the entry at the end of mList before adding. Repeated calls therefore
        // replace that entry instead of piling up.
        if (mList.Count > 0)
        {
            Entry rm = mList[mList.Count - 1];
            Delete(rm);
        }

        Add(text, color, time);
    }

    // Update is called once per frame
    void Update()
    {
        float rt = Time.realtimeSinceStartup;

        Keyframe[] offsetKeys = offsetCurve.keys;
        Keyframe[] alphaKeys = alphaCurve.keys;
        Keyframe[] scaleKeys = scaleCurve.keys;
        Keyframe[] yscaleKeys = yscaleCurve.keys;

        float lifetimeOffset = offsetKeys[offsetKeys.Length - 1].time;
        float lifetimeAlpha = alphaKeys[alphaKeys.Length - 1].time;
        float lifetimeScale = scaleKeys[scaleKeys.Length - 1].time;
        // Lifetime is the latest final key time of the offset, alpha and scale curves, and
        // yscaleCurve is left out. With end keys at 1, 1.5 and 0.25, entries last 1.5 seconds.
        float lifetime = Mathf.Max(lifetimeScale, Mathf.Max(lifetimeOffset, lifetimeAlpha));

        int i = mList.Count;
        while (i > 0)
        {
            Entry e = mList[--i];

            float elapsed = rt - e.movementStart;

            e.offset = offsetCurve.Evaluate(elapsed);
            e.label.alpha = alphaCurve.Evaluate(elapsed);

            // Scale is timed from e.time, while offset and alpha are timed from movementStart.
            // Clamping to 0.001 keeps the transform from collapsing to zero.
            float sc = scaleCurve.Evaluate(rt - e.time) * e.label.font.size;
            if (sc < 0.001f) sc = 0.001f;

            float ysc = yscaleCurve.Evaluate(rt - e.time) * e.label.font.size;
            if (ysc < 0.001f) ysc = 0.001f;

            e.label.cachedTransform.localScale = new Vector3(sc, ysc, sc);

            if (elapsed > lifetime)
            {
                Delete(e);
            }
            else
            {
                e.label.enabled = true;
            }
        }

        // The second pass stacks labels from the end of the list. Each label sits at least at its
        // own offset, and the next label starts above it by its rounded scaled height.
        float offset = 0f;

        i = mList.Count;
        while (i > 0)
        {
            Entry e = mList[--i];
            offset = Mathf.Max(offset, e.offset);
            e.label.cachedTransform.localPosition = dir * offset;
            offset += Mathf.Round(e.label.cachedTransform.localScale.y * e.label.fontSize);
        }
    }
}
