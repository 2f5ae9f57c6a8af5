/*
 * Keeps one tab of a set open at a time. Each entry pairs a button with a view. Opening a tab by
 * title or by button click first closes every view and unpresses every button, then opens the
 * chosen one and records its title.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class UITabBar : MonoBehaviour
{
    [Serializable]
    public class Tab
    {
        public UITabButton button;
        public UITab view;
    }

    public List<Tab> tabs;

    public Dictionary<UITabButton, Tab> tabDictionary;
    public Dictionary<string, Tab> viewDictionary;

    string openedTab = string.Empty;
    public string OpenedTab
    {
        get { return openedTab; }
    }

    void Awake()
    {
        tabs.ForEach(t => t.button.OnClicked += OnTabButtonClicked);
        // ToDictionary throws ArgumentException if two entries share a button or a view title.
        tabDictionary = tabs.ToDictionary(t => t.button);
        viewDictionary = tabs.ToDictionary(t => t.view.Title);
    }

    void OnDestroy()
    {
        tabs.ForEach(t => t.button.OnClicked -= OnTabButtonClicked);
    }

    public void OpenTab(string tabTitle)
    {
        Close();

        openedTab = tabTitle;

        // An unknown title throws KeyNotFoundException, by which point all tabs are already closed
        // and OpenedTab has already changed.
        viewDictionary[tabTitle].view.Open();
        viewDictionary[tabTitle].button.ToggleButton(true);
    }

    /// <summary>
    /// OpenedTab keeps its last title after Close.
    /// </summary>
    public void Close()
    {
        tabs.ForEach(t => t.view.Close());
        tabs.ForEach(t => t.button.ToggleButton(false));
    }

    private void OpenTab(UITabButton button)
    {
        Close();

        openedTab = tabDictionary[button].view.Title;

        tabDictionary[button].view.Open();
        button.ToggleButton(true);
    }

    void OnTabButtonClicked(UITabButton button)
    {
        OpenTab(button);
    }
}
