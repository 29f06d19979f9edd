// Stand-in for the Unity engine's rendering types: they keep the state their callers set and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture { }

	public class Sprite : Object { }

	public sealed class Shader : Object
	{
		/// <summary>
		/// Unity returns null for a shader name it can't find, but here any name gives a new
		/// Shader, and isSupported is always true.
		/// </summary>
		public static Shader Find(string name) { return new Shader { m_Name = name }; }
		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Shader shader;

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; m_Props = new Dictionary<string, object>(source.m_Props); m_Name = source.m_Name; }
		internal override Object CloneShallow() { return new Material(this); }

		T Get<T>(string name, T fallback) { object v; return m_Props.TryGetValue(name, out v) ? (T)v : fallback; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float value) { m_Props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetInt(string name, int value) { m_Props[name] = (float)value; }
		public void SetTexture(string name, Texture value) { m_Props[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 offset) { m_Props[name + "_Offset"] = offset; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_Offset", Vector2.zero); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[System.NonSerialized] bool m_Instanced;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material
		{
			get
			{
				if (!m_Instanced) { sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) { m_Name = sharedMaterial.name + " (Instance)" } : new Material(); m_Instanced = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_Instanced = true; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		[System.NonSerialized] bool m_Playing;
		public float startRotation;
		public bool isPlaying { get { return m_Playing; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) p.m_Playing = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.m_Playing = false; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f, fieldOfView = 60f;
		public static Camera main { get { foreach (Camera c in FindObjectsOfType<Camera>()) if (c.tag == "MainCamera" && c.enabled) return c; return null; } }
		/// <summary>
		/// Both conversions return the point unchanged, while Unity's Camera projects between world
		/// and screen space.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public static class Graphics
	{
		/// <summary>
		/// Nothing is copied here, while in Unity Blit draws source into dest, through mat when one
		/// is given.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
}
