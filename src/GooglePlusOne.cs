/*
 * On click, plays onAni on the assigned Animation when the attached UIToggle is on, and offAni
 * when it is off.
 */
using UnityEngine;


public class GooglePlusOne : MonoBehaviour {

    public Animation animation;
	
	public string onAni;
	public string offAni;
	
    public Transform googlePlusOneButtonPosition;

	// Use this for initialization
	void Start () {

	}
	
	void OnClick()
	{
		UIButton m_Button = gameObject.GetComponent<UIButton>();
		UIToggle m_Toggle = gameObject.GetComponent<UIToggle>();
		
		// An object without a UIToggle makes this line throw.
		if(m_Toggle.value == true)
		{
            animation.Play(onAni);
		}
		else
		{
            animation.Play(offAni);
		}
	}
}
