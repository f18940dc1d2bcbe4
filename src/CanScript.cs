/*
 * Keeps a lazily created, single shared can amount that is stored through SQLManager under
 * "CanValue". The value is read once in the constructor and written back on every set. Fill moves
 * amount from ShampooScript's shared instance into the can up to a cap of 500 and leaves any
 * excess in the shampoo. FillToFull sets 500, Pour sets 0, and each of the three logs both
 * amounts.
 */
using UnityEngine;

public class CanScript
{
    private int currentAmount;
    private static CanScript instance;

    public static CanScript Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CanScript();
            }
            return instance;
        }
    }

    public int CurrentAmount
    {
        get
        {
            return currentAmount;
        }
        set
        {
            // The value is persisted before the in-memory field changes.
            SQLManager.GetInstance().SetOtherInfo("CanValue",value.ToString(),1,9);
            currentAmount = value;
        }
    }

    public CanScript()
    {
        currentAmount = System.Convert.ToInt32(SQLManager.GetInstance().GetOtherInfo("CanValue", "0", 1, 9));
    }

    public void Fill()
    {
        // Example: can 400 and shampoo 250 give 650 > 500, so the shampoo keeps 150 and the can
        // holds 500.
        if (CurrentAmount + ShampooScript.Instance.CurrentAmount > 500)
        {
            ShampooScript.Instance.CurrentAmount = CurrentAmount + ShampooScript.Instance.CurrentAmount - 500;
            CurrentAmount = 500;
        }
        else
        {
            CurrentAmount += ShampooScript.Instance.CurrentAmount;
            ShampooScript.Instance.CurrentAmount = 0;
        }
        Print();
    }

    public void FillToFull()
    {
        CurrentAmount = 500;
        Print();
    }

    public void Pour()
    {
        CurrentAmount = 0;
        Print();
    }

    private void Print()
    {
        Debug.Log("Can: " + Instance.CurrentAmount);
        Debug.Log("Shampoo: " + ShampooScript.Instance.CurrentAmount);
    }
}
