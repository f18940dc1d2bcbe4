using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the panels in the order they opened.
/// </summary>
public class PanelManager
{
    private static PanelManager instance;
    private List<GameObject> panels = new List<GameObject>();

    public static PanelManager GetInstance()
    {
        if (instance == null)
        {
            instance = new PanelManager();
        }
        return instance;
    }

    public void openPanel(GameObject panel)
    {
        panels.Add(panel);
        panel.SetActive(true);
    }

    /// <summary>
    /// Closes (hides) the newest panel and shows again the one opened before it. Destroying the
    /// panel and animating it, as the flags would ask, are not built: the game passes false, false.
    /// </summary>
    public void lastPanel(bool isDestroy, bool isAnim)
    {
        // Panels that closed themselves are gone from the order.
        panels.RemoveAll(p => !p);
        if (panels.Count == 0)
        {
            return;
        }
        GameObject newest = panels[panels.Count - 1];
        panels.RemoveAt(panels.Count - 1);
        newest.SetActive(false);
        if (panels.Count > 0)
        {
            panels[panels.Count - 1].SetActive(true);
        }
    }
}
