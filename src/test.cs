/*
 * On Start, finds the children "pos" and "pfb" and places ten active copies of pfb in a row under
 * pos, spaced by pfb's rect width. While hasActions is false, each copy is passed to
 * timerManager.addTimer with 0.5f and moveToZero.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour
{
    Transform startPos;
    Transform pfb;
    float weight;
    bool hasActions;
    List<int> folds;
    int chuPai;
    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.Find("pos");
        pfb = transform.Find("pfb");
        weight = pfb.GetComponent<RectTransform>().rect.width;
        show();


    }


    void show()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject go = GameObject.Instantiate(pfb.gameObject);
            go.transform.SetParent(startPos, false);
            // Spacing example: a width of 100 puts the copies at local x = 0, 100, … 900.
            go.transform.localPosition = new Vector3(weight * i, 0, 0);
            go.gameObject.SetActive(true);
            if (!hasActions)
            {
                timerManager.GetInstance().addTimer(0.5f, moveToZero, go);
            }
            
        }
    }

    /// <summary>
    /// DOMove tweens the copy's world position to the origin over one second.
    /// </summary>
    void moveToZero(int id, object obj)
    {
        GameObject go = (GameObject)obj;
        go.transform.DOMove(Vector3.zero, 1);
    }
}
