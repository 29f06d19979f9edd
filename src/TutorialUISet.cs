/*
 * Highlights tutorial targets by raising a UIPanel's sortingOrder and depth above everything else,
 * while saving the old values so they can be restored. One main target (m_OldObj) and one extra
 * target (the ETC fields) are tracked separately. A button's sprite and label depth have their own
 * single save slot. SetButton also attaches TutorialButtonClick to the target's button, and
 * ReSetObj removes it again.
 */
using UnityEngine;

public class TutorialUISet : MonoBehaviour {

	GameObject m_OldObj = null;
	int m_iOldObjSortOrder = 0;
	int m_iOldObjDepth = 0;

	GameObject m_OldObjETC = null;
	int m_iOldObjSortOrderETC = 0;
	int m_iOldObjDepthETC = 0;

	int m_iOldSpriteDepth = 0;
	int m_iOldLableDepth = 0;


	/// <summary>
	/// The raised values are: main panel 1001/1004, ETC panel 1003/1006, button sprite 1004, button
	/// label 1005.
	/// </summary>
	int m_iSortOrder = 1001;
	int m_iDepth = 1004;

	// Use this for initialization
	void Start () {
		m_OldObj = null;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetButton(GameObject _Target, bool bBtnObj = true)
	{
		UIPanel tempPanel = _Target.GetComponent<UIPanel>();

		// Restoring the previous target first keeps only one main panel raised at a time and stops
		// its saved values from being overwritten.
		if(m_OldObj != null)
		{
			ReSetObj();
		}

		m_OldObj = _Target;


		m_iOldObjSortOrder = tempPanel.sortingOrder;
		tempPanel.sortingOrder = m_iSortOrder;

		m_iOldObjDepth = tempPanel.depth;
		tempPanel.depth = m_iDepth;	

		if(bBtnObj == true)
			SetComponent(_Target, true);
	}

	/// <summary>
	/// Only one sprite depth and one label depth are saved. Each SetBtnDepth must be followed by
	/// ReSetBtnDepth on the same target before the next Set.
	/// </summary>
	public void SetBtnDepth(GameObject _Target)
	{
		UISprite tempBtnSprite = _Target.GetComponent<UISprite>();
		if(tempBtnSprite != null)
		{
			m_iOldSpriteDepth = tempBtnSprite.depth;
			tempBtnSprite.depth = m_iDepth;
		}


		UILabel tempBtnLabel = _Target.GetComponentInChildren<UILabel>();
		if(tempBtnLabel != null)
		{
			m_iOldLableDepth = tempBtnLabel.depth;
			tempBtnLabel.depth = m_iDepth + 1;
		}
	}

	public void ReSetBtnDepth(GameObject _Target)
	{
		UISprite tempBtnSprite = _Target.GetComponent<UISprite>();
		if(tempBtnSprite != null)
		{
			tempBtnSprite.depth = m_iOldSpriteDepth;
		}

		UILabel tempBtnLabel = _Target.GetComponentInChildren<UILabel>();
		if(tempBtnLabel != null)
		{
			tempBtnLabel.depth = m_iOldLableDepth;
		}
	}

	public void SetButtonEtc(GameObject _Target)
	{
		UIPanel tempPanel = _Target.GetComponent<UIPanel>();
		m_OldObjETC = _Target;

		m_iOldObjSortOrderETC = tempPanel.sortingOrder;
		m_iOldObjDepthETC = tempPanel.depth;

		// The +2 puts the extra panel above the main highlighted panel.
		tempPanel.sortingOrder = m_iSortOrder + 2;
		tempPanel.depth = m_iDepth + 2;
	}

	
	/// <summary>
	/// This must follow SetButtonEtc, since it reads the object saved there.
	/// </summary>
	public void ReSetETC()
	{
		UIPanel tempPanel = m_OldObjETC.GetComponent<UIPanel>();
		
		tempPanel.sortingOrder = m_iOldObjSortOrderETC;
		tempPanel.depth = m_iOldObjDepthETC;
	}

	public void ReSetObj()
	{
		if(m_OldObj != null)
		{
			UIPanel tempPanel = m_OldObj.GetComponent<UIPanel>();
			if(tempPanel != null)
			{
				tempPanel.sortingOrder = m_iOldObjSortOrder;
				tempPanel.depth = m_iOldObjDepth;
			}

			// This undoes the TutorialButtonClick added when the target was set with bBtnObj true.
			SetComponent(m_OldObj, false);
		}
	}

	public void SetComponent(GameObject _Target, bool bSet)
	{
		if(bSet == true)
		{
			UIButton tempButton = _Target.GetComponentInChildren<UIButton>();
			GameObject tempButtonObj = tempButton.gameObject;

			// The component is added to the first UIButton found on the target or its children,
			// and a second call adds another copy.
			tempButtonObj.AddComponent<TutorialButtonClick>();

		}
		else
		{
			TutorialButtonClick tempTutorialButtonClick = _Target.GetComponentInChildren<TutorialButtonClick>();
			if(tempTutorialButtonClick != null)
			{
				Destroy(tempTutorialButtonClick);
			}
		}
	}

	/// <summary>
	/// Destroys every TutorialButtonClick found on the target, in its children, and by
	/// GetAllComponentsInChildren.
	/// </summary>
	public void RemoveAll(GameObject _Target)
	{
		TutorialButtonClick[] tempButtonClick = _Target.GetComponents<TutorialButtonClick>();
		for(int i = 0; i < tempButtonClick.Length; i++)
		{
			Destroy(tempButtonClick[i]);
		}

		tempButtonClick = _Target.GetComponentsInChildren<TutorialButtonClick>();
		for(int i = 0; i < tempButtonClick.Length; i++)
		{
			Destroy(tempButtonClick[i]);
		}

		tempButtonClick = _Target.GetAllComponentsInChildren<TutorialButtonClick>();
		for(int i = 0; i < tempButtonClick.Length; i++)
		{
			Destroy(tempButtonClick[i]);
		}

	
	}
}
