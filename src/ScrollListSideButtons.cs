/*
 * Scrolls a UIScrollList one item left or right of the snapped item over one second.
 */
using UnityEngine;

public class ScrollListSideButtons : MonoBehaviour {
	
	public UIScrollList scrollList;

	private void Left()
	{
		if(scrollList.SnappedItem == null)
		{
			// With nothing snapped, jump straight to the first item without animating.
			scrollList.ScrollToItem(0, 0f);
		}
		
		int index = scrollList.SnappedItem.Index;
		scrollList.ScrollToItem(index-1, 1f);
	}
	
	
	
	private void Right()
	{
		if(scrollList.SnappedItem == null)
		{
			scrollList.ScrollToItem(0, 0f);
		}	
		
		int index = scrollList.SnappedItem.Index;
		scrollList.ScrollToItem(index+1, 1f);
	}
	
	
}
