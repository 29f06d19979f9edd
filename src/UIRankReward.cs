/*
 * League info popup that, on each enable, fills its grid with one unit per rank table row;
 * disabling destroys those units so the next open rebuilds them.
 */
using UnityEngine;

// 리그 설명 팝업

public class UIRankReward : MonoBehaviour {

	public UIGrid m_Grid;
	public UILabel m_LeagueRankInfo;
	public UIRankRewardUnit template;

	// Use this for initialization
	void Start () 
	{
	
	}

	void OnEnable()
	{
		// The template is shown only while cloning so the clones start active, then hidden again.
		template.gameObject.SetActive(true);

		foreach(GameInfo.RankRewardInfo info in GameInfo.m_RankInfoTable)
		{
			UIRankRewardUnit unit = GameObject.Instantiate(template.gameObject).GetComponent<UIRankRewardUnit>();
			unit.transform.parent = m_Grid.transform;
			// Reset after reparenting so the grid lays out clones from the origin at unit scale.
			unit.transform.localPosition = Vector3.zero;
			unit.transform.localScale = Vector3.one;

			unit.Set(info);
		}

		template.gameObject.SetActive(false);

		m_Grid.repositionNow = true;
		m_LeagueRankInfo.text = Locale.Get("LeagueRankInfo");
	}

	void OnDisable()
	{
		SetGridClear();
	}

	public void SetGridClear()
	{
		if (m_Grid.transform.childCount > 0)
		{
			for (int i = 0; i < m_Grid.transform.childCount; i++)
			{
				Destroy(m_Grid.transform.GetChild(i).gameObject);
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		
	}
}
