// Stand-in for NGUI's widgets, panel and root: they keep their colour, size, depth, text and sprite state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
	public Transform cachedTransform { get { return transform; } }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha { get { return color.a; } set { color.a = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 ls = cachedTransform.localScale;
		cachedTransform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
	public int fontSize = 16;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
}

public class UIFont : MonoBehaviour
{
	public int size = 16;
}

public class UIPanel : UIRect
{
	public int depth;
	public int sortingOrder;
	public Vector2 clipOffset;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
	float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public float width { get { return baseClipRegion.z; } }
	public float height { get { return baseClipRegion.w; } }

	public void Refresh() { }
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();
	public int manualHeight = 720;

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}
