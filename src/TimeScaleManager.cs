// Game time and the battle camera: pause, slow motion, zoom and shake.
using UnityEngine;

public class TimeScaleManager : MonoBehaviour
{
	public static TimeScaleManager Instance;

	public Camera m_Camera;
	public float m_fDefaultCameraSize = 3.6f;
	public float m_fZoomSpeed = 4f;

	private bool m_bGamePause;
	/// <summary>
	/// Seconds of slow motion left, including any delay; Update counts it in unscaled time, so it
	/// runs out at real speed.
	/// </summary>
	private float m_fSlowTime;
	private float m_fSlowScale = 1f;
	private float m_fTargetSize;
	private float m_fShakeTime;
	private Vector2 m_vShake;

	public bool IsGamePause
	{
		get { return m_bGamePause; }
		set
		{
			m_bGamePause = value;
			// Unpausing brings back the slow scale while slow motion still has time left, else
			// normal speed.
			Time.timeScale = value ? 0f : (m_fSlowTime > 0f ? m_fSlowScale : 1f);
		}
	}

	public float CameraSize { get { return m_Camera.orthographicSize; } }

	void Awake()
	{
		Instance = this;
		m_fTargetSize = m_fDefaultCameraSize;
	}

	public void TimeSlow(float fTime, float fScale = 0.3f, float fDelay = 0f)
	{
		// The delay only lengthens the slow: the scale applies at once, e.g. fTime 1 and fDelay
		// 0.5 slow time for 1.5 s from now.
		m_fSlowTime = fTime + fDelay;
		m_fSlowScale = fScale;
		if (!m_bGamePause)
			Time.timeScale = fScale;
	}

	public void TimeSlowEnd()
	{
		m_fSlowTime = 0f;
		m_fSlowScale = 1f;
		if (!m_bGamePause)
			Time.timeScale = 1f;
	}

	public void SetZoomEffect(bool bZoom, float fTime, float fSize)
	{
		// Zooming out, or a size of zero or less, goes back to the default size; only a zoom with
		// a positive time also slows time, at 0.3.
		m_fTargetSize = bZoom && fSize > 0f ? fSize : m_fDefaultCameraSize;
		if (bZoom && fTime > 0f)
			TimeSlow(fTime);
	}

	public void SetZoomForAssault()
	{
		SetZoomEffect(true, 0f, 2.4f);
	}

	public void SetShake(float fTime, Vector2 vShake)
	{
		m_fShakeTime = fTime;
		m_vShake = vShake;
	}

	public void ReSetCamera()
	{
		TimeSlowEnd();
		m_fShakeTime = 0f;
		m_fTargetSize = m_fDefaultCameraSize;
		m_Camera.orthographicSize = m_fDefaultCameraSize;
		m_Camera.GetComponent<FollowPlayer>().m_vShake = Vector3.zero;
	}

	void Update()
	{
		if (m_fSlowTime > 0f && !m_bGamePause)
		{
			m_fSlowTime -= Time.unscaledDeltaTime;
			if (m_fSlowTime <= 0f)
				TimeSlowEnd();
		}

		// Eases toward the target in unscaled time, so the zoom moves even while paused; the step
		// is capped at 1 so a long frame lands on the target.
		m_Camera.orthographicSize = Mathf.Lerp(m_Camera.orthographicSize, m_fTargetSize, Mathf.Min(1f, m_fZoomSpeed * Time.unscaledDeltaTime));

		// The camera follows the hero (FollowPlayer), which adds the shake to its place.
		Vector3 vShake = Vector3.zero;
		// Each frame picks a new random offset within plus or minus m_vShake; when the time runs
		// out the offset goes back to zero.
		if (m_fShakeTime > 0f)
		{
			m_fShakeTime -= Time.unscaledDeltaTime;
			vShake.x = Random.Range(-m_vShake.x, m_vShake.x);
			vShake.y = Random.Range(-m_vShake.y, m_vShake.y);
		}
		m_Camera.GetComponent<FollowPlayer>().m_vShake = vShake;
	}
}
