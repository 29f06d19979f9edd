// The run's taps: a tap on the left or right half of the screen makes the hero strike that side.
using UnityEngine;

public class InGameInput : MonoBehaviour
{
	void Update()
	{
		if (!Input.GetMouseButtonDown(0) || !GameManager.Instance.m_IsGameStart || TimeScaleManager.Instance.IsGamePause)
			return;

		bool bLeft = Input.mousePosition.x < Screen.width / 2f;
		UIUnitController.Instance.SetButtonEffect(bLeft);
		GameManager.Instance.m_Hero.Attack(bLeft ? Unit.eDirection.Left : Unit.eDirection.Right);
	}
}
