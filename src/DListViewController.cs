/*
 * A list screen: SetArrayModel shows one row per model, each row a copy of m_Template whose
 * MVController takes the model. Rows are kept and reused; rows past the model are hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class DListViewController : MonoBehaviour
{
	public UIScrollView m_ScrollView;
	public UIGrid m_Grid;
	public GameObject m_Template;

	List<GameObject> m_Rows = new List<GameObject>();

	public void SetArrayModel(object[] models)
	{
		for (int i = 0; i < models.Length; i++)
		{
			if (i == m_Rows.Count)
				m_Rows.Add(NGUITools.AddChild(m_Grid.gameObject, m_Template));

			m_Rows[i].GetComponent<MVController>().SetModel(models[i]);
			m_Rows[i].SetActive(true);
		}

		for (int i = models.Length; i < m_Rows.Count; i++)
			m_Rows[i].SetActive(false);

		m_Grid.Reposition();
	}

	public void ResetPosition()
	{
		m_ScrollView.ResetPosition();
	}
}
