// The lobby character: plays the idle animation of the equipped stance.
using UnityEngine;

public class CharAnimationLobby : MonoBehaviour
{
	public Animator m_Animator;

	public void playIdle(string stanceName)
	{
		m_Animator.Play(stanceName + "_Idle");
	}
}
