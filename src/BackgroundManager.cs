// The battle backdrop: the map picture, the fade to black, the skill light-up and The One's backdrop.
using System.Collections;
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
	public static BackgroundManager Instance;

	public GameObject[] m_Backgrounds;
	public SpriteRenderer m_FadeBlack;
	public GameObject m_LightUpEffect;
	public GameObject m_TheOne;

	public bool IsShowLightUpEffect { get { return m_LightUpEffect.activeSelf; } }

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// An index outside the array matches no picture and so hides them all.
	/// </summary>
	public void SetBackground(int iIndex)
	{
		for (int i = 0; i < m_Backgrounds.Length; i++)
			m_Backgrounds[i].SetActive(i == iIndex);
	}

	/// <summary>
	/// In mode 0 the backdrop follows the wave, one picture per ten waves, held at the last
	/// picture: with three pictures, wave 25 gives index 2 and wave 35 gives min(3, 2) = 2; any
	/// other mode picks a random picture, Random.Range's upper bound being exclusive.
	/// </summary>
	public void Set_mapchange(int iGameModeSet, bool bClear)
	{
		if (bClear)
			Set_Background_Clear();

		if (iGameModeSet == 0)
			SetBackground(Mathf.Min(Config.Instance.wave / 10, m_Backgrounds.Length - 1));
		else
			SetBackground(Random.Range(0, m_Backgrounds.Length));
	}

	public void Set_Background_Clear()
	{
		// Stopping a running fade first keeps it from painting the cleared overlay dark again on a
		// later frame.
		StopAllCoroutines();
		m_FadeBlack.color = new Color(0f, 0f, 0f, 0f);
		m_FadeBlack.enabled = false;
		SetLightUpEffect(false, 0f);
		SetTheOne(false);
	}

	public void SetFadeBlack(float fFrom, float fTo, float fTime, bool bStay)
	{
		// Only one fade may drive the overlay's alpha, so any earlier one is stopped before the
		// new one starts.
		StopAllCoroutines();
		StartCoroutine(FadeBlack(fFrom, fTo, fTime, bStay));
	}

	private IEnumerator FadeBlack(float fFrom, float fTo, float fTime, bool bStay)
	{
		m_FadeBlack.enabled = true;
		float fElapsed = 0f;
		while (fElapsed < fTime)
		{
			// Unscaled time lets the fade run while the game's time scale is zero.
			fElapsed += Time.unscaledDeltaTime;
			m_FadeBlack.color = new Color(0f, 0f, 0f, Mathf.Lerp(fFrom, fTo, fElapsed / fTime));
			yield return null;
		}
		// The alpha is set to the exact target because the last step can overshoot, and with fTime
		// 0 the loop never runs at all.
		m_FadeBlack.color = new Color(0f, 0f, 0f, fTo);
		m_FadeBlack.enabled = bStay;
	}

	public void SetLightUpEffect(bool bShow, float fRange)
	{
		m_LightUpEffect.SetActive(bShow);
		// Only the width is stretched by fRange; hiding leaves the last scale in place.
		if (bShow)
			m_LightUpEffect.transform.localScale = new Vector3(fRange, 1f, 1f);
	}

	public void SetTheOne(bool bShow)
	{
		m_TheOne.SetActive(bShow);
	}
}
