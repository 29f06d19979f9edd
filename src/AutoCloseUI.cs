/*
 * Deactivates its GameObject once enabled longer than m_fCloseTime seconds; each enable restarts
 * counting.
 */
using UnityEngine;

public class AutoCloseUI : MonoBehaviour{

	public float m_fCloseTime;

	private float m_fTime = 0.0f;
	
	void OnEnable()
	{
		m_fTime = 0.0f;
	}

	void Update()
	{
		m_fTime += Time.deltaTime;

		if(m_fTime > m_fCloseTime)
		{
			gameObject.SetActive(false);
		}
	}
}
