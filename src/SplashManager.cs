/*
 * Plays the splash sequence by fading a black overlay over two logos and then the title, and
 * enables the login UI when the title is clicked. OnEnable starts Fade_Start. Each finished fade
 * calls find_show_flag, whose show_flag state picks and starts the next fade, until state 4 ends
 * the chain.
 */
using UnityEngine;
using System.Collections;

public class SplashManager : MonoBehaviour {
	public float m_fFadeSpeed;
	public float m_fFadeDelay;
	public float m_fImgShowTime;
	public UISprite m_ImgFadeBlack;
	public GameObject m_Logo1;
	public GameObject m_Logo2;
	public GameObject m_Title;
	public GameObject m_TitleName;
	public GameObject m_TitlePush;
	public GameObject m_LoginUI;

	public GameObject m_reporter;

	private int show_flag = 0;

	AsyncOperation async = null;

	void Awake()
	{
        // The height uses integer math, width / 16 * 9, so a width of 1280 gives 720 and a width
        // of 1000 gives 558.
        Screen.SetResolution(Screen.width, Screen.width / 16 * 9, true);

		if (PlayerInfo.Instance.m_UserCode >= 3)
		{
			m_reporter.SetActive(true);
		}else
		{
			m_reporter.SetActive(false);
		}
	}

	void Start () {
		Time.timeScale = 1;
		m_ImgFadeBlack.gameObject.SetActive(true);
		m_Logo1.SetActive(true);
	}

	void OnEnable()
	{
		StartCoroutine(Fade_Start());
	}

	IEnumerator Fade_Start()
	{
		float end_time = 1f;

		// Alpha steps down by m_fFadeSpeed every m_fFadeDelay seconds, so the speed must be
		// positive for the loop to end; Fade_End mirrors this upward.
		while (end_time >= 0) 
		{
			m_ImgFadeBlack.color = new Color (255f, 255f, 255f, end_time);
			yield return new WaitForSeconds (m_fFadeDelay);
			end_time -= m_fFadeSpeed;
		}
			
		m_ImgFadeBlack.color = new Color (255f, 255f, 255f, 0);

		yield return new WaitForSeconds (m_fImgShowTime);

		find_show_flag();
	}

	IEnumerator Fade_End()
	{
		float end_time = 0f;

		while (end_time <= 1f) 
		{
			m_ImgFadeBlack.color = new Color (255f, 255f, 255f, end_time);
			yield return new WaitForSeconds (m_fFadeDelay);
			end_time += m_fFadeSpeed;
		}		

		m_ImgFadeBlack.color = new Color (255f, 255f, 255f, 1);
		find_show_flag ();
	}

	void find_show_flag()
	{
		switch (show_flag) 
		{
		case 0:
			StartCoroutine(Fade_End());
			show_flag = 1;
			break;

		case 1:		//첫번째 로고 
			m_Logo1.SetActive(false);
			m_Logo2.SetActive(true);
			StartCoroutine(Fade_Start());
			show_flag = 2;
			break;

		case 2:
			StartCoroutine(Fade_End());
			show_flag = 3;
			break;

		case 3:	// 두번째 로고
			m_Logo2.SetActive(false);
			m_Title.SetActive(true);
			StartCoroutine(Fade_Start());
			show_flag++;
			break;

		case 4:
			StopCoroutine("Fade_Start");
			StopCoroutine("Fade_End");
			break;
		}
	}

	public void OnClick()
	{
		// show_flag becomes 4 when the title's fade-in starts, so clicks count from then on.
		if ( show_flag == 4)
		{
			m_TitleName.SetActive(false);
			m_TitlePush.SetActive(false);
			m_LoginUI.SetActive(true);
		}
	}
}
