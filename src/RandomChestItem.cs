/*
 * One random chest reward. Its description has the value appended as a percentage, and the
 * endless-mode reward draw reads GetChance as a fraction.
 */
using UnityEngine;

public class RandomChestItem 
{
	public RandomChestItem(int id,string des,double value,double getChance)
	{
		ItemID = id;
		Description = des+UIHelper.DoubleToPercentage(value);
		BonusValue = value;
		GetChance = getChance;
	}
	
	public int ItemID{get;private set;}
	public string Description{get;private set;}
	public double BonusValue{get;private set;}
	public double GetChance{get;private set;}
}
