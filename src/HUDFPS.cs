/*
 * Averages frame rate over each updateInterval of real time and writes it to the attached GUIText
 * in red, yellow or green. For users whose m_UserCode is 3 or more, it also draws the same text
 * near the top-right corner.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	private string strFPS = string.Empty;
	// Attach this to a GUIText to make a frames/second indicator.
	//
	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.

	public  float updateInterval = 0.5f;
	private float accum = 0; // Time accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	private Rect btnRect;
	private GUIStyle guiLabel_FrameInfo;
	private float prevTime;

	void Start()
	{
		guiLabel_FrameInfo = new GUIStyle();
		guiLabel_FrameInfo.fontSize = 20;
		guiLabel_FrameInfo.normal.textColor = Color.yellow;
		guiLabel_FrameInfo.alignment = TextAnchor.UpperRight;

		// Without a GUIText the component disables itself, so neither Update nor OnGUI runs and
		// nothing is shown.
		if (!guiText) {
			Debug.Log ("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}

	void OnGUI()
	{
		if(PlayerInfo.Instance.m_UserCode >= 3)
		{
			Vector2 size = guiLabel_FrameInfo.CalcSize(new GUIContent(strFPS));
			btnRect = new Rect(Screen.width - size.x- (70) , 0, size.x, size.y);
			GUI.Label(btnRect ,strFPS, guiLabel_FrameInfo);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Real time is used, so the reading ignores Time.timeScale; prevTime starts at 0, so the
		// first delta includes all the time since startup.
		float deltaTime = Time.realtimeSinceStartup-prevTime;
		prevTime = Time.realtimeSinceStartup;

		timeleft -= deltaTime;
		accum += deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// Example: 30 frames over 0.5 s give 60 FPS, shown green; 4 frames over 0.5 s give 8
			// FPS, shown red.
			float fps = frames/accum;

			guiText.text = strFPS = string.Format("{0:F2} FPS", fps);
			if(fps < 10)
				guiText.material.color = Color.red;
			else if(fps < 30)
				guiText.material.color = Color.yellow;
			else
				guiText.material.color = Color.green;
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
