/*
 * Sets the label once, after loading and login: the test-server text when m_idevelopment is
 * nonzero, otherwise blank.
 */
using UnityEngine;

public class UIVersion : MonoBehaviour {

	public UILabel m_Label;
	bool bStart = true;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (GameInfo.IsLoaded && PlayerInfo.Instance.m_bIsLogined && bStart)
		{	
			// Cleared so that later frames skip the check.
			bStart = false;
			if(PlayerInfo.Instance.m_idevelopment != 0)
			{
				m_Label.text = "Test_Sever";
			}
			else
			{
				m_Label.text = string.Empty;
			}
		}
	}
}
