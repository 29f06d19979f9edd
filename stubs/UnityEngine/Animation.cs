// Stand-in for the Unity engine's Animation and Animator: they keep what is played and animate nothing;
// an Animator's state plays the controller's clip of its name and sends that clip's events on the way.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public AnimationEvent[] events { get { return m_Events.ToArray(); } }
		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
	}

	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	[System.Serializable]
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float speed = 1f;
		public WrapMode wrapMode;
		internal float m_Start;
		public float length { get { return clip != null ? clip.length : 0f; } }
		internal bool playing { get { return enabled && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || (Time.time - m_Start) * speed < length); } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationState this[string name] { get { return State(name); } }

		AnimationState State(string name)
		{
			AnimationState s = m_States.Find(x => x.name == name);
			if (s != null) return s;
			// An unknown name makes and keeps a new state with a blank one-second clip, so the
			// indexer never gives null and Play always returns true, where Unity gives null and
			// Play returns false.
			AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { m_Name = name };
			m_States.Add(s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode });
			return s;
		}

		public bool isPlaying { get { return m_States.Exists(x => x.playing); } }
		public bool IsPlaying(string name) { return State(name).playing; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			foreach (AnimationState o in m_States) o.enabled = false;
			s.enabled = true;
			s.m_Start = Time.time;
			return true;
		}
		public void Stop() { foreach (AnimationState s in m_States) s.enabled = false; }
		public void Stop(string name) { State(name).enabled = false; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
		internal string m_State;
		internal static List<Animator> s_Playing = new List<Animator>();
		[System.NonSerialized] AnimationClip m_Clip;
		[System.NonSerialized] float m_Time;
		public RuntimeAnimatorController runtimeAnimatorController;

		public void Play(string stateName)
		{
			m_State = stateName;
			m_Clip = runtimeAnimatorController != null ? System.Array.Find(runtimeAnimatorController.animationClips, c => c.name == stateName) : null;
			m_Time = 0f;
			if (m_Clip != null && !s_Playing.Contains(this)) s_Playing.Add(this);
		}

		// Each frame after Update: the playing clip advances, sending the events it passes (a clip's
		// last events at its end); a looping clip starts over, another one stops.
		internal static void Tick()
		{
			foreach (Animator a in s_Playing.ToArray())
			{
				if (a.m_Destroyed || a.m_Clip == null) { s_Playing.Remove(a); continue; }
				if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
				AnimationClip clip = a.m_Clip;
				float from = a.m_Time, to = Mathf.Min(from + Time.deltaTime, clip.length);
				bool end = to >= clip.length;
				foreach (AnimationEvent e in clip.events)
					if (e.time >= from && (e.time < to || end && e.time <= to) && a.m_Clip == clip) Engine.Fire(a.gameObject, e.functionName);
				if (a.m_Clip != clip) continue;
				a.m_Time = end ? 0f : to;
				if (end && clip.wrapMode != WrapMode.Loop) { a.m_Clip = null; s_Playing.Remove(a); }
			}
		}

		/// <summary>
		/// Only stored: nothing here reads a parameter or moves between states, where Unity's
		/// controller takes its transitions on them.
		/// </summary>
		public void SetTrigger(string name) { m_Params[name] = true; }
		public void SetBool(string name, bool value) { m_Params[name] = value; }
	}
}
