/*
 * SetModel stores a model, then calls the overridable RefreshUI to redraw.
 */
using UnityEngine;

public class MVController : MonoBehaviour 
{
	public object m_model;

	public void SetModel(object m)
	{
		m_model = m;
		RefreshUI ();
	}
	protected virtual void RefreshUI()
	{

	}

	void Awake()
	{

	}

}
