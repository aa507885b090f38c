/*
 * Selects a tab by index: it marks only the TabButton at that position as selected and activates
 * only the view at the same position.
 */
using UnityEngine;
using System.Collections.Generic;

public class TabBar : MonoBehaviour
{
    public List<TabButton> tabs;
    public List<GameObject> views;

    // Use this for initialization
    void Start ()
    {
    
    }

    // Update is called once per frame
    void Update ()
    {
    
    }

    public void SelectTab(int index)
    {
		// Tabs and views are paired by position; an index outside the lists deselects every tab
		// and hides every view.
		int tabIndex = 0;
		foreach (var tab in tabs)
		{
			tab.Selected = (tabIndex == index);
			tabIndex++;
		}

		int viewIndex = 0;
		foreach (var view in views)
		{
			view.SetActive (viewIndex == index);
			viewIndex++;
		}
    }
}
