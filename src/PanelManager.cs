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
    /// Closes the newest panel and shows again the one opened before it. isDestroy destroys the
    /// newest rather than hiding it; isAnim asks for the panels' animation, which they do not have.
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
        if (isDestroy)
        {
            Object.Destroy(newest);
        }
        else
        {
            newest.SetActive(false);
        }
        if (panels.Count > 0)
        {
            panels[panels.Count - 1].SetActive(true);
        }
    }
}
