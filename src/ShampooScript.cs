/*
 * Lazily created shampoo container capped at 900, saved through SQLManager under ShampooValue on
 * every assignment and read back as an integer when first built.
 */
using UnityEngine;
using System;

public class ShampooScript   {
	
	private static ShampooScript instance;
	public static ShampooScript Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new ShampooScript();
			}
			return instance;
		}
	}
	private int currentAmount;
	public int CurrentAmount
	{
		get{return currentAmount;}
		set
		{
			SQLManager.GetInstance().SetOtherInfo("ShampooValue",value+"",1,9);
			currentAmount = value;
		}
	}
	public ShampooScript(){
		currentAmount = Convert.ToInt32(SQLManager.GetInstance().GetOtherInfo("ShampooValue","0",1,9));
	}
	// 装填至满
	public void Fill(){
		// Pours from the can until full: with 700 here and 500 in the can, the sum 1200 exceeds
		// 900, so the can keeps 300 and this becomes 900. The can is updated first because its new
		// value uses the old amount.
		if (CurrentAmount + CanScript.Instance.CurrentAmount > 900) 
		{
			CanScript.Instance.CurrentAmount = CurrentAmount + CanScript.Instance.CurrentAmount - 900;
			CurrentAmount = 900;
		} 
		else
		{
			CurrentAmount += CanScript.Instance.CurrentAmount;
			CanScript.Instance.CurrentAmount = 0;
		}
		Print ();
	}
	// 使用按钮装填至满
	public void FillToFull(){
		CurrentAmount = 900;
		Print ();
	}

	// 倒空
	public void Pour(){
		CurrentAmount = 0;
		Print ();
	}

	private void Print(){
		Debug.Log ("Can: " + CanScript.Instance.CurrentAmount);
		Debug.Log ("Shampoo: " + Instance.CurrentAmount);
	}
}
