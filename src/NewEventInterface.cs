using UnityEngine;

/// <summary>
/// Adds a click to a transform, reported with the transform.
/// </summary>
public class NewEventInterface
{
    public delegate void clickCallback(Transform tr);

    public static void AddOnEvent(Transform tr, clickCallback callback)
    {
        EventInterface.AddOnEvent(tr.gameObject, "onClick", e => callback(tr));
    }
}
