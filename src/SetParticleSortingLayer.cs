/*
 * On Start, applies the inspector's sorting layer name and order to the particle system's renderer
 * when there is one, and otherwise to this object's renderer.
 */
using UnityEngine;

public class SetParticleSortingLayer : MonoBehaviour
{
	public string sortingLayerName;
	public int sortingLayerNum;

	void Start () 
	{
		if(particleSystem != null)
		{
			particleSystem.renderer.sortingLayerName = sortingLayerName;
			particleSystem.renderer.sortingOrder = sortingLayerNum;
		}
		else
		{
			renderer.sortingLayerName = sortingLayerName;
			renderer.sortingOrder = sortingLayerNum;
		}
	}
}
