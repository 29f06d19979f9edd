/*
 * Shows the directional arrow and a draining progress bar for a timed skill. The bar runs in one
 * of two modes. SetTheOneProgress_Bar(float) counts down a fixed duration, and SetSkillBar reads
 * the skill's remaining time every frame. Both show remaining over starting time and reset to full
 * when time runs out.
 */
using UnityEngine;

public class UITheOne : MonoBehaviour
{
	public static UITheOne Instance;
	
	public GameObject m_TheOneArrow;
	public GameObject m_TheOneArrow_Top;
	public UISprite m_TheOneArrow_Bar;
	
	private bool bStartSkill;
	private float m_fSkillTime;
	private float m_fSkillStartTime;
	private Skill m_Skill;
	
	void Start ()
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(bStartSkill)
		{
			// When a skill is attached, the line below replaces this decremented value with the
			// skill's own remaining time.
			m_fSkillTime -= Util.SafeRealTime();
			
			if(m_Skill != null)
			{
				m_fSkillTime = m_Skill.GetRemainTime;
			}
				
			// A start of 5 with 2 remaining gives a fill of 0.4.
			m_TheOneArrow_Bar.fillAmount = m_fSkillTime/m_fSkillStartTime;

			if(m_fSkillTime <= 0)
			{
				bStartSkill = false;			
				Clear_UITheOne();
			}
		}
	}
	
	public void Clear_UITheOne()
	{
		m_TheOneArrow_Bar.fillAmount = 1;
	}
	
	public void SetTheOneArrowobj(bool bRight)
	{
		m_TheOneArrow.SetActive (true);
		float fdir = (bRight) ? 1.0f : -1.0f;
		// The arrow sits 150 units to either side; the left side also rotates 180 degrees about Y
		// to face the other way.
		m_TheOneArrow.transform.localPosition = new Vector2 (150 * fdir, m_TheOneArrow.transform.localPosition.y);
		fdir = (bRight) ? 0.0f : 180;
		m_TheOneArrow.transform.rotation = Quaternion.Euler (0, fdir, 0);
	}
	
	public void SetTheOneArrowobjActive(bool bAct)
	{
		m_TheOneArrow.SetActive (bAct);
	}
	
	public void SetTheOneProgress_Bar(bool bAct)
	{
		m_TheOneArrow_Top.SetActive (bAct);
	}
	
	public void Init_Bar()
	{
		SetTheOneProgress_Bar (true);
		m_TheOneArrow_Bar.fillAmount = 1;
		bStartSkill = true;		
	}
	
	public void SetTheOneProgress_Bar(float fTime)
	{
		Init_Bar();
		// Clearing m_Skill makes Update count down fTime instead of reading a skill.
		m_Skill = null;
		m_fSkillTime = fTime;
		m_fSkillStartTime = fTime;
	}
	
	public void SetSkillBar(Skill skill)
	{
		Init_Bar();
		m_Skill = skill;
		m_fSkillStartTime = m_Skill.GetRemainTime;
	}
}
