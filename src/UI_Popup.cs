/*
 * The message popup: shows a text with one button (OK) or two (OK and Cancel), closes on a click
 * and then hands the answer to the callback given when it was opened.
 */
using UnityEngine;

public class UI_Popup : MonoBehaviour
{
	public UILabel m_LabelText;
	public GameObject m_OneBtn;
	public GameObject m_TwoBtn;

	System.Action<bool> m_OnResult;

	public void OpenOneBtnPopup(string text, System.Action<bool> onResult = null)
	{
		Open(text, onResult, false);
	}

	public void OpenTwoBtnPopup(string text, System.Action<bool> onResult)
	{
		Open(text, onResult, true);
	}

	public void ShowOfflinePopup()
	{
		OpenOneBtnPopup(Locale.Get("~OfflineNotice"));
	}

	void Open(string text, System.Action<bool> onResult, bool bTwoBtn)
	{
		m_LabelText.text = text;
		m_OnResult = onResult;
		m_OneBtn.SetActive(!bTwoBtn);
		m_TwoBtn.SetActive(bTwoBtn);
		gameObject.SetActive(true);
	}

	public void OnClickOk()
	{
		Close(true);
	}

	public void OnClickCancel()
	{
		Close(false);
	}

	void Close(bool isOk)
	{
		gameObject.SetActive(false);

		System.Action<bool> onResult = m_OnResult;
		m_OnResult = null;
		if (onResult != null)
			onResult(isOk);
	}
}
