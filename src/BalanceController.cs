/*
 * Runs a pan-balance puzzle. PutWeight and PutItem add amounts to the left or right total through
 * the LeftWeight and RightWeight setters. A setter starts a DOTween tilt (LeftHeavy, RightHeavy or
 * Balanced) only when the new total changes which side is heavier. While a tilt runs, isRotating
 * blocks puts and removals, and the return button stays hidden until the tween's OnKill. If the
 * pans come level with the item present and a left total of 140, Balanced clears the pans, sends a
 * pointer click to child 2 and reports the item as used; RemoveItem puts every placed weight back
 * in the tray under child 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class BalanceController : MonoBehaviour
{
    /// <summary>
    /// The selected object must have this name for PutItem to accept it, and the name is passed to
    /// useItem when the puzzle is solved.
    /// </summary>
    public string PutItemName;

    /// <summary>
    /// Backing totals. RemoveItem writes these directly so that the reset to zero starts no tilt.
    /// </summary>
    private int leftWeight;
    private int rightWeight;

    /// <summary>
    /// Set when a tilt tween starts and cleared in its OnKill. PutWeight, PutItem and RemoveItem do
    /// nothing while it is true.
    /// </summary>
    private bool isRotating;

    /// <summary>
    /// Child i of each pan and child i of the tray (transform child 1) are the same weight, which
    /// lets RemoveItem map pan slots back to tray slots by index.
    /// </summary>
    public Transform weightsOnLeft;
    public Transform weightsOnRight;

    public GameObject item;

    /// <summary>
    /// True once the item has been placed on the left. While it is set, PutWeight refuses the left
    /// pan.
    /// </summary>
    public bool HasItem;

    public GameObject returnBtn;

    /// <summary>
    /// Set by the first left-pan weight. A later put on the right uses it to decide whether
    /// addItemClick is shown.
    /// </summary>
    private bool leftHasWeight;

    public GameObject addItemClick;

    /// <summary>
    /// The setter compares the old relation with the new one and starts a tween only when the
    /// relation changes. Example: left 100, right 100, add 25 gives 125 &gt; 100, so LeftHeavy
    /// runs; raising 125 to 130 keeps the left heavier and starts nothing.
    /// </summary>
    private int LeftWeight
    {
        get
        {
            return leftWeight;
        }
        set
        {
            if (leftWeight > rightWeight)
            {
                if (value == rightWeight)
                {
                    leftWeight = value;
                    Balanced();
                }
                else if (value < rightWeight)
                {
                    leftWeight = value;
                    RightHeavy();
                }
                else
                {
                    leftWeight = value;
                }
            }
            else if (leftWeight == rightWeight)
            {
                if (value < rightWeight)
                {
                    leftWeight = value;
                    RightHeavy();
                }
                else if (value > rightWeight)
                {
                    leftWeight = value;
                    LeftHeavy();
                }
                else
                {
                    leftWeight = value;
                }
            }
            else if (leftWeight < rightWeight)
            {
                if (value == rightWeight)
                {
                    leftWeight = value;
                    Balanced();
                }
                else if (value > rightWeight)
                {
                    leftWeight = value;
                    LeftHeavy();
                }
                else
                {
                    leftWeight = value;
                }
            }
        }
    }

    /// <summary>
    /// Mirrors LeftWeight with the sides swapped. Example: left 60, right 30, set right to 60, so
    /// Balanced runs.
    /// </summary>
    private int RightWeight
    {
        get
        {
            return rightWeight;
        }
        set
        {
            if (leftWeight > rightWeight)
            {
                if (value == leftWeight)
                {
                    rightWeight = value;
                    Balanced();
                }
                else if (leftWeight < value)
                {
                    rightWeight = value;
                    RightHeavy();
                }
                else
                {
                    rightWeight = value;
                }
            }
            else if (leftWeight == rightWeight)
            {
                if (leftWeight < value)
                {
                    rightWeight = value;
                    RightHeavy();
                }
                else if (leftWeight > value)
                {
                    rightWeight = value;
                    LeftHeavy();
                }
                else
                {
                    rightWeight = value;
                }
            }
            else if (leftWeight < rightWeight)
            {
                if (leftWeight == value)
                {
                    rightWeight = value;
                    Balanced();
                }
                else if (leftWeight > value)
                {
                    rightWeight = value;
                    LeftHeavy();
                }
                else
                {
                    rightWeight = value;
                }
            }

        }
    }

    /// <summary>
    /// Places the weight chosen by WeightScript.SelectedWeightIndex. Its pan copy is shown before
    /// the total changes, so the tilt starts with the weight visible. A left put returns early when
    /// the item is present, so the tray copy stays visible.
    /// </summary>
    public void PutWeight(bool putOnLeft)
    {
        if (!isRotating)
        {
            int index = WeightScript.SelectedWeightIndex;
            int weight = GetWeight(index);
            if (putOnLeft)
            {
                if (!HasItem)
                {
                    weightsOnLeft.GetChild(index).gameObject.SetActive(true);
                    LeftWeight += weight;
                    leftHasWeight = true;
                    addItemClick.SetActive(false);
                }
                else
                {
                    return;
                }
            }
            else
            {
                // addItemClick is shown after a right-pan put only if the left pan holds no weight
                // yet.
                if (!leftHasWeight)
                    addItemClick.gameObject.SetActive(true);
                else
                    addItemClick.gameObject.SetActive(false);
                weightsOnRight.GetChild(index).gameObject.SetActive(true);
                RightWeight += weight;
            }
            // Hides the tray copy of the placed weight and its first child; RemoveItem shows the
            // tray copy again.
            var weightInPan = transform.GetChild(1).GetChild(WeightScript.SelectedWeightIndex).gameObject;
            weightInPan.SetActive(false);
            weightInPan.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps a slot index to its weight, for example index 3 gives 25. Any index outside 0–6 gives
    /// 0, which leaves the totals unchanged.
    /// </summary>
    private int GetWeight(int i)
    {
        int weight = 0;
        switch (i)
        {
            case 6:
                weight = 5;
                break;
            case 5:
                weight = 30;
                break;
            case 4:
                weight = 65;
                break;
            case 3:
                weight = 25;
                break;
            case 2:
                weight = 100;
                break;
            case 1:
                weight = 60;
                break;
            case 0:
                weight = 115;
                break;
        }
        return weight;
    }

    /// <summary>
    /// Tilts the beam (child 0) to +10° over 0.7 s and turns both pans the other way by 10°, so
    /// their net rotation stays level. Only the beam tween's OnKill releases isRotating and shows
    /// the return button.
    /// </summary>
    public void LeftHeavy()
    {
        returnBtn.SetActive(false);
        isRotating = true;
        transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 10), 0.7f)
            .SetEase(Ease.OutCirc).OnKill(() =>
            {
                isRotating = false;
                returnBtn.SetActive(true);
            })
            ;
        transform.GetChild(0).GetChild(0).DOLocalRotate(new Vector3(0, 0, -10), 0.7f).SetEase(Ease.OutCirc);
        transform.GetChild(0).GetChild(1).DOLocalRotate(new Vector3(0, 0, -10), 0.7f).SetEase(Ease.OutCirc);
    }

    /// <summary>
    /// Levels the beam and pans. The callback clears isRotating before calling RemoveItem, because
    /// RemoveItem does nothing while it is set.
    /// </summary>
    public void Balanced()
    {
        returnBtn.SetActive(false);
        isRotating = true;
        transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.7f).SetEase(Ease.OutCirc).OnKill(() =>
        {
            isRotating = false;
            // For example, four PutItem calls of 35 each make 140. Within RemoveItem the totals
            // are equal here, so Balanced is not started again.
            if (HasItem && LeftWeight == 140)
            {
                RemoveItem();
                GameObject obj = transform.GetChild(2).gameObject;
                obj.SetActive(true);
                // Sends a pointer-enter and then a pointer-click to child 2, so its handlers run
                // as if the user had tapped it.
                var eventCurrent = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(obj, eventCurrent, ExecuteEvents.pointerEnterHandler);
                ExecuteEvents.Execute(obj, eventCurrent, ExecuteEvents.pointerClickHandler);
                gameSceneManager.instance.useItem(PutItemName, true);
                returnBtn.SetActive(true);
            }
            else
            {
                returnBtn.SetActive(true);
            }
        });
        transform.GetChild(0).GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.7f).SetEase(Ease.OutCirc);
        transform.GetChild(0).GetChild(1).DOLocalRotate(new Vector3(0, 0, 0), 0.7f).SetEase(Ease.OutCirc);
    }


    public void RightHeavy()
    {
        returnBtn.SetActive(false);
        isRotating = true;
        transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, -10), 0.7f).SetEase(Ease.OutCirc).OnKill(() =>
        {
            isRotating = false;

            returnBtn.SetActive(true);
        });
        transform.GetChild(0).GetChild(0).DOLocalRotate(new Vector3(0, 0, 10), 0.7f)
            .SetEase(Ease.OutCirc);
        transform.GetChild(0).GetChild(1).DOLocalRotate(new Vector3(0, 0, 10), 0.7f)
            .SetEase(Ease.OutCirc);
    }

    /// <summary>
    /// Only the object selected in gameSceneManager whose name matches PutItemName counts. The
    /// first put shows the item and adds 35. Each later put grows the item by 0.06 and adds 35
    /// until the scale equals 0.62. After RemoveItem resets the scale to 0.2, seven more puts reach
    /// 0.62.
    /// </summary>
    public void PutItem()
    {
        if (!isRotating)
        {
            GameObject currentItem = gameSceneManager.instance.GetSelectOBJ();
            if (currentItem != null && currentItem.name == PutItemName)
            {

                if (item.activeSelf)
                {
                    if (item.transform.localScale != Vector3.one*0.62f)
                    {
                        item.transform.localScale += Vector3.one * 0.06f;
                        LeftWeight += 35;
                    }
                }
                else
                {
                    item.transform.gameObject.SetActive(true);
                    LeftWeight += 35;
                    HasItem = true;
                }
            }
        }
    }

    /// <summary>
    /// Moves every active pan weight back to the tray slot with the same index and hides the first
    /// child of each pan. If the totals differ, it starts Balanced so the beam returns to level.
    /// </summary>
    public void RemoveItem()
    {
        if (!isRotating)
        {
            for (int i = 0; i < weightsOnLeft.childCount; ++i)
            {
                if (weightsOnLeft.GetChild(i).gameObject.activeSelf)
                {
                    weightsOnLeft.GetChild(i).gameObject.SetActive(false);
                    transform.GetChild(1).GetChild(i).gameObject.SetActive(true);
                }
            }
            for (int i = 0; i < weightsOnRight.childCount; ++i)
            {
                if (weightsOnRight.GetChild(i).gameObject.activeSelf)
                {
                    weightsOnRight.GetChild(i).gameObject.SetActive(false);
                    transform.GetChild(1).GetChild(i).gameObject.SetActive(true);
                }
            }
            transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
            transform.GetChild(0).GetChild(1).GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).GetChild(WeightScript.SelectedWeightIndex).GetChild(0).gameObject.SetActive(false);
            addItemClick.SetActive(true);
            item.SetActive(false);
            item.transform.localScale = Vector3.one * 0.2f;
            HasItem = false;
            leftHasWeight = false;
            if (LeftWeight != RightWeight)
            {
                Balanced();
            }
            // Writes the backing fields, bypassing the setters, so the reset starts no further
            // tween.
            leftWeight = 0;
            rightWeight = 0;
        }
    }
}
