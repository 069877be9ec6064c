/*
 * Equipment item whose level follows from its accumulated experience. Each level L costs
 * 20*(g*g+1) + 10*(L*L-3L+2) experience, where g is the grade's integer value. A new item starts
 * with exactly the level-0 cost, so it begins at level 1. Value, next-level cost and the
 * experience given when eaten all derive from TotalExp and the grade. Purchase, Load, Unload, Sell
 * and Eaten move the item between the user's inventory and a hero owner.
 */
using UnityEngine;

public class EquipmentInfo {

	public EquipmentInfo(int id,
                         Grade grade, EquipmentType type, string name,
                         double baseValue, double upgradeValue,
                         double basePrice
                        )
	{
		EquipmentID = id;
		EquipGrade = grade;
		EquipType = type;
		EquipentName = name;
		BaseValue = baseValue;
		UpgradeValue = upgradeValue;
		BasePrice = basePrice;
        TotalExp = 20 * ((int)grade * (int)grade + 1) + 20;
		BaseExp = TotalExp;
	}
	
	public int EquipmentID { get; private set; }        //装备类别ID
	public EquipmentType EquipType { get; private set; }
	public Grade EquipGrade { get; private set; }
	public string EquipentName { get; private set; }
	
	/// <summary>
	/// Capped at MaxLevel even when experience would carry further.
	/// </summary>
	public int CurrentLevel
	{
		get
		{
			int cl = this.GetCurrentLevel((int)this.TotalExp);
			if(cl>=MaxLevel)
			{
				return MaxLevel;
			}
			else
			{
				return cl;
			}
		}
	}
    /// <summary>
    /// Grade S caps at 10, and other grades cap at 2g+3, so value 0 gives 3.
    /// </summary>
    public int MaxLevel
    {
        get
        {
            if (EquipGrade == Grade.S)
            {
                return 10;
            }
            else
            {
                return (int)EquipGrade * 2 + 3;
            }
        }
    }
	public double BaseValue { get; private set; }
	public double UpgradeValue { get; private set; }
	public double CurrentValue { get { return BaseValue + (CurrentLevel - 1) * UpgradeValue; } }
	
	public bool ReachMaxLevel 
	{
		get
		{
			return CurrentLevel>=MaxLevel;
		}
	}
	
	public double BasePrice { get; private set; }
	
	/// <summary>
	/// Experience left after subtracting the costs of levels 0 to CurrentLevel-1; at max level it
	/// includes any surplus.
	/// </summary>
	public double CurrentExp 
	{
		get
		{
			return this.GetCurrentExp();
		}
	}
	public double TotalExp { get; private set; }
    public double UpgradeExpNeeded { get { return this.GetUpgradeExpByLevel(CurrentLevel); } }
    /// <summary>
    /// Half the experience gained beyond the start, plus 10*(g*g+1); a fresh grade-0 item gives 10.
    /// </summary>
    public double ExpOfferedWhenEaten
    {
        get
        {
            return (this.TotalExp - this.BaseExp) / 2 + 10f * ((int)this.EquipGrade * (int)this.EquipGrade + 1);
        }
    }
	public double BaseExp{ get; private set; }
	
	public HeroInfo Owner { get; private set; }

    /// <summary>
    /// Half the base price, truncated, so 155 gives 77.
    /// </summary>
    public double SellPrice { get { return (int)(this.BasePrice / 2.0); } }
	
	public virtual void Purchase()
	{
		// With too little gold nothing happens.
		if (User.Me.CurrentGold >= BasePrice)
		{
			User.Me.AddNewEquipment(this);
			User.Me.SpendGold(BasePrice);
			DataAnalysisManager.SharedInstance.OnPurchase(EquipentName,1,BasePrice);
            TaskManager.SharedInstance.SetPurChaseDailyTask();
		}
	}
	
	public virtual void Load(HeroInfo hero)
	{
		User.Me.RemoveEquipment(this);
		this.Owner = hero;
	}
	
	/// <summary>
	/// Unlike Load, this leaves the user's inventory unchanged.
	/// </summary>
	public virtual void LoadFromData(HeroInfo hero)
	{
		this.Owner = hero;
	}
	
	public virtual void Unload()
	{
		User.Me.AddNewEquipment(this);
		this.Owner = null;
	}
	
	public virtual void Sell()
	{
		User.Me.RemoveEquipment(this);
		User.Me.AddGold(SellPrice);
		DataAnalysisManager.SharedInstance.OnReward(SellPrice, "出售装备");
	}

    public virtual void Eaten()
    {
        User.Me.RemoveEquipment(this);
        DataAnalysisManager.SharedInstance.OnUse(EquipentName, 1);
    }
	
	public virtual void Upgrade(double exp)
	{
		this.TotalExp += exp;
        TaskManager.SharedInstance.SetStrengthenDailyTask() ; 
	}

    /// <summary>
    /// Previews the level after adding exp without changing TotalExp.
    /// </summary>
    public virtual bool WillReachMaxLevel(double exp)
    {
        if (GetCurrentLevel((int)(this.TotalExp + exp)) >= this.MaxLevel)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// The copy starts at the grade's starting experience, because TotalExp is not carried over.
    /// </summary>
    public virtual EquipmentInfo Copy()
    {
        EquipmentInfo ei = new EquipmentInfo(this.EquipmentID, this.EquipGrade, this.EquipType,
                            this.EquipentName, this.BaseValue, this.UpgradeValue, this.BasePrice);
        return ei;
    }

    //-----sotrage-------
    public virtual string BuildSaveKey()
	{
		// Saved as "id_exp", for example "12_60"; SetExp restores the experience.
		return (this.EquipmentID.ToString() + "_" + TotalExp.ToString());
	}

	public void SetExp(double exp)
	{
		this.TotalExp = exp;
	}
	
	protected double GetUpgradeExpByLevel(int level)
	{
		return (20f*((int)this.EquipGrade * (int)this.EquipGrade + 1) + 10f * (level*level-level*3+2));
	}
	
	protected double GetCurrentExp()
	{
		double exp = TotalExp;
		for(int i=0;i<CurrentLevel;i++)
		{
			exp-=GetUpgradeExpByLevel(i);
		}
		return exp;
	}
	
	/// <summary>
	/// For grade 0 the level costs are 40, 20, 20 and 40. So 40 experience passes only level 0 and
	/// gives level 1, while 60 passes levels 0 and 1 and gives level 2.
	/// </summary>
	protected int GetCurrentLevel(int totalExp)
	{
		int level = 0;
		int experience = totalExp;
		while(experience>=GetUpgradeExpByLevel(level))
		{
			experience-=(int)GetUpgradeExpByLevel(level);
			level++;
		}
		return level;
	}
    
}
