// Stand-in for the Unity engine's Resources: text assets from <AppContext.BaseDirectory>/Resources, blank placeholders for art and prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (s_Cache.TryGetValue(path, out asset) && asset && systemTypeInstance.IsInstanceOfType(asset)) return asset;
			asset = Create(path, systemTypeInstance);
			if (asset != null) s_Cache[path] = asset;
			return asset;
		}

		/// <summary>
		/// Unity returns null for a path with no asset, but here only a missing TextAsset gives
		/// null, and any other type gets a new blank placeholder named after the path's last part.
		/// </summary>
		static Object Create(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				if (Directory.Exists(dir))
					foreach (string file in Directory.GetFiles(dir, name + ".*"))
						if (Path.GetFileNameWithoutExtension(file) == name) return new TextAsset(File.ReadAllBytes(file)) { m_Name = name };
				if (type == typeof(TextAsset)) return null;
			}
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject go = new GameObject(name, true);
				go.m_Placeholder = true;
				return go;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, true);
				go.m_Placeholder = true;
				return type.IsAbstract ? null : go.AddComponent(type);
			}
			if (type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
			o.m_Name = name;
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true, m_Progress = 1f }; }
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;
		public TextAsset() { m_Bytes = new byte[0]; }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return m_Bytes; } }
	}
}
