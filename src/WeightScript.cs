using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A weight in the balance's tray. A click selects it: its child 0, the selection mark, shows and the
/// mark of the weight selected before hides.
/// </summary>
public class WeightScript : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// The selected weight's index in the tray.
    /// </summary>
    public static int SelectedWeightIndex;

    public void OnPointerClick(PointerEventData eventData)
    {
        transform.parent.GetChild(SelectedWeightIndex).GetChild(0).gameObject.SetActive(false);
        SelectedWeightIndex = transform.GetSiblingIndex();
        transform.GetChild(0).gameObject.SetActive(true);
    }
}
