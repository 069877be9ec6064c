/*
 * Record of an endless-mode bonus item. The constructor sets its ID, name, type, value and price
 * once, and the private setters keep them fixed afterwards.
 */
using UnityEngine;

public class EndlessModeBonusItem 
{
	public EndlessModeBonusItem (int id, string name, EndlessModeBonusItemType type, double value, double price)
	{
		ItemID = id;
		ItemName = name;
		ItemType = type;
		ItemValue = value;
		ItemPrice = price;
	}
	
	public int ItemID
	{
		get;
		private set;
	}
	
	public string ItemName 
	{
		get;
		private set;
	}
	
	public EndlessModeBonusItemType ItemType 
	{
		get;
		private set;
	}
	
	public double ItemValue 
	{
		get;
		private set;
	}
	
	public double ItemPrice 
	{
		get;
		private set;
	}	
}
