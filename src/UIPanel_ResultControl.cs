using UnityEngine;

public class UIPanel_ResultControl : MonoBehaviour
{
	public CustomNetwork.GAMERESULT m_GameResultPacket;
}
