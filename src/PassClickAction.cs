/*
 * When the node completes, waits StartDelay and then sends a pointer click to ClickGo through the
 * EventSystem, as if the player had clicked it.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;

public class PassClickAction : NodeCompleteAction
{
    public GameObject ClickGo;
    public override async Task OnComplete()
    {
        await Task.Delay(StartDelay);
        ExecuteEvents.Execute<IPointerClickHandler>(ClickGo, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }
}
