// The ball an enemy may carry into the stream; once loose it can be hit back like a foe.
using UnityEngine;

public class Ball : Unit
{
	public bool IsActive { get; set; }

	void OnDespawned()
	{
		IsActive = false;
		StreamManager.Instance.SetBallAsNull();
	}
}
