/*
 * Fills one attendance slot with a reward icon, a value label and a stamp whose visibility follows
 * the slot's state. In the Active state the stamp appears after a half-second delay instead of at
 * once.
 */
using UnityEngine;
using System.Collections;

public class UIAttendReward : MonoBehaviour {
	public UISprite m_SpriteIcon;
	public UILabel m_LabelValue;
	public Animator m_StampAnimator;

	public enum eStempState
	{
		NotYet,
		Active,
		Done,
	};

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Set(string type, int iValue, eStempState eState)
	{
		int boosterNum = 0;
		string strBoosterName;
		string strCostInfo;

		if (type.Contains ("Booster"))
		{
			// The booster number is the type's final character, so a type like Booster2 gives 2;
			// only one digit is read.
			boosterNum = int.Parse(type.Substring(type.Length-1, 1));
			UIAtlasManager.Instance.SetBoosterIcon(m_SpriteIcon, boosterNum);

			strBoosterName = GameInfo.m_SuvivalItemTable[boosterNum].name;
			strCostInfo = iValue.ToString();
		}
		else
		{
			UIAtlasManager.eType eIconType = (UIAtlasManager.eType)(System.Enum.Parse(typeof(UIAtlasManager.eType), type));
			
			strBoosterName = UIAtlasManager.Instance.SetIconName(m_SpriteIcon, eIconType, iValue);
			//Powerup으로인해 type에 따른 string이 2개일 경우 UIAtlasManager에 원하는 값이 없음
			if(string.IsNullOrEmpty(strBoosterName))
			{
				strCostInfo = iValue.ToString();
			}
			else
			{
				strBoosterName = Locale.Get(type);
				strCostInfo = string.Empty;
			}
		}
		
		m_LabelValue.text = strCostInfo;
		
		if (eState == eStempState.Done)
		{
			// Done turns the animator off, so the stamp object shown below does not run its
			// animation.
			m_StampAnimator.enabled = false;
		}
		
		if(eState == eStempState.Active)
		{
			StartCoroutine(ActiveStamp());
		}
		else
		{
			m_StampAnimator.gameObject.SetActive(eState == eStempState.NotYet ? false : true);
		}
	}

	IEnumerator ActiveStamp()
	{
		yield return new WaitForSeconds(0.5f);
		m_StampAnimator.gameObject.SetActive(true);
	}
}
