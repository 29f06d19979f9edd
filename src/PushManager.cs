/*
 * The game's bridge to the device's local notifications and its push registration ID, through its
 * Android plug-in. Created on first use and kept across scenes.
 */
using UnityEngine;

public class PushManager : MonoBehaviour
{
	static PushManager _instance;
	public static PushManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("PushManager").AddComponent<PushManager>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	public void CreateScheduledNotifications(string text, int iDelayMilliseconds)
	{
		new AndroidJavaClass("com.example.game.LocalPush").CallStatic("CreateScheduledNotifications", text, iDelayMilliseconds);
	}

	public string GetRegistrationId()
	{
		return new AndroidJavaClass("com.example.game.LocalPush").CallStatic<string>("GetRegistrationId");
	}
}
