/*
 * Runs a timed smash prompt. StartSmash shows two targets and plays the guide animation.
 * ClickSmash grades the first target's x scale at the moment of the click into a label and a
 * strength, which it stores in m_fSmashVector. One unscaled second later, Update clears the prompt
 * and calls SpecialAttackManager.SmashAttack.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System;

public class UIGuide_Smash : MonoBehaviour 
{
	public static UIGuide_Smash Instance;
	
	public GameObject m_Guide_Smash;
	public Animator m_Guide_SmashAni;
	public GameObject m_TargetImg1;
	public GameObject m_TargetImg2;
	public GameObject m_TargetClickEffect;
	public Animation m_LabelAni;
	public UILabel m_ClickLabel;
	
	public float m_fSmashVector = 0f;
	private float m_fSmashWaitTime = 0f;
	
	private void Start()
	{
		Instance = this;
		
		// Replaces the assigned Animation with the first one found on its object or its children.
		m_LabelAni = m_LabelAni.GetComponentInChildren<Animation>();
	}
	
	private void Update()
	{
		if(m_fSmashWaitTime > 0f)
		{
			// Uses unscaled time so the countdown still runs while the time scale is slowed or
			// zero.
			m_fSmashWaitTime -= Time.unscaledDeltaTime;
			if(m_fSmashWaitTime <= 0f)
			{
				SmashClear(); 
				SpecialAttackManager.Instance.SmashAttack();
			}
		}
	}
	
	public void SmashClear()
	{
		m_TargetImg1.SetActive(false);
		m_TargetImg2.SetActive(false);
		m_TargetClickEffect.SetActive(false);
		m_ClickLabel.text = string.Empty;
		m_fSmashVector = 0f;
	}
	
	public void StartSmash()
	{
		m_TargetImg1.SetActive(true);
		m_TargetImg2.SetActive(true);
		m_Guide_SmashAni.Play("Guide_Smash");
	}

	public void ClickSmash()
	{
		m_TargetImg1.SetActive(false);
		m_TargetImg2.SetActive(false);
		m_TargetClickEffect.SetActive(true);
		float size = m_TargetImg1.transform.localScale.x;
		string str = string.Empty;
		float fSmasVector = 0f;
		// Scales from 0.45 to 0.55 are PERFECT with a strength of 1.0; for example, 0.6 gives GOOD
		// with 0.5. A scale above 1 matches no band, leaving an empty label and a strength of 0.
		if(size <= 1f && size >= 0.9f)
		{
			str = "BAD";
			fSmasVector = 0.1f;
		}
		else if(size < 0.9f && size >= 0.7f)
		{
			str = "NORMAL";
			fSmasVector = 0.3f;
		}
		else if(size < 0.7f && size >= 0.55f)
		{
			str = "GOOD";
			fSmasVector = 0.5f;
		}
		else if(size < 0.55f && size >= 0.45f)
		{
			str = "PERFECT";
			fSmasVector = 1f;
		}
		else if(size < 0.45f && size >= 0.3f)
		{
			str = "Good";
			fSmasVector = 0.5f;
		}
		else if(size < 0.3f)
		{
			str = "NORMAL";
			fSmasVector = 0.3f;
		}
		
		m_fSmashVector = fSmasVector;
		m_ClickLabel.text = str;
		m_LabelAni.Play("Smash_Label");
		m_fSmashWaitTime = 1f;
	}

}
