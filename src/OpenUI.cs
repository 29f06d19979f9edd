/*
 * On click, activates m_OpenUI. In newer client versions, a target equal to UIManager's
 * m_OldButton is redirected to m_InfinityButton.
 */
using UnityEngine;

public class OpenUI : MonoBehaviour
{
    public GameObject m_OpenUI;
    public void OnClick()
    {
        if ( m_OpenUI != null)
        {
            if ( UIManager.Instance == null )
            {

                m_OpenUI.SetActive(true);
            }
            else if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower && UIManager.Instance != null && m_OpenUI == UIManager.Instance.m_OldButton)
            {
                // This overwrites the field itself, so every later click opens m_InfinityButton
                // directly.
                m_OpenUI = UIManager.Instance.m_InfinityButton;
                m_OpenUI.SetActive(true);
            }
            else
            {
                m_OpenUI.SetActive(true);

            }
        }

    }
}
