// The start's command reader: each line of input is one host action on the running game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Drives a running game from text commands. Execute splits a line into a verb and its argument,
/// acts on live objects found by walking the active hierarchy, then calls Engine.Step (or
/// Engine.Run for wait) so the effects land before the next command. Find, Screen and FindComponent
/// all walk through Hierarchy, so "first" always means first in its depth-first order. Start must
/// run before any Execute: it sets online mode, redirects the game server's host, registers the
/// scenes and loads the splash.
/// </summary>
public static class Host
{
	/// <summary>
	/// Depth-first preorder walk with an explicit stack; roots and children are pushed in reverse
	/// so they pop in their own order. When activeOnly skips an object, its children are never
	/// pushed, so its whole subtree is skipped. The walk is lazy and reads live transforms.
	/// </summary>
	public static IEnumerable<GameObject> Hierarchy(bool activeOnly)
	{
		var stack = new Stack<Transform>();
		var roots = new List<GameObject>(Engine.Roots);
		for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
		while (stack.Count > 0)
		{
			Transform t = stack.Pop();
			if (activeOnly && !t.gameObject.activeInHierarchy) continue;
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
		}
	}

	/// <summary>
	/// Joins names from the root down, e.g. "UI Root/Panel/Btn_Ok".
	/// </summary>
	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// "name#2" is the second active object of that name or path, in hierarchy order.
	public static GameObject Find(string nameOrPath)
	{
		// "Btn_Ok#2" gives mark 6, place 2 and name "Btn_Ok". With a '#' at index 0, no '#', or a
		// non-number after it, place is 1 and the whole text is kept as the name.
		int mark = nameOrPath.LastIndexOf('#'), place;
		if (mark <= 0 || !int.TryParse(nameOrPath.Substring(mark + 1), out place)) place = 1;
		else nameOrPath = nameOrPath.Substring(0, mark);
		foreach (GameObject go in Hierarchy(true))
		{
			string path = PathOf(go.transform);
			// Matches on the bare name, the full path, or a path ending in "/" plus the text. The
			// decrement runs only on a match, so place counts matches.
			if ((go.name == nameOrPath || path == nameOrPath || path.EndsWith("/" + nameOrPath)) && --place == 0) return go;
		}
		return null;
	}

