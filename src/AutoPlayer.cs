// Plays the hero's taps by itself while a skill or berserk turns auto play on.
using UnityEngine;

public class AutoPlayer : MonoBehaviour
{
	public static AutoPlayer Instance;

	public bool m_bAutoPlayMode;
	public float m_autoPlayResponseTime = 0.1f;

	void Awake()
	{
		Instance = this;
	}
}
