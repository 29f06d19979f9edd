/*
 * Small helpers shared across the game: maths, chance rolls, remaining-time strings, conversions
 * between the game camera, NGUI and screen coordinates, and the log.
 */
using System;
using UnityEngine;

public class Util
{
	public static string[] leaderboardIDs = { "total", "stance1", "stance2", "stance3", "stance4", "stance5", "stance6", "stance7" };

	public static float Abs(float value)
	{
		return Math.Abs(value);
	}

	public static int Abs(int value)
	{
		return Math.Abs(value);
	}

	/// <summary>
	/// Percent is on a 0 to 100 scale: 25 passes on about a quarter of rolls, and 0 never passes
	/// because the roll is never below 0.
	/// </summary>
	public static bool CheckProbability(float percent)
	{
		return UnityEngine.Random.Range(0f, 100f) < percent;
	}

	/// <summary>
	/// Maps min..mid onto 0..0.5 and mid..max onto 0.5..1, clamping values outside the range; with
	/// min 0, mid 10, max 30, a value of 20 gives 0.5 + 10/20 × 0.5 = 0.75.
	/// </summary>
	public static float GetPercent(float min, float max, float mid, float value)
	{
		if (value <= mid)
			return Mathf.Clamp((value - min) / (mid - min), 0f, 1f) * 0.5f;
		return 0.5f + Mathf.Clamp((value - mid) / (max - mid), 0f, 1f) * 0.5f;
	}

	/// <summary>
	/// Returns 0 while the game is paused and caps a frame at 0.1 s, so a long stall does not turn
	/// into one large step.
	/// </summary>
	public static float SafeRealTime()
	{
		return Time.timeScale > 0f ? Mathf.Min(Time.unscaledDeltaTime, 0.1f) : 0f;
	}

	public static void DebugLog(string message)
	{
		Debug.Log(message);
	}

	public static string[] SplitForParsing(string text)
	{
		return text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// Days are split out, so the hours stay 0 to 23: 90061 seconds gives "1d 01:01:01" and 3661
	/// gives "01:01:01".
	/// </summary>
	public static string ToRemainTimeString(int seconds)
	{
		TimeSpan time = TimeSpan.FromSeconds(seconds);
		if (time.Days > 0)
			return string.Format("{0}d {1:00}:{2:00}:{3:00}", time.Days, time.Hours, time.Minutes, time.Seconds);
		return string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
	}

	/// <summary>
	/// Minutes do not wrap at 60: 125 gives "02:05" and 3700 gives "61:40".
	/// </summary>
	public static string StaminaLabelToString(int seconds)
	{
		return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}

	/// <summary>
	/// Counts down on the local clock to 24 hours after lastTime, and gives an empty string once
	/// that moment has passed.
	/// </summary>
	public static string RemainTimeCheckTimer(DateTime lastTime, EnumDefine.EventType type)
	{
		int remain = (int)(lastTime.AddDays(1) - DateTime.Now).TotalSeconds;
		return remain > 0 ? ToRemainTimeString(remain) : string.Empty;
	}

	public static Vector3 Convert3DToNGUI(Vector3 position, float z)
	{
		// Goes from the game camera's world position to the screen, then into the UI camera's
		// world; z is then replaced because the screen point carries the game camera's depth.
		Vector3 p = UICamera.mainCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(position));
		p.z = z;
		return p;
	}

	public static Vector2 ConvertNGUIToGUI(Vector3 position)
	{
		Vector3 p = UICamera.mainCamera.WorldToScreenPoint(position);
		// Screen y counts up from the bottom and GUI y counts down from the top, hence the flip.
		return new Vector2(p.x, Screen.height - p.y);
	}

	/// <summary>
	/// Affects only the direct children; root itself and deeper descendants keep their own active
	/// flags.
	/// </summary>
	public static void SetAllVisible(Transform root, bool visible)
	{
		for (int i = 0; i < root.childCount; i++)
			root.GetChild(i).gameObject.SetActive(visible);
	}
}
