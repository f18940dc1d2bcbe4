using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The stand-in engine is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the objects a scene would hold, and clicks as the EventSystem does.
/// </summary>
static class Scene
{
    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent, false);
        return go;
    }

    public static bool Click(GameObject go)
    {
        return ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    /// <summary>
    /// Counts the clicks the object gets from now on.
    /// </summary>
    public static int[] CountClicks(GameObject go)
    {
        int[] clicks = { 0 };
        EventInterface.AddOnEvent(go, "onClick", e => clicks[0]++);
        return clicks;
    }
}
