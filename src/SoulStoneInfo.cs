/*
 * Describes one hero's soul stone: the stone ID is also the owning hero's ID, which links it to
 * the store settings and the player's stock, and Purchase buys one stone with diamonds or gold.
 */
using UnityEngine;

public class SoulStoneInfo {
    public SoulStoneInfo(int id, string name, Grade grade)
    {
        SoulStoneID = id;
        SoulStoneName = name + "魂石";
        SoulStoneGrade = grade;
        // Price depends only on grade; Purchase charges the owner's StoneStoreSellPrice instead.
        Price = SoulStoneManager.SharedInstance.GetSoulStonePrice(grade);
    }

    public int SoulStoneID { get; private set; }
    public string SoulStoneName { get; private set; }
    public Grade SoulStoneGrade { get; private set; }
    public double Price { get; private set; }
    /// <summary>
    /// Half of Price, e.g. 200 gives 100.
    /// </summary>
    public double SellPrice { get { return Price * 0.5; } }
    public HeroInfo Owner { get { return HeroManager.SharedInstance.GetHeroInfoByID(SoulStoneID); } }
    public int CurrentNumber {get { return User.Me.GetSoulStoneNumberByHeroID(SoulStoneID); }}
    public bool IsDiamondPurchase { get { return Owner.IsStoneDiamondPurchase; } }
    public double StorePrice {get { return Owner.StoneStoreSellPrice; }}

    public void Purchase()
    {
        // The owner hero decides the currency; when the balance is below StorePrice nothing is
        // spent or added.
        if (IsDiamondPurchase)
        {
            if (User.Me.CurrentDiamond >= this.StorePrice)
            {
                User.Me.SpendDiamond(this.StorePrice);
                User.Me.AddSoulStone(this.SoulStoneID, 1);
                DataAnalysisManager.SharedInstance.OnUseDiamond(this.StorePrice, "购买" + this.SoulStoneName);
            }
        }
        else
        {
            if (User.Me.CurrentGold >= this.StorePrice)
            {
                User.Me.SpendGold(this.StorePrice);
                User.Me.AddSoulStone(this.SoulStoneID, 1);
                DataAnalysisManager.SharedInstance.OnPurchase(this.SoulStoneName, 1, this.StorePrice);
            }
        }

        TaskManager.SharedInstance.SetPurChaseDailyTask();
    }
}
