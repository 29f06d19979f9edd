// Stand-in for the Unity engine's immediate-mode GUI and GUIText: draws nothing; a button is pressed in the frame after Engine.PressButton names it.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIContent
	{
		public string text = "";
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public int fontSize;
		public Vector2 CalcSize(GUIContent content)
		{
			float size = fontSize > 0 ? fontSize : 13f;
			return new Vector2(content.text.Length * size * 0.6f, size * 1.2f);
		}
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void Label(string text, params GUILayoutOption[] options) { }
		internal static List<string> s_Pressed = new List<string>();
		/// <summary>
		/// Returns true only if the text was queued in s_Pressed, using up one queued entry; Unity
		/// returns true when the button is actually clicked.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) { return s_Pressed.Remove(text); }
		public static void Space(float pixels) { }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();
	}
}
