using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Adds pointer events to an object's EventTrigger.
/// </summary>
public class EventInterface
{
    /// <summary>
    /// On eventName ("onClick": a pointer click on go) the receiver's method is called with go.
    /// </summary>
    public static void AddOnEvent(GameObject go, GameObject receiver, string method, string eventName)
    {
        AddOnEvent(go, eventName, e => receiver.SendMessage(method, go));
    }

    public static void AddOnEvent(GameObject go, string eventName, UnityAction<BaseEventData> call)
    {
        EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        // "onClick" is PointerClick, "onEnter" PointerEnter.
        entry.eventID = (EventTriggerType)System.Enum.Parse(typeof(EventTriggerType), "Pointer" + eventName.Substring(2));
        entry.callback.AddListener(call);
        trigger.triggers.Add(entry);
    }
}
