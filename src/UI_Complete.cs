using UnityEngine;

public class UI_Complete : MonoBehaviour
{
	public enum eIconType //0이 체크, 1이 경고
	{
		Check = 0,
		Alert = 1,
	}

	public UILabel m_Lable;
	public string m_Word;
	public UISprite m_Check;
	public UISprite m_Alert;

	public eIconType m_IconType;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		if(TutorialUICustom.Instance.m_Active)
			TutorialUICustom.Instance.SetButton(gameObject, true);
	}

	void OnDisable()
	{
		if(TutorialUICustom.Instance.m_Active)
			TutorialUICustom.Instance.ReSetObj();
	}

	public void SetLable()
	{
		m_Lable.text = m_Word;

		//체크, 경고표시
		m_Check.enabled = m_IconType == eIconType.Check ? true : false;
		m_Alert.enabled = m_IconType == eIconType.Check ? false : true;
	}
}
