// Stand-in for the Unity engine's Animation and Animator: they keep what is played and animate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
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

		public void Play(string stateName) { m_State = stateName; }
		public void SetTrigger(string name) { m_Params[name] = true; }
		public void SetBool(string name, bool value) { m_Params[name] = value; }
	}
}
