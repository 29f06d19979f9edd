// The HUD corner that shows the infinity tower floor being fought.
using UnityEngine;

public class UIHUD_RankScore : MonoBehaviour
{
	public static UIHUD_RankScore Instance;

	public UILabel m_LabelFloor;

	void Awake()
	{
		Instance = this;
	}

	public void SetInfinityFloor()
	{
		m_LabelFloor.text = Locale.Get("~Eachfloor", UI_InfinityTower_Lobby.Instance.EndFloor + 1);
	}
}
