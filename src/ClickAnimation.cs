using UnityEngine;

public class ClickAnimation : MonoBehaviour {

    public Animation animation;
	
	public string onAni;
	public string offAni;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnClick()
	{
		UIButton m_Button = gameObject.GetComponent<UIButton>();
		UIToggle m_Toggle = gameObject.GetComponent<UIToggle>();
		
		if(m_Toggle.value == true)
		{
            animation.Play(onAni);
		}
		else
		{
            animation.Play(offAni);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
