// Stand-in for NGUI's event delegates, camera and controls: a tap arrives as SendMessage("OnClick") and runs the same handlers.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (mCallback != null) mCallback();
		else target.GetType().GetMethod(methodName).Invoke(target, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; ++i) list[i].Execute();
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		return Add(list, callback);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
	}

	public static List<UICamera> list = new List<UICamera>();
	public static MouseOrTouch currentTouch;

	public static Camera mainCamera { get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; } }

	void Awake() { list.Add(this); }
	void OnDestroy() { list.Remove(this); }
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	string mNormalSprite;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value) Set(value);
		}
	}

	public bool isChecked { get { return value; } set { this.value = value; } }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle other in list.ToArray())
				if (other != this && other.group == group) other.Set(false);
		mIsActive = state;
		current = this;
		EventDelegate.Execute(onChange);
		current = null;
	}
}

public class UIInput : MonoBehaviour
{
	public enum InputType { Standard, AutoCorrect, Password }

	public UILabel label;
	public InputType inputType = InputType.Standard;
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (label != null) label.text = inputType == InputType.Password ? new string('*', value.Length) : value;
		}
	}

	public string text { get { return value; } set { this.value = value; } }
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}

public class UISlider : UIProgressBar
{
}
