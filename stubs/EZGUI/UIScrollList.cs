// Stand-in for EZ GUI's UIScrollList: a list of controls that scrolls. It keeps its items (as children of the
// list) and its scroll position; nothing is laid out or drawn, and a scroll is there at once.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	readonly List<IUIListObject> m_items = new List<IUIListObject>();

	/// <summary>From 0 (the start) to 1 (the end).</summary>
	public float ScrollPosition { get; set; }

	public int Count
	{
		get { return m_items.Count; }
	}

	public IUIListObject GetItem(int index)
	{
		return m_items[index];
	}

	public void AddItem(IUIListObject item)
	{
		item.transform.parent = transform;
		m_items.Add(item);
	}

	/// <summary>Empties the list; the items are destroyed, or else let go of.</summary>
	public void ClearList(bool destroy)
	{
		foreach (IUIListObject item in m_items)
		{
			if (destroy)
				Destroy(item.gameObject);
			else
				item.transform.parent = null;
		}
		m_items.Clear();
	}

	public void ScrollListTo(float pos)
	{
		ScrollPosition = pos;
	}
}
