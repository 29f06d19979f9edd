// Stand-in for the Reporter log viewer plug-in: keeps the log lines it receives and draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public List<string> m_Logs = new List<string>();

	void OnEnable()
	{
		Application.logMessageReceived += CaptureLog;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= CaptureLog;
	}

	void CaptureLog(string condition, string stackTrace, LogType type)
	{
		m_Logs.Add(condition);
	}

	public void OnGUIDraw()
	{
	}
}
