// Plays a fighter's animations (idle, stance idle, attacks, supers, fatalities) on its Animator.
using UnityEngine;

public class CharAnimation : MonoBehaviour
{
	public Animator m_Animator;

	/// <summary>
	/// The idle state that SetSuperAnimationStop goes back to; it starts at "Walk", the name of
	/// eIdleType.Walk.
	/// </summary>
	private string m_IdleName = "Walk";

	public void PlayAnimation(string name)
	{
		m_Animator.Play(name);
	}

	public void SetIdleAnimation(Character.eIdleType type)
	{
		m_IdleName = type.ToString();
		PlayAnimation(m_IdleName);
	}

	public void SetStyleIdleAnimation(Character.eStyle style, bool bPlay)
	{
		// State names are built from enum names, so Crane gives "Crane_Idle"; with bPlay false the
		// name is only stored for a later return to idle.
		m_IdleName = style + "_Idle";
		if (bPlay)
			PlayAnimation(m_IdleName);
	}

	public void SetIntroAnimation(int iIndex)
	{
		PlayAnimation("Intro_" + iIndex);
	}

	public void SetAttackAnimation(Character.eStyle style, int iIndex)
	{
		// For example, Tiger with index 2 plays the state "Tiger_Attack_2".
		PlayAnimation(style + "_Attack_" + iIndex);
	}

	public void SetSuperAnimation(int iIndex)
	{
		PlayAnimation("Super_" + iIndex);
	}

	public void SetSuperAnimationStop()
	{
		PlayAnimation(m_IdleName);
	}

	public void SetFatalityAnimation(Character.eFatalityType type)
	{
		PlayAnimation("Fatality_" + type);
	}
}
