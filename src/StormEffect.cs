/*
 * Storm image effect that shows rain while enabled and runs a lightning cycle in unscaled time. A
 * flicker lasts 20/30 second, with the shader's _Lightning flag drawn at random each frame, and
 * one thunder sound plays after 0.5 seconds. A quiet delay of 3 to 6 seconds follows. The delay
 * starts at zero, so the first flicker begins at once.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

[ExecuteInEditMode]
public class StormEffect : ImageEffectBase
{	
	public GameObject m_EffectRain;

	float m_fLightningDelay = 0f;
	float m_fLightningTime = 0f;

	int m_iLightning = 0;

	bool m_bSoundPlayed = false;

 	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		UpdateEffect();

		material.SetInt("_Lightning", m_iLightning);

		Graphics.Blit (source, destination, material);
	}

	void OnEnable()
	{
		m_iLightning = 0;

		m_EffectRain.SetActive(true);
		// Parents the rain to the UI camera.
		m_EffectRain.transform.parent = UICamera.mainCamera.transform;
	}

	void OnDisable()
	{
		m_EffectRain.SetActive(false);
	}

	void UpdateEffect()
	{
		if(0 < m_fLightningDelay)
		{
			m_fLightningDelay -= Time.unscaledDeltaTime;
		}
		else if(m_fLightningTime < 20f/30f)
		{
			m_fLightningTime += Time.unscaledDeltaTime;
			m_iLightning = Random.Range (0, 2);

			if(0.5f < m_fLightningTime && !m_bSoundPlayed)
			{
				m_bSoundPlayed = true;
				SoundManager.Instance.SoundPlay("thunder", -1);
			}

			// Ending the flash resets the flag, the sound latch and the timer, so the next cycle
			// repeats from the start.
			if(m_fLightningTime >= 20f/30f)
			{
				m_iLightning = 0;
				m_bSoundPlayed = false;
				m_fLightningTime = 0f;
				m_fLightningDelay = Random.Range (3f, 6f);
			}
		}
	}
}
