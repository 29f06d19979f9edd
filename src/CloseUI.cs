/*
 * Closes a UI panel on click. It hides m_CloseUI, or this object's parent when none is assigned.
 * If an Animator is set, the "CloseUI" trigger fires first and hiding waits 0.2 seconds. In client
 * versions at or past VersionInfinityTower, hiding happens only while a GameManager exists and the
 * game has not started. Closing "Panel_InfiniteTower" also clears the lobby flag and asks
 * UIManager to check the infinity start.
 */
using UnityEngine;
using System.Collections;

public class CloseUI : MonoBehaviour 
{

	public Animator m_Animator;

	public GameObject m_CloseUI;

	public void OnClick()
	{
		if(m_Animator != null)
		{
			m_Animator.SetTrigger("CloseUI");
			// The delay gives the close animation time to play before the panel is hidden.
			StartCoroutine(DelayClose(0.2f));
		}
		else
		{
			Close();
		}
	}


	void Close()
	{


		// In the newer version, a click during a running game, or with no GameManager, leaves the
		// panel visible.
		if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
		{
			if( GameManager.Instance != null && GameManager.Instance.m_IsGameStart == false)
			{
				if(m_CloseUI == null)
				{
					transform.parent.gameObject.SetActive(false);
				}
				else
				{
					m_CloseUI.SetActive(false);
				}
			}
		}
		else
		{
			if(m_CloseUI == null)
			{
				transform.parent.gameObject.SetActive(false);
			}
			else
			{
				m_CloseUI.SetActive(false);
			}
		}

		if (GameInfo.ClientVersion >= GameInfo.VersionInfinityTower)
		{
			if( GameManager.Instance != null && GameManager.Instance.m_IsGameStart == false)
			{
				// The name match is the only thing that ties this closer to the Infinity Tower
				// lobby, so renaming that panel silently skips the CheckInfinityStart call.
				if(m_CloseUI != null && m_CloseUI.name == "Panel_InfiniteTower")
				{
					if(UI_InfinityTower_Lobby.Instance != null)
					{
						if(UI_InfinityTower_Lobby.Instance.InfinityTowerLobby == true)
						{
							UI_InfinityTower_Lobby.Instance.InfinityTowerLobby = false;
							
							UIManager.Instance.CheckInfinityStart();
						}
					}
				}
			}

			else if(GameMode.GameModeSet == 2)
			{
			}
		}	
	}

	IEnumerator DelayClose(float fDelay)
	{  
		yield return new WaitForSeconds(fDelay);
		Close();
	}
}