	public static List<string> Screen()
	{
		var lines = new List<string>();
		foreach (GameObject go in Hierarchy(true))
		{
			UILabel label = go.GetComponent<UILabel>();
			// Takes only the first UILabel on an object, but every GUIText on it.
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) lines.Add(label.text);
			foreach (GUIText guiText in go.GetComponents<GUIText>())
				if (guiText.enabled && guiText.text != "") lines.Add(guiText.text);
		}
		return lines;
	}

	/// <summary>
	/// Matches the short type name, so the first active component of that name in walk order wins;
	/// inactive objects are never searched.
	/// </summary>
	static Component FindComponent(string typeName)
	{
		foreach (GameObject go in Hierarchy(true))
			foreach (Component c in go.GetComponents<Component>())
				if (c.GetType().Name == typeName) return c;
		return null;
	}

	/// <summary>
	/// Enums parse by member name; other types go through Convert with the invariant culture, so
	/// "1.5" always uses a dot.
	/// </summary>
	static object Parse(string text, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, text);
		return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	// Runs one command; returns false on quit.
	public static bool Execute(string line, TextWriter output)
	{
		// The limit of 2 keeps everything after the verb, spaces included, as one argument. A
		// blank line returns true without stepping.
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string arg = words.Length > 1 ? words[1].Trim() : null;
		switch (words[0])
		{
		case "wait":
			Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "click":
			GameObject target = Find(arg);
			if (target == null) { output.WriteLine("no active object " + arg); break; }
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Engine.Step();
			break;
		case "call":
			string[] parts = arg.Split(' ', 2);
			int dot = parts[0].IndexOf('.');
			Component component = FindComponent(parts[0].Substring(0, dot));
			if (component == null) { output.WriteLine("no active " + parts[0].Substring(0, dot)); break; }
			MethodInfo method = component.GetType().GetMethod(parts[0].Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) { output.WriteLine("no method " + parts[0]); break; }
			// Only the method's first parameter gets a value, parsed from the rest of the line;
			// with no rest, it is called with no arguments.
			object[] args = parts.Length > 1
				? new object[] { Parse(parts[1], method.GetParameters()[0].ParameterType) }
				: new object[0];
			try { method.Invoke(component, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			Engine.Step();
			break;
		case "key":
			Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
			Engine.Step();
			Engine.Step();
			break;
		case "touch":
			// "left" taps at a quarter of the screen width, anything else at three quarters, at
			// half height; for example, with a width of 800, x is 200 or 600.
			Engine.Touch(new Vector3(arg == "left" ? UnityEngine.Screen.width / 4f : UnityEngine.Screen.width * 3 / 4f, UnityEngine.Screen.height / 2f, 0));
			Engine.Step();
			Engine.Step();
			break;
		case "drag":
			float dy = float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
			UICamera.currentTouch = new UICamera.MouseOrTouch { delta = new Vector2(0, dy), totalDelta = new Vector2(0, dy) };
			// The active objects are copied into a list first, so OnDrag handlers that change the
			// hierarchy do not disturb the walk.
			foreach (GameObject go in new List<GameObject>(Hierarchy(true)))
				go.SendMessage("OnDrag", SendMessageOptions.DontRequireReceiver);
			Engine.Step();
			break;
		case "input":
			string[] field = arg.Split(' ', 2);
			GameObject box = Find(field[0]);
			if (box == null) { output.WriteLine("no active object " + field[0]); break; }
			box.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
			// With no text after the box name, the value becomes empty.
			box.GetComponent<UIInput>().value = field.Length > 1 ? field[1] : "";
			break;
		case "leave":
			Engine.ApplicationPause(true);
			Engine.Step();
			break;
		case "return":
			if (arg == "signed-out") GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
			Engine.ApplicationPause(false);
			Engine.Step();
			break;
		case "button":
			Engine.PressButton(arg);
			Engine.Step();
			Engine.Step();
			break;
		case "set":
			string[] setting = arg.Split(' ', 2);
			int fieldDot = setting[0].IndexOf('.');
			Component owner = FindComponent(setting[0].Substring(0, fieldDot));
			if (owner == null) { output.WriteLine("no active " + setting[0].Substring(0, fieldDot)); break; }
			string member = setting[0].Substring(fieldDot + 1);
			// GetField and GetProperty without flags find only public members, and a field wins
			// over a property.
			FieldInfo info = owner.GetType().GetField(member);
			PropertyInfo property = owner.GetType().GetProperty(member);
			if (info != null) info.SetValue(owner, Parse(setting[1], info.FieldType));
			else if (property != null && property.CanWrite) property.SetValue(owner, Parse(setting[1], property.PropertyType));
			else { output.WriteLine("no field " + setting[0]); break; }
			Engine.Step();
			break;
		case "load":
			Engine.LoadScene(arg);
			Engine.Step();
			Engine.Step();
			break;
		case "show":
			foreach (string text in Screen()) output.WriteLine(text);
			break;
		case "quit":
			return false;
		default:
			output.WriteLine("unknown command " + words[0]);
			break;
		}
		// Also ends the loop once the engine reports a quit request.
		return !Engine.QuitRequested;
	}

	// server: the "host:port" that the game server's domain is sent to.
	public static void Start(bool online, string server = "127.0.0.1:5080")
	{
		Engine.Online = online;
		// Requests to the host in ServerManager.m_Domain are mapped to the given "host:port".
		WWW.HostMap[new Uri(ServerManager.m_Domain).Host] = server;
		Scenes.Register();
		Engine.LoadScene("SplashScene01");
		Engine.Step();
		Engine.Step();
	}
}
