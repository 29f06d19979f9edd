// Stand-in for the Unity engine's coroutine yield instructions and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_WaitUntil;
		internal int m_Frame;
		internal bool m_AtEnd;
		internal bool m_Done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		internal float m_Progress;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
		/// <summary>
		/// Stored only: loads run in the order they were queued, where Unity weighs async
		/// operations by it.
		/// </summary>
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
}
