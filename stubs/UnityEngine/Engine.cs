// Host loop standing in for the Unity player: scenes, frames, MonoBehaviour messages, coroutines, destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			internal MonoBehaviour m_Owner;
			internal string m_Method;
			internal float m_Time, m_Rate;
			internal int m_Frame;
		}

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<Invocation> s_Invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static List<KeyValuePair<string, AsyncOperation>> s_Loads = new List<KeyValuePair<string, AsyncOperation>>();
		static Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static int s_Defer;
		internal static string s_LoadedLevel = "";
		const int PlaceholderDepth = 3;
		const int PlaceholderLength = 10;
		static readonly HashSet<Type> s_ArtTypes = new HashSet<Type> { typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(AudioClip), typeof(Material), typeof(AnimationClip), typeof(Shader) };

		public static bool Online;
		public static string PlayerPrefsPath = "playerprefs.txt";
		public static List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static int Vibrations;
		public static TextWriter Log = Console.Out;
		// The project's script execution order, set by the host: a type with a higher number gets its
		// Start, Update and LateUpdate after the others in each frame (0 when unset).
		public static Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

		public static IEnumerable<GameObject> Roots { get { return s_Objects.FindAll(go => go.transform.m_Parent == null); } }

		public static void RegisterScene(string name, Action build)
		{
			s_Scenes[name] = build;
		}

		public static void LoadScene(string name) { Queue(name, null); }

		internal static AsyncOperation Queue(string name, AsyncOperation op)
		{
			if (!s_Scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return op; }
			s_Loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		static void Build(string name)
		{
			s_Defer++;
			try { s_Scenes[name](); }
			catch (Exception e) { Debug.LogException(e); }
			finally { EndDefer(); }
		}

		static void EndDefer()
		{
			if (--s_Defer > 0) return;
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.m_Parent == null) SyncTree(go);
		}

		/// <summary>
		/// Each step runs Start, Update, invokes, coroutines, animators, LateUpdate, OnRenderImage
		/// and OnGUI, then end-of-frame coroutines, timed destroys and scene loads; no FixedUpdate
		/// is ever sent, unlike the Unity player, and WaitForFixedUpdate resumes like a plain yield
		/// on the next frame's coroutine pass.
		/// </summary>
		public static void Step(float dt = 1f / 30f)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Running && !mb.m_Started && !mb.m_Destroyed) { mb.m_Started = true; Call(mb, "Start"); }
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Running && mb.m_Started && !mb.m_Destroyed) Call(mb, "Update");
			RunInvokes();
			RunCoroutines(false);
			Animator.Tick();
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Running && mb.m_Started && !mb.m_Destroyed) Call(mb, "LateUpdate");
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Running && mb.m_Started && !mb.m_Destroyed) Render(mb);
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Running && mb.m_Started && !mb.m_Destroyed) Call(mb, "OnGUI");
			GUILayout.s_Pressed.Clear();
			RunCoroutines(true);
			foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
				if (d.Value <= Time.time) { s_Destroys.Remove(d); DestroyNow(d.Key); }
			RunLoads();
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0f; t < seconds - dt * 0.001f; t += dt) Step(dt);
		}

		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Loads.Clear();
			Animator.s_Playing.Clear();
			s_Defer = 0;
			s_LoadedLevel = "";
			QuitRequested = false;
			Input.Reset();
			Time.Reset();
			Resources.s_Cache.Clear();
		}

		// The app going to the background (true) or coming back (false): every active script gets OnApplicationPause, as in Unity.
		public static void ApplicationPause(bool pause)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Running && !mb.m_Destroyed) Send(mb, "OnApplicationPause", pause);
		}

		public static void PressKey(KeyCode key) { Input.s_Pressed.Add(key); }
		public static void Touch(Vector3 screenPosition) { Input.s_Touches.Add(screenPosition); }

		static void RunLoads()
		{
			while (s_Loads.Count > 0)
			{
				KeyValuePair<string, AsyncOperation> load = s_Loads[0];
				AsyncOperation op = load.Value;
				// A load whose allowSceneActivation is false holds the queue at progress 0.9, as
				// in Unity; any other load builds its whole scene here in one go and its progress
				// jumps straight to 1, where Unity's async loads report progress while they run.
				if (op != null && !op.allowSceneActivation) { op.m_Progress = 0.9f; return; }
				s_Loads.RemoveAt(0);
				if (op == null || op is SceneLoad sl && !sl.m_Additive)
				{
					foreach (GameObject go in s_Objects.ToArray())
						if (go.transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
					s_LoadedLevel = load.Key;
					Time.s_LevelLoad = Time.time;
				}
				Build(load.Key);
				if (op != null) { op.m_Progress = 1f; op.m_Done = true; }
			}
		}

		internal class SceneLoad : AsyncOperation { internal bool m_Additive; }

		static MethodInfo Find(Type type, string name, bool anyArgs)
		{
			var key = (type, name, anyArgs);
			if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && (m.GetParameters().Length == 0 || anyArgs && m.GetParameters().Length == 1)) { found = m; if (m.GetParameters().Length == 0) break; }
			s_Methods[key] = found;
			return found;
		}

		static object Run(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(mb, args);
				if (r is IEnumerator e && m.Name != "GetEnumerator") return mb.StartCoroutine(e);
				return r;
			}
			catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
			return null;
		}

		// A camera's scripts get OnRenderImage after the frame is drawn.
		static void Render(MonoBehaviour mb)
		{
			var key = (mb.GetType(), "OnRenderImage", true);
			if (!s_Methods.TryGetValue(key, out MethodInfo m))
				s_Methods[key] = m = mb.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
			Camera cam = (Camera)mb.m_GameObject.m_Components.Find(c => c is Camera && !c.m_Destroyed);
			if (m != null && cam != null && cam.enabled) Run(mb, m, new object[] { new RenderTexture(), null });
		}

		public static void PressButton(string text) { GUILayout.s_Pressed.Add(text); }

		internal static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, false);
			if (m != null) Run(mb, m, null);
		}

		internal static object Invoke(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name, true);
			if (m == null) { Debug.LogError("Method " + name + " not found on " + mb.GetType().Name); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			try { return m.Invoke(mb, args); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
			return null;
		}

		static bool Send(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Find(mb.GetType(), name, true);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object a = arg ?? (ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
			Run(mb, m, ps.Length == 0 ? null : new[] { a });
			return true;
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			if (!go.activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) got |= Send(mb, name, arg);
			return got;
		}

		// An animation event calls its function on the animated object's scripts, as a message does.
		internal static void Fire(GameObject go, string functionName)
		{
			// The message names the animated object, where Unity's names the clip.
			if (!Send(go, functionName, null)) Debug.LogError("AnimationEvent '" + functionName + "' on animation '" + go.name + "' has no receiver!");
		}

		internal static void Sync(Behaviour b)
		{
			if (s_Defer == 0 && b is MonoBehaviour mb && !b.m_GameObject.m_Asset) SyncBehaviour(mb);
		}

		internal static void Sync(GameObject go)
		{
			if (s_Defer == 0 && !go.m_Asset) SyncTree(go);
		}

		static void SyncTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) SyncBehaviour(mb);
			foreach (Transform t in go.transform.m_Children.ToArray()) SyncTree(t.gameObject);
		}

		static void SyncBehaviour(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			if (go.Live && !mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
			if (mb.m_Destroyed) return;
			if (go.Live && mb.m_Enabled && !mb.m_Running) { mb.m_Running = true; Call(mb, "OnEnable"); }
			else if ((!go.Live || !mb.m_Enabled) && mb.m_Running) { mb.m_Running = false; Call(mb, "OnDisable"); }
			if (!go.Live) StopCoroutines(co => co.m_Owner == mb);
		}

		static int Order(MonoBehaviour mb)
		{
			int order;
			return ExecutionOrder.TryGetValue(mb.GetType(), out order) ? order : 0;
		}

		static void AddBehaviour(MonoBehaviour mb)
		{
			int order = Order(mb);
			s_Behaviours.Insert(s_Behaviours.FindLastIndex(b => Order(b) <= order) + 1, mb);
		}

		internal static void OnAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) AddBehaviour(mb);
			Fill(c);
			if (mb != null && s_Defer == 0 && !c.m_GameObject.m_Asset) SyncBehaviour(mb);
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		static IEnumerable<FieldInfo> GameFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) yield return f;
		}

		static bool Placeable(Type t)
		{
			return t == typeof(GameObject) || s_ArtTypes.Contains(t) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface;
		}

		/// <summary>
		/// Unlike Unity, which leaves an unassigned reference null and an unassigned array or list
		/// empty, each serialized null field of a GameObject, component or art type gets a made-up
		/// child object or asset here, and arrays and lists get ten of them; strings become empty
		/// and serializable classes new, as in Unity. Filling stops by depth: a root's fields make
		/// objects at depth 1, theirs at 2, theirs at 3, and objects at depth 3 get none.
		/// </summary>
		static void Fill(Component c)
		{
			GameObject owner = c.m_GameObject;
			bool deep = owner.m_PlaceholderDepth < PlaceholderDepth;
			foreach (FieldInfo f in GameFields(c.GetType()))
			{
				Type ft = f.FieldType;
				object v = f.GetValue(c);
				if (v is Array held && deep && ft.IsArray && ft.GetArrayRank() == 1 && Placeable(ft.GetElementType()))
					for (int i = 0; i < held.Length; i++)
						if (held.GetValue(i) == null) held.SetValue(Placeholder(ft.GetElementType(), f.Name + "[" + i + "]", owner), i);
				if (v != null) continue;
				if (ft == typeof(string)) v = "";
				else if (ft.IsArray && ft.GetArrayRank() == 1)
				{
					Type et = ft.GetElementType();
					bool make = deep && Placeable(et);
					Array a = Array.CreateInstance(et, make ? PlaceholderLength : 0);
					for (int i = 0; i < a.Length; i++) a.SetValue(Placeholder(et, f.Name + "[" + i + "]", owner), i);
					v = a;
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					Type et = ft.GetGenericArguments()[0];
					IList l = (IList)Activator.CreateInstance(ft);
					if (deep && Placeable(et))
						for (int i = 0; i < PlaceholderLength; i++) l.Add(Placeholder(et, f.Name + "[" + i + "]", owner));
					v = l;
				}
				else if (deep && Placeable(ft)) v = Placeholder(ft, f.Name, owner);
				else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(ft);
				if (v != null) f.SetValue(c, v);
			}
		}

		static object Placeholder(Type t, string name, GameObject owner)
		{
			if (s_ArtTypes.Contains(t))
			{
				Object art = (Object)Activator.CreateInstance(t == typeof(Texture) ? typeof(Texture2D) : t, true);
				art.m_Name = name;
				return art;
			}
			GameObject go = new GameObject(name, owner.m_Asset);
			go.m_Placeholder = true;
			go.m_PlaceholderDepth = owner.m_PlaceholderDepth + 1;
			go.transform.m_Parent = owner.transform;
			owner.transform.m_Children.Add(go.transform);
			if (t == typeof(GameObject)) return go;
			if (t == typeof(Transform)) return go.transform;
			return go.AddComponent(t);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (!mb.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = mb, m_Routine = routine, m_Method = method };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Coroutines)
				if (match(co)) co.m_Done = true;
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count > 0) continue;
					co.m_Done = true;
					foreach (Coroutine waiter in s_Coroutines.ToArray())
						if (waiter.m_Wait == co && !waiter.m_Done && !s_AtEnd) Advance(waiter);
					return;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				co.m_Frame = Time.frameCount;
				co.m_AtEnd = s_AtEnd;
				if (y is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool s_AtEnd;

		static bool Ready(Coroutine co, bool atEnd)
		{
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame) return atEnd && (co.m_Frame < Time.frameCount || !co.m_AtEnd);
			if (atEnd) return false;
			if (w is Coroutine other) return other.m_Done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is WWW www) return www.isDone;
			if (co.m_Frame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
			return true;
		}

		static void RunCoroutines(bool atEnd)
		{
			s_AtEnd = atEnd;
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (!co.m_Owner || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
				if (Ready(co, atEnd)) Advance(co);
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
			s_AtEnd = false;
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(inv)) continue;
				if (!inv.m_Owner) { s_Invokes.Remove(inv); continue; }
				if (inv.m_Frame >= Time.frameCount || Time.time < inv.m_Time) continue;
				if (inv.m_Rate < 0f) s_Invokes.Remove(inv);
				else { inv.m_Time += inv.m_Rate; inv.m_Frame = Time.frameCount; }
				Invoke(inv.m_Owner, inv.m_Method, null);
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			// Destroying a Transform does nothing here, where Unity refuses it with an error in
			// the log.
			if (obj.m_Destroyed || obj is Transform) return;
			if (obj is GameObject go)
			{
				Transform p = go.transform.m_Parent;
				DestroyTree(go);
				if (p != null) p.m_Children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.m_GameObject.m_Components.Remove(c);
			}
			else { obj.m_Destroyed = true; return; }
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.m_Children.ToArray()) DestroyTree(t.gameObject);
			// Every script of the object is disabled before any is destroyed, so OnDisable still finds its siblings.
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && mb.m_Running) { mb.m_Running = false; Call(mb, "OnDisable"); }
			foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
			go.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(co => co.m_Owner == mb);
				s_Invokes.RemoveAll(i => i.m_Owner == mb);
				if (mb.m_Running) { mb.m_Running = false; Call(mb, "OnDisable"); }
				if (mb.m_Awoken) Call(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
			if (src == null)
			{
				Object o = original.CloneShallow();
				o.m_Name = original.m_Name + "(Clone)";
				return o;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, map);
			copy.m_Name = src.m_Name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
			Transform t = copy.transform;
			if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
			foreach (Object o in map.Values)
				if (o is MonoBehaviour mb) AddBehaviour(mb);
			Sync(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.m_Name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_Placeholder = src.m_Placeholder;
			go.m_PlaceholderDepth = src.m_PlaceholderDepth;
			Transform st = src.transform, t = go.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[src] = go;
			map[st] = t;
			foreach (Component sc in src.m_Components)
			{
				if (sc is Transform || sc.m_Destroyed) continue;
				Component c = (Component)Activator.CreateInstance(sc.GetType(), true);
				c.m_GameObject = go;
				if (c is Behaviour b) b.m_Enabled = ((Behaviour)sc).m_Enabled;
				go.m_Components.Add(c);
				map[sc] = c;
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.m_Parent = t;
				t.m_Children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = dst.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool native = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (native ? !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Copyable(f.FieldType) : Serialized(f) && Serializable(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
			}
		}

		static bool Copyable(Type t)
		{
			return !typeof(Delegate).IsAssignableFrom(t) && (!t.IsGenericType || t.GetGenericTypeDefinition() == typeof(List<>));
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Namespace == "UnityEngine" && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(CopyValue(e, map, depth));
				return l;
			}
			if (depth < 10 && (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Engine).Assembly) && !typeof(Delegate).IsAssignableFrom(t))
			{
				object copy = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return v;
		}
	}
}
