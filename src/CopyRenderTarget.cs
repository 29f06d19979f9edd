/*
 * Each rendered camera frame is drawn into target through m_Material, then passed on to the screen
 * unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CopyRenderTarget : MonoBehaviour
{
	public RenderTexture target;
	public Material m_Material;

	void Start() {
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination){
	            Graphics.Blit(source, target, m_Material);
		Graphics.Blit (source, destination);
	}
}
