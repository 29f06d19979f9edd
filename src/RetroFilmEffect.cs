/*
 * Old-film image effect. Each rendered frame it moves the scratch and stutter timers on in
 * unscaled time, passes a random light level and two scratch values to the material, then blits. A
 * stutter briefly shifts FollowPlayer.m_AddY, and no stutter starts while a "GreyOut" skill is
 * occupied.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

[ExecuteInEditMode]
public class RetroFilmEffect : ImageEffectBase
{		
	float m_Scrach1 = 0;
	float m_Scrach2 = 0;
	float m_fScrach1Time = 0;
	float m_fScrach2Time = 0;

	bool m_bScratch1On = true;
	bool m_bScratch2On = true;

	bool m_bStudder = false;
	
	float m_fStudderTime = 0;
	float m_StudderCooldown = 0;
 
 	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		UpdateEffect();

		material.SetFloat("_Light", Random.Range(0f, 1f));
		material.SetFloat("_Scratch1", m_bScratch1On ? m_Scrach1 : 0);
		material.SetFloat("_Scratch2", m_bScratch2On ? m_Scrach2 : 0);

		Graphics.Blit (source, destination, material);
	}

	void OnEnable()
	{
		m_fScrach1Time = 0;
		m_fScrach2Time = 0;
		// The first stutter comes 1 to 5 seconds after the effect is enabled.
		m_StudderCooldown = Random.Range (1f, 5f);
	}

	void OnDisable()
	{
		// Clears any stutter offset still applied when the effect turns off.
		GetComponent<FollowPlayer>().m_AddY = 0;
	}

	void UpdateEffect()
	{
		//스크래치 효과
		m_fScrach1Time-=Time.unscaledDeltaTime;
		if(m_fScrach1Time<=0)
		{
			// Each scratch keeps its value for 1/12 to 1 second before a new one is drawn.
			m_fScrach1Time = Random.Range(1f/12f,1);
			m_Scrach1 = Random.Range(0, 1f);
		}
		//50%
		m_bScratch1On = Random.Range(0, 2) == 0 ? true : false;
	
		m_fScrach2Time-=Time.unscaledDeltaTime;
		if(m_fScrach2Time<=0)
		{
			m_fScrach2Time = Random.Range(1f/12f,1);
			m_Scrach2 = Random.Range(0, 1f);;
		}
		//25%
		m_bScratch2On = Random.Range(0, 4) == 0 ? true : false;


		if(m_bStudder)
		{
			m_fStudderTime-=Time.unscaledDeltaTime;
			if(m_fStudderTime<=0)
			{
				m_bStudder = false;
				GetComponent<FollowPlayer>().m_AddY = 0;
				m_StudderCooldown = Random.Range (1f, 5f);
			}
		}
		else if(!SkillManager.Instance.CheckOccupied("GreyOut"))
		{
			m_StudderCooldown-=Time.unscaledDeltaTime;
			if(m_StudderCooldown<=0)
			{
				m_bStudder = true;
				// A stutter lasts 1/60 to 1/6 second, with m_AddY set between -0.2 and -0.05 until
				// it ends.
				m_fStudderTime = Random.Range(1f/60f,1f/6f);
				GetComponent<FollowPlayer>().m_AddY = Random.Range (-0.2f, -0.05f);
			}
		}
	}
}
