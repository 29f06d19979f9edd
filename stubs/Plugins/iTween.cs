// Stand-in for the iTween plug-in: ValueTo tweens a float from "from" to "to" and reports it by SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Hashtable m_Args;
	float m_From, m_To, m_Time, m_Delay, m_Elapsed;

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_Args = args;
		tween.m_From = Convert.ToSingle(args["from"]);
		tween.m_To = Convert.ToSingle(args["to"]);
		tween.m_Time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.m_Delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
	}

	void Update()
	{
		if (m_Delay > 0)
		{
			m_Delay -= Time.deltaTime;
			return;
		}
		m_Elapsed += Time.deltaTime;
		// Always linear: any easetype argument is ignored, where iTween eases by it, by default
		// easeOutExpo.
		float t = m_Time > 0 ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
		Send("onupdate", "onupdatetarget", Mathf.Lerp(m_From, m_To, t));
		if (t >= 1f)
		{
			Send("oncomplete", "oncompletetarget", m_Args["oncompleteparams"]);
			Destroy(this);
		}
	}

	void Send(string key, string targetKey, object value)
	{
		if (!m_Args.Contains(key))
			return;
		GameObject target = m_Args.Contains(targetKey) ? (GameObject)m_Args[targetKey] : gameObject;
		target.SendMessage((string)m_Args[key], value, SendMessageOptions.DontRequireReceiver);
	}
}
