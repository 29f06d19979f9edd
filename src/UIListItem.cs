/*
 * Doubly linked list nodes for scroll lists. UIListItem ties a data index to a GameObject and,
 * whenever the index changes, hands itself to that object's cUIScrollListBase component.
 */
using UnityEngine;

public class ListItemBase
{
	public ListItemBase Prev = null;
	public ListItemBase Next = null;

	public ListItemBase()
	{
		Prev = Next = null;
	}
}

public class UIListItem : ListItemBase
{
	public int Index = -1;
	public GameObject Target = null;
	public int Floorindex = -1;
	public UIListItem() : base()
	{
		Index = -1;
		Floorindex = -1;
		Target = null;
	}
	public void SetIndex(int index)
	{
		if(Index!=index)
		{
			Index = index;
			
			if(null!=Target)
			{
				cUIScrollListBase strObj = Target.GetComponent<cUIScrollListBase>();
				strObj.ListItem = this;			
				// Floorindex follows Index only when a Target is set.
				Floorindex = Index;
			}	
					
		}	
	}
}
