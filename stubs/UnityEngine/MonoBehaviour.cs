// Stand-in for the Unity engine's MonoBehaviour: coroutines and Invoke, run by Engine's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Coroutines and Invoke calls are kept as entries in Engine's shared lists, matched by owner
	/// and method name, and they run only as Engine steps frames rather than in a Unity player
	/// loop.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Running, m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.Invoke(this, methodName, value) as IEnumerator;
			return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(co => co.m_Owner == this && co.m_Method == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(co => co.m_Owner == this && co.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(co => co == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(co => co.m_Owner == this); }

		public void Invoke(string methodName, float time) { Engine.s_Invokes.Add(new Engine.Invocation { m_Owner = this, m_Method = methodName, m_Time = Time.time + time, m_Rate = -1f, m_Frame = Time.frameCount }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.s_Invokes.Add(new Engine.Invocation { m_Owner = this, m_Method = methodName, m_Time = Time.time + time, m_Rate = repeatRate, m_Frame = Time.frameCount }); }
		public void CancelInvoke() { Engine.s_Invokes.RemoveAll(i => i.m_Owner == this); }
		public void CancelInvoke(string methodName) { Engine.s_Invokes.RemoveAll(i => i.m_Owner == this && i.m_Method == methodName); }
		public bool IsInvoking() { return Engine.s_Invokes.Exists(i => i.m_Owner == this); }
		public bool IsInvoking(string methodName) { return Engine.s_Invokes.Exists(i => i.m_Owner == this && i.m_Method == methodName); }
	}
}
