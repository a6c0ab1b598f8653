// Stand-in for the UI kit the scripts use: SpriteText, UIButton, UIPanel, UIScrollList and
// UIListItem. Nothing is drawn; texts, presses, panels and the list keep their state.
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text = string.Empty;
	public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;

	// A press calls the method by name; an empty name does nothing.
	public void Press()
	{
		if (scriptWithMethodToInvoke != null && methodToInvoke != string.Empty) {
			Engine.Call(scriptWithMethodToInvoke, methodToInvoke, null);
		}
	}
}

public class UIPanel : MonoBehaviour
{
	private const float transitionTime = 0.3f;
	private float transitionEnd = -1f;
	public bool controlIsEnabled;

	// Transitions run on real time, so they finish while the game is paused.
	public bool IsTransitioning
	{
		get { return Time.realtimeSinceStartup < transitionEnd; }
	}

	public void BringIn()
	{
		controlIsEnabled = true;
		transitionEnd = Time.realtimeSinceStartup + transitionTime;
	}

	public void Dismiss()
	{
		controlIsEnabled = false;
		transitionEnd = Time.realtimeSinceStartup + transitionTime;
	}

	// "Dismiss Back" and the other dismiss transitions take the panel out; any other brings it in.
	public void StartTransition(string transition)
	{
		if (transition.StartsWith("Dismiss")) {
			Dismiss();
		} else {
			BringIn();
		}
	}
}

// A list entry: a button with a text, numbered by its place in the list.
public class UIListItem : UIButton
{
	public string Text = string.Empty;

	public int Index
	{
		get { return transform.parent.GetComponent<UIScrollList>().IndexOf(this); }
	}
}

// The items are the UIListItems among the list's children, in order.
public class UIScrollList : MonoBehaviour
{
	public float ScrollPosition;
	public UIListItem SnappedItem;

	private List<UIListItem> Items()
	{
		List<UIListItem> items = new List<UIListItem>();
		for (int i = 0; i < transform.childCount; i++) {
			UIListItem child = transform.GetChild(i).GetComponent<UIListItem>();
			if (child != null) {
				items.Add(child);
			}
		}
		return items;
	}

	public int IndexOf(UIListItem item)
	{
		return Items().IndexOf(item);
	}

	// Snaps to the item, kept within the list; the stand-in does not animate the scroll.
	public void ScrollToItem(int index, float scrollTime)
	{
		List<UIListItem> items = Items();
		SnappedItem = items.Count == 0 ? null : items[System.Math.Max(0, System.Math.Min(index, items.Count - 1))];
	}

	public void RepositionItems()
	{
	}
}
