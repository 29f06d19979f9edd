/*
 * Shows the new-mail marker while the stored message count is above zero, checked each frame once
 * player data is loaded and the player is logged in.
 */
using UnityEngine;

public class UI_MailCheck : MonoBehaviour {

	public UISprite m_NewSprite;

	// Use this for initialization
	void Start () 
	{
	
	}

	void Update () 
	{
		if(PlayerInfo.Instance.IsDataLoaded() && PlayerInfo.Instance.m_bIsLogined)
		{//Mail체크 로그인 체크
			SetNewSprite();
		}
	}

	void OnEnable()
	{
	}

	public void SetNewSprite()
	{
		m_NewSprite.enabled = PlayerInfo.Instance.m_MesssageCount > 0 ? true : false;
	}
}
