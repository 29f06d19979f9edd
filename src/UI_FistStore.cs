/*
 * Fills a scroll grid with one UIStance per entry of GameInfo.m_StanceList. The views are cloned
 * from a template the first time the object is enabled and refreshed on later enables. Each view
 * gets a back-reference so ResetUISelectedStance can clear every other view's selection. RebuildUI
 * empties the grid so the next enable builds it again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



//사용이 아닌 뽑기 UI입니다
public class UI_FistStore : MonoBehaviour
{
   
    public static UI_FistStore Instance;

	public GameObject scrollViewTempGo;
	public GameObject scrollUIGird;

	public GameObject ExitBtn;

	private UIStance[] stanceViews;

	void Start ()
	{
		Instance = this;
	}

    private void OnEnable()
	{
		if (stanceViews == null)
		{
            MakeScrollView();
		}
		else
		{
			RefreshStanceInfo();
		}

        UI_OPMainLobby_Character.Instance.m_bNewStance = false;

        
    }

    void MakeScrollView()
	{
		int count = GameInfo.m_StanceList.Count;

		// sorted code
		List<string> sortedStanceList = new List<string>();
		foreach (var stanceId in GameInfo.m_StanceList)
		{
            sortedStanceList.Add(stanceId);
        }

		// Once the tutorial is done, stances sort by saleFactor from high to low. Equal factors
		// fall back to comparing the id strings, which puts 10 before 9.
		if(TutorialUICustom.Instance.IsDone())
			sortedStanceList.Sort((x, y) => { 
				                                
                                                int x_Price = GameInfo.m_StancePriceTable[GameInfo.m_ItemTable[x].classType].saleFactor;
												int y_Price = GameInfo.m_StancePriceTable[GameInfo.m_ItemTable[y].classType].saleFactor;
												if(x_Price == y_Price)
												{
													return x.CompareTo(y);
												} else {
														return x_Price > y_Price ? -1 : 1;
												} }); 

		stanceViews = new UIStance[count];
		// The template is active only while cloning, so the copies start active; it is hidden
		// again after the loop.
		scrollViewTempGo.SetActive(true);

        for (int i = 0; i < count; i++)
		{
			GameObject go = Instantiate(scrollViewTempGo);
			stanceViews[i] = go.GetComponent<UIStance>();
			go.transform.parent = scrollUIGird.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;

			//sorted code
			int itemIdx = int.Parse(sortedStanceList[i]) - 1;
			// Ids are one-based, so stance 3 is set with index 2.
			stanceViews[i].SetStance(itemIdx);
			stanceViews[i].m_FistStoreUI = this;
		}

        scrollViewTempGo.SetActive(false);
		scrollUIGird.GetComponent<UIGrid>().Reposition();
	}


    public void ResetUISelectedStance(int index)
	{
		for(int i = 0; i < stanceViews.Length; i++)
		{
			if (i != index)
			{
				stanceViews[i].ResetUI();
			}
		}
	}

	public void RefreshStanceInfo ()
	{
		foreach (UIStance stance in stanceViews)
		{
			stance.RefreshInfo();
		}
	}

	public void RebuildUI ()
	{
		foreach (Transform child in scrollUIGird.transform)
			Destroy(child.gameObject);

		// Clearing the array makes the next OnEnable call MakeScrollView.
		stanceViews = null;
	}
}
