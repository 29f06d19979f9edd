/*
 * On click, swaps from m_NowPanel back to m_BeforPanel when both are assigned. A panel carrying
 * UI_ShopItem_Buy swaps only if its bMailItem flag is true.
 */
using UnityEngine;

public class MovePanel : MonoBehaviour
{
    public GameObject m_NowPanel;
    public GameObject m_BeforPanel;

    private bool m_isVisible = false;

    public void OnClick()
    {
        if (m_NowPanel != null && m_BeforPanel != null)
        {
            // A buy panel not flagged as a mail item stays open, and nothing changes.
            if (m_NowPanel.GetComponent<UI_ShopItem_Buy>() != null)
            {
                if (m_NowPanel.GetComponent<UI_ShopItem_Buy>().bMailItem == true)
                {
                    m_NowPanel.SetActive(false);
                    m_BeforPanel.SetActive(true);
                }
            }
            else
            {
                m_NowPanel.SetActive(false);
                m_BeforPanel.SetActive(true);
            }
        }
    }
}
