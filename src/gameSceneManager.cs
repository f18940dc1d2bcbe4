using UnityEngine;

/// <summary>
/// The scene's keeper of the player's bag and the item selected in it.
/// </summary>
public class gameSceneManager : MonoBehaviour
{
    public static gameSceneManager instance;

    /// <summary>
    /// 当前选中的背包物品
    /// </summary>
    public GameObject selectOBJ;

    void Awake()
    {
        instance = this;
    }

    public GameObject GetSelectOBJ()
    {
        return selectOBJ;
    }

    /// <summary>
    /// Uses the selected item of that name: it leaves the selection, and with isUseUp the bag too.
    /// </summary>
    public void useItem(string itemName, bool isUseUp)
    {
        if (selectOBJ != null && selectOBJ.name == itemName)
        {
            if (isUseUp)
            {
                Destroy(selectOBJ);
            }
            selectOBJ = null;
        }
    }
}
