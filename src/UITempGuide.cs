/*
 * Colors a three-part left/center/right input guide by state, and exposes the last enabled
 * instance through Instance. SetGuideState recolors all parts and records the state. The left and
 * right highlights apply only while the state is Normal, so Miss and Hit colors are not
 * overwritten.
 */
using UnityEngine;

public class UITempGuide : MonoBehaviour
{
	public static UITempGuide Instance;

	public enum eGuideState
	{
		Normal = 0,
		Miss,
		Hit,
	}

	public UISprite m_Center;
	public UISprite m_Left;
	public UISprite m_Right;
	public GameObject m_Miss;
	private eGuideState m_State;
	
	private Color m_NormalColor = new Color(0.38f, 0.38f, 0.38f);
	private Color m_LeftOnColor = new Color(0.38f, 0.38f, 1.0f);
	private Color m_RightOnColor = new Color(1.0f, 0.38f, 0.38f);

	void Start ()
	{
		Instance = this;
	}

	void Update ()
	{		

	}

	public void SetVisible(bool bShow)
	{
		this.gameObject.SetActive(bShow);
	}

	public void SetGuideState(eGuideState eState)
	{
		if(eState == eGuideState.Normal )
		{
			m_Center.color = Color.white;
			m_Left.color = m_NormalColor;
			m_Right.color = m_NormalColor;
			m_Miss.SetActive(false);
		}
		else if(eState == eGuideState.Miss )
		{
			// Miss leaves the center color as it was and shows the miss marker.
			m_Left.color = Color.black;
			m_Right.color = Color.black;
			m_Miss.SetActive(true);
		}
		else if(eState == eGuideState.Hit )
		{
			// Hit leaves the miss marker as it is.
			m_Center.color = Color.red;
			m_Left.color = Color.black;
			m_Right.color = Color.black;
		}

		m_State = eState;
	}

	public void SetLeftOn(bool bActive)
	{
		if(m_State == eGuideState.Normal )
		{
			m_Left.color = (bActive) ? m_LeftOnColor : m_NormalColor;
		}
	}

	public void SetRightOn(bool bActive)
	{
		if(m_State == eGuideState.Normal )
		{
			m_Right.color = (bActive) ? m_RightOnColor : m_NormalColor;
		}
	}	
}
