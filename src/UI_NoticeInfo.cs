/*
 * Shows one row of the notice list: a fixed "System" sender, the notice title and its creation
 * time. Update fills the row once on the first frame after m_NoticeInfos is set, and ViewNotice
 * opens the notice's url with Application.OpenURL.
 */
using UnityEngine;

public class UI_NoticeInfo : MonoBehaviour
{
    public PlayerInfo.NoticeInfo m_NoticeInfos = null;
    public GameObject m_UI_Mail;
    public UISprite m_Notice_Icon;
    public UILabel m_Notice_NickName;
    public UILabel m_Notice_Text;
    public UILabel m_Notice_LimitTime;
    public GameObject m_NoticeGetReward;
    public GameObject m_NoticeDelete;

    private bool bStartInfo = true;

    #region MonoBehaviour
    void Start()
    {
    }

    void Update()
    {
        if (m_NoticeInfos != null)
        {
            if (bStartInfo)
            {
                bStartInfo = false;
                SetInfo();
            }
        }
    }

    void OnDisable() 
    {	
	}
    #endregion

    #region 기본설정
    public void SetInfo()
    {
        if (m_NoticeInfos != null)
        {
            m_Notice_NickName.text = "System";
            m_Notice_Text.text = m_NoticeInfos.title;
            // The HH pattern gives a 24-hour clock.
            m_Notice_LimitTime.text = m_NoticeInfos.createDate.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    public void ViewNotice()
    {
        // Requires m_NoticeInfos to be set; it is dereferenced without a check.
        Application.OpenURL(m_NoticeInfos.url);
    }
    #endregion
}
