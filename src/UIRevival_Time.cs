/*
 * Revival countdown that, while running, counts ten seconds down each frame, shows whole seconds
 * and cancels the revival popup when time runs out. m_bOnce gates restarts: Init starts the timer
 * only after Clear or Continue, while Stop pauses it and blocks that. The client version decides
 * between the newer revival popup and the older button, and an ad can be watched to revive.
 */
using UnityEngine;

public class UIRevival_Time : MonoBehaviour {

	public UI_Popup		  m_UI_Popup;
    public GameObject m_UI_PopupBtn;
    public UI_Popup m_UI_RevalPopup;

    public GameObject m_RevivalBtn;
	public UILabel m_RevivalGold;
   
    public UILabel    m_Time_Lable;
	/// <summary>
	/// Set true by Init or Continue and false by Stop; Update counts only while it is true.
	/// </summary>
	private bool	  m_bTimeCheck;
	private float	  m_fMaxTime = 10.0f;
	private bool	  m_bOnce = true;

	// Use this for initialization
	void Start () {
	
	}
    
    void OnEnable()
    {
        if (GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
        {
            m_UI_PopupBtn.SetActive(false);
            m_UI_RevalPopup.gameObject.SetActive(true);
        }
        else
        {
            m_UI_PopupBtn.SetActive(true);
            m_UI_RevalPopup.gameObject.SetActive(false);
        }
    }

	// Update is called once per frame
	void Update () {
		if(m_bTimeCheck)
		{
			m_fMaxTime -= Time.deltaTime;

			if (m_fMaxTime > 0.0f)
            {
				// The cast truncates, so 9.7 seconds left shows 9.
				m_Time_Lable.text = ((int)m_fMaxTime).ToString();
			}
            else
            {
                if (GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
                {
                    // Newer clients close the revival popup and bring back the button before the
                    // main popup is cancelled.
                    m_UI_RevalPopup.OnClickCancel();
                    m_UI_PopupBtn.SetActive(true);
                }

                m_UI_Popup.OnClickCancel();
            }

		}
	}
	public void Stop()
	{
        m_bOnce  = false; 
        m_bTimeCheck = false;
	}
	public void Continue()
	{
		m_bOnce = true;
		m_fMaxTime = 10.0f;
		
		m_bTimeCheck = true;
        m_Time_Lable.text = Locale.Get("~RevivalRemainTime", m_fMaxTime);
	}
    
    public void Init(int isGold , bool isAdRevivalVisible = false)
    {
        // Repeated Init calls keep a running timer; only one after Clear or Continue resets it to
        // ten seconds.
        if (m_bOnce)
        {
            m_bOnce = false;
            m_bTimeCheck = true;
            m_fMaxTime = 10.0f;
        }

        if (GameInfo.ClientVersion >= GameInfo.VersionTrainStance)
        {
            m_RevivalBtn.SetActive(isAdRevivalVisible);
            m_RevivalGold.text = isGold.ToString();
        }
    }

    public void Clear()
    {
        m_bOnce = true;
    }

    public void ADShow()
    {
        Debug.Log("click adshow : " + AdColonyAdManager.Instance.IsVideoAvailable); 

        if (AdColonyAdManager.Instance.IsVideoAvailable)
        {
            UIManager.ShowWaitMessage(true, false);
            // The countdown stops first so it cannot cancel the popup while the ad plays.
            this.Stop();
            AdColonyAdManager.Instance.ShowRevivalVideoAd((isOk) =>
                {
                    Debug.Log("ShowRevivalVideoAd : " + isOk);
                    UIManager.ShowWaitMessage(false, false);

                    if (isOk)
                    {
                        m_UI_Popup.OnClickOk();
                        this.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_UI_Popup.OnClickCancel();
                    }

                    // The ad manager is reinitialized after each ad result, success or not.
                    AdColonyAdManager.Instance.Init();
                }
            );
        }
    }
}
