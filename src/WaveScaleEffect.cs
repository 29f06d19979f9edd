/*
 * Image effect that passes m_WaveFactor to the material's _WaveFactor each rendered frame and
 * blits the source through it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

[ExecuteInEditMode]
public class WaveScaleEffect : ImageEffectBase
{
	public float m_WaveFactor;

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("_WaveFactor", m_WaveFactor);
		
		Graphics.Blit (source, destination, material);
	}
}
