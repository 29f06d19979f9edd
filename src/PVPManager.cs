// Runs a PVP round against another player through the game server.
using UnityEngine;

public class PVPManager : MonoBehaviour
{
	public static PVPManager Instance;

	void Awake()
	{
		Instance = this;
	}

	public bool IsActive { get; private set; }

	public void Enter()
	{
		IsActive = true;
	}
}
