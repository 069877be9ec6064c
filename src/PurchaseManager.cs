/*
 * Sells gold and lives for diamonds, with prices taken from GeneralSettings tables, and counts how
 * many of each were bought since the last reset. It also routes real-money purchases by a numeric
 * ID, either to PurchaseDiamondInfo entries or to MonthCardManager. DownloadFromServer fills the
 * package list, the SMS switch and the first-purchase rewards from Kii buckets asynchronously, and
 * each load sets its own downloaded flag. BuildSaveKey and ResolveKey persist the purchase
 * counters and the first-reward flag. Every in-game purchase saves game data and reports to
 * DataAnalysisManager.
 */
using KiiCorp.Cloud.Storage;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PurchaseManager : MonoBehaviour {

	/// <summary>
	/// Cached on the first SharedInstance access, which looks up a GameObject named
	/// "PurchaseManager", so the scene must contain that object with this component.
	/// </summary>
	private static PurchaseManager instance;  
	
	public delegate void BuyGoldEventHandler();  
    public delegate void BuyLifeEventHandler();  
	
	public event BuyGoldEventHandler BuyGoldEvent;
	public event BuyGoldEventHandler BuyFiveGoldEvent;
	public event BuyLifeEventHandler BuyLifeEvent;
	
	private string DiamondPricestring;
	
	public List<PurchaseDiamondInfo> PurchaseDiamondList;
	
	public System.Action PurchaseSuccess;

	
	public static PurchaseManager SharedInstance
	{
		get
		{
			if (instance == null) {
				instance = GameObject.Find("PurchaseManager").GetComponent<PurchaseManager>();
			}
			return instance;
		}
	
	}
	
	/// <summary>
	/// Counts single gold purchases since DetectIsAnotherDay last reset it. ShopBuyGoldInfo is read
	/// at GoldTimes + 1, so with GoldTimes 0 the next purchase uses row 1.
	/// </summary>
	public int GoldTimes{get;private set;}
	public int LifeTimes{get;private set;}
	public double LifePrice{get{return GetLifePrice(LifeTimes);}}
	public double GoldPrice{get{return GetGoldPrice(GoldTimes);}}
	
	/// <summary>
	/// Gold buying stops after 20 rows. The five-pack limit of 16 keeps its last row within those
	/// 20: GoldTimes 15 buys rows 16 to 20 and leaves GoldTimes at 20.
	/// </summary>
	public bool IsGoldAvailable{get{return GoldTimes < 20;}}
	public bool IsGoldFiveAvailable{get{return GoldTimes <16;}}
	/// <summary>
	/// Lives can be bought five times between resets, using ShopBuyMedalInfo rows 1 to 5.
	/// </summary>
	public bool isLifeAvailable{get{return LifeTimes <5;}}
	
	public double GoldNum {get{return GetGoldNum(GoldTimes);}}
	public int LifeNum {get{return GetLifeNum(LifeTimes);}}
	
	/// <summary>
	/// True only while no diamond package has a purchase and neither the month card nor the ultra
	/// card was bought. An empty package list, before prices download, counts as no purchase.
	/// </summary>
	public bool IsFirstBuy
	{
		get
		{
			bool isfirst = true;
			foreach(PurchaseDiamondInfo thediamond in PurchaseDiamondList)
			{
				if(thediamond.BuyTimes>0)
					isfirst = false;
			}
			
			if(MonthCardManager.SharedInstance.BuyTimes > 0 || MonthCardManager.SharedInstance.IsUltraCardPurchase)
				isfirst = false;
			return isfirst;
		}
	}
	
	public List<RewardInfo> firstBuyList{get;private set;}
	
	public string BuyWay{get;private set;}
	public string SimCard{get;private set;}
	public bool IsFirstBuyGet{get;private set;}
	
	public int InPurchaseID {get;private set;}
	public string UserID {get;private set;}
	public bool SMS {get;private set;}
	public bool IsSMSDownloaded {get;private set;}
	public bool IsPurchasePriceDownloaded {get;private set;}
	public bool IsFirstBuyDownloaded {get;private set;}
	
	public bool isTest
	{
		get
		{
			return false;
		}
	}
	
	/// <summary>
	/// Adds each package's own total, then the month card price times its buy count, then the ultra
	/// card price once if that card was bought.
	/// </summary>
	public double CostTotalNum
	{
		get
		{
			double costtotal = 0;
			foreach(PurchaseDiamondInfo thediamond in PurchaseDiamondList)
			{
				costtotal += thediamond.GetTotalCost();
			}
			costtotal += MonthCardManager.SharedInstance.BuyTimes * MonthCardManager.SharedInstance.MonthCardPrice;
			if(MonthCardManager.SharedInstance.IsUltraCardPurchase)
				costtotal += MonthCardManager.SharedInstance.UltraCardPrice;
			return costtotal;
		}
	}
	
	/// <summary>
	/// The lists are created here rather than on download, because the Kii callbacks only append to
	/// them and ResolveKey only iterates them.
	/// </summary>
	void Awake()
	{
		PurchaseDiamondList = new List<PurchaseDiamondInfo>();
		firstBuyList = new List<RewardInfo>();
	}
	// Use this for initialization
	void Start () 
	{
		IsSMSDownloaded = false;
		IsPurchasePriceDownloaded = false;
		IsFirstBuyDownloaded = false;
		
		GoldTimes = 0;
		LifeTimes = 0;
		
		// This subscription makes both counters return to zero whenever the server time event
		// reports a new day.
		ServerManager.SharedInstance.TimeRelatedEvent += DetectIsAnotherDay;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void BuyGold(GameObject buybutton)
	{
		// On a shortfall only a message is shown, and counters, diamonds and gold stay unchanged.
		if(User.Me.CurrentDiamond >= GoldPrice)
		{
			double boughtprice = GoldPrice;
			double boughtnum = GoldNum;
			User.Me.SpendDiamond(GoldPrice);
			User.Me.AddGold(GoldNum);
			// Incrementing moves the next GoldPrice and GoldNum lookup to the following table row,
			// and BuyGoldEvent listeners already see those new values.
			GoldTimes ++;
			
			if(BuyGoldEvent != null)
			{
				BuyGoldEvent();
			}
			
			ServerDataManager.SharedInstance.SaveGameData();
			// The amounts logged here were captured before GoldTimes was incremented above.
			DataAnalysisManager.SharedInstance.OnReward(boughtnum,"购买金币");
			DataAnalysisManager.SharedInstance.OnUseDiamond(boughtprice,"购买金币");
		}
		else
		{
			MessageBox.SharedInstance.ShowShortMessage("钻石不足");
		}
	}
	
	/// <summary>
	/// Charges and grants five consecutive rows at once. With GoldTimes 3 it sums the prices and
	/// gold of rows 4 to 8 and sets GoldTimes to 8. This method does not test IsGoldFiveAvailable,
	/// so callers check it first.
	/// </summary>
	public void BuyFiveGold(GameObject buy5button)
	{
		double fivegoldprice = GetFiveGoldPrice(GoldTimes);
		if(User.Me.CurrentDiamond >= fivegoldprice)
		{
			double fivegoldnum = GetFiveGoldNum(GoldTimes);
			User.Me.SpendDiamond(fivegoldprice);
			User.Me.AddGold(fivegoldnum);
			GoldTimes += 5;
			
			if(BuyFiveGoldEvent != null)
			{
				BuyFiveGoldEvent();
			}
			
			ServerDataManager.SharedInstance.SaveGameData();
			DataAnalysisManager.SharedInstance.OnReward(fivegoldnum,"购买金币5次");
			DataAnalysisManager.SharedInstance.OnUseDiamond(fivegoldprice,"购买金币5次");
		}
		else
		{
			MessageBox.SharedInstance.ShowShortMessage("钻石不足");
		}
	}
	
	/// <summary>
	/// Charges the price of the current LifeTimes row and grants that row's amount through AddMedal
	/// before the counter advances.
	/// </summary>
	public void BuyLife(GameObject purchaselifebutton)
	{
		if(User.Me.CurrentDiamond >= LifePrice)
		{
			User.Me.SpendDiamond(LifePrice);
			User.Me.AddMedal(LifeNum,true);
			LifeTimes++;
			
			if(BuyLifeEvent != null)
			{
				BuyLifeEvent();
			}
			
			ServerDataManager.SharedInstance.SaveGameData();
			DataAnalysisManager.SharedInstance.OnUseDiamond(LifePrice ,"购买体力");
		}
		else
		{
			MessageBox.SharedInstance.ShowShortMessage("钻石不足");
		}
	}
	
	/// <summary>
	/// Each row holds the price in x and the amount in y. Rows are 1-based, hence the + 1.
	/// </summary>
	private double GetGoldPrice(int Goldtimes)
	{
		double price = GeneralSettings.ShopBuyGoldInfo[Goldtimes+1].x;
		return price;
	}
	
	private double GetGoldNum(int Goldtimes)
	{
		double goldnum = GeneralSettings.ShopBuyGoldInfo[Goldtimes+1].y;
		return goldnum;
	}
	
	/// <summary>
	/// With goldtimes 0 this adds the prices of rows 1 to 5.
	/// </summary>
	private double GetFiveGoldPrice(int goldtimes)
	{
		double total = 0;
		int themark = goldtimes;
		for(int i = 0; i < 5; i++)
		{
			total += GetGoldPrice(themark);
			themark ++;
		}

		return total;
	}
	
	private double GetFiveGoldNum(int goldtimes)
	{
		double total = 0;
		
		for(int i = 0; i < 5; i++)
		{
			total += GetGoldNum(goldtimes);
			goldtimes++;
		}
		
		return total;
	}
	
	private double GetLifePrice(int Lifetimes)
	{
		double price = GeneralSettings.ShopBuyMedalInfo[Lifetimes+1].x;
		return price;
	}
	
	/// <summary>
	/// The y value is truncated to an int, so 2.9 becomes 2.
	/// </summary>
	private int GetLifeNum(int Lifetimes)
	{
		int LifeNum = (int)GeneralSettings.ShopBuyMedalInfo[Lifetimes+1].y;
		return LifeNum;
	}
	
	/// <summary>
	/// Grants the first-purchase bundle once. It relies on the order InitializeFirstBuy builds: [0]
	/// gold, [1] diamonds, [2] soul stone, [3] equipment. It must therefore run after
	/// IsFirstBuyDownloaded is true.
	/// </summary>
	public void GetFirstBuy()
	{
		if(!IsFirstBuyGet)
		{
			User.Me.AddSoulStone(firstBuyList[2].RewardID,firstBuyList[2].RewardNum);
			EquipmentInfo theequip = EquipmentManager.SharedInstance.AllEquipmentInfo[firstBuyList[3].RewardID].Copy();
			User.Me.AddNewEquipment(theequip);
			User.Me.AddGold(firstBuyList[0].RewardNum);
			DataAnalysisManager.SharedInstance.OnReward(firstBuyList[0].RewardNum,"首充奖励");
			User.Me.AddDiamond(firstBuyList[1].RewardNum);
			DataAnalysisManager.SharedInstance.OnRewardDiamond(firstBuyList[1].RewardNum,"首充奖励");
			
			SoulStoneInfo thesoulstone = SoulStoneManager.SharedInstance.AllSoulStoneList[firstBuyList[2].RewardID];
			string ts1 = "已获得" + thesoulstone.SoulStoneName + "x" + firstBuyList[2].RewardNum+"!";
			string ts2 = "已获得" + theequip.EquipentName + "x" +firstBuyList[3].RewardNum+"!";
			
			// The delays of 0.5, 1, 1.5 and 2.5 seconds make the four reward messages show one
			// after another.
			StartCoroutine(ShowRewardMessage(0.5f,ts1));
			StartCoroutine(ShowRewardMessage(1f,ts2));
			StartCoroutine(ShowRewardMessage(1.5f,"已获得钻石x" + firstBuyList[1].RewardNum+"!"));
			StartCoroutine(ShowRewardMessage(2.5f,"已获得金币x" + firstBuyList[0].RewardNum+"!"));
			
			// The flag is set before saving, so the saved key records the claim and any later call
			// grants nothing.
			IsFirstBuyGet = true;
			ServerDataManager.SharedInstance.SaveGameData();
		}
	}
	
	private IEnumerator ShowRewardMessage(float time1,string thestring)
	{
		yield return new WaitForSeconds(time1);
		MessageBox.SharedInstance.ShowShortMessage(thestring);
	}
	
	/// <summary>
	/// The format is GoldTimes,LifeTimes,IsFirstBuyGet, then one BuyTimes per package in list
	/// order. For example, "3,1,True,0,2" describes two packages. ResolveKey reads the same
	/// positions back.
	/// </summary>
	public string BuildSaveKey()
	{
		string purchasedatakey = string.Empty;
		
		purchasedatakey = GoldTimes.ToString()+","+LifeTimes.ToString()+","+IsFirstBuyGet.ToString();
		
		for(int i = 0; i < SharedInstance.PurchaseDiamondList.Count; i++)
		{
			purchasedatakey += ","+ SharedInstance.PurchaseDiamondList[i].BuyTimes.ToString();
		}
		
		return purchasedatakey;
	}
	
	/// <summary>
	/// Requires PurchaseDiamondList to be filled already and the key to have at least Count + 3
	/// fields; fields beyond that are ignored. bool.Parse accepts the "True" or "False" that
	/// BuildSaveKey writes.
	/// </summary>
	public void ResolveKey(string key)
	{
		string[] datas = key.Split(',');
		
		GoldTimes = FileHelper.ParseInt(datas[0]);
		LifeTimes = FileHelper.ParseInt(datas[1]);
		IsFirstBuyGet = bool.Parse(datas[2]);
		
		for(int i = 0; i < PurchaseDiamondList.Count; i++)
		{
			PurchaseDiamondList[i].SetBuyTimes(FileHelper.ParseInt(datas[i+3]));
		}
		
		// Runs after the buy counts are restored, so SetSumUpValue sees the loaded values.
		SuperActivityManager.SharedInstance.SetSumUpValue();
	}
	
	/// <summary>
	/// Only a new day resets anything here: the two counters go to zero, while the first-reward
	/// flag and the package buy counts stay.
	/// </summary>
	private void DetectIsAnotherDay()
	{
		if(ServerManager.SharedInstance.IsAnotherDay)
		{
			GoldTimes = 0;
			LifeTimes = 0;
		}
	}
	
	public void InitialDiamondPrice()
	{
		KiiObject obj = Kii.Bucket ("gameGeneralData").NewKiiObject("PurchaseDiamond");

		obj.Refresh( (refreshedObj, e) =>
		{
			// On failure a log line is the only effect, and IsPurchasePriceDownloaded stays false.
			if(e != null)
			{
				string s = "loadinfo failed : " +e;
				Debuger.Log(s);
			}
			else
			{
				DiamondPricestring = refreshedObj.GetString("PurchaseDiamond");
				
				// Records are separated by '#'. Each one holds seven comma fields: id, price,
				// diamondtocost, moneytocost, actualcost, firstbuydiamond, activitydiamond.
				string[] diamondLines = DiamondPricestring.Split('#');
				for(int i = 0; i < diamondLines.Length; i++)
				{
					string[] datas = diamondLines[i].Split(',');
					int id = FileHelper.ParseInt(datas[0]);
					double price = FileHelper.ParseDouble(datas[1]);
					double diamondtocost = FileHelper.ParseDouble(datas[2]);
					double moneytocost = FileHelper.ParseDouble(datas[3]);
					double actualcost = FileHelper.ParseDouble(datas[4]);
					int firstbuydiamond = FileHelper.ParseInt(datas[5]);
					int activitydiamond = FileHelper.ParseInt(datas[6]);
					
					PurchaseDiamondInfo thediamond = new PurchaseDiamondInfo(id,price,diamondtocost,moneytocost,actualcost,firstbuydiamond,activitydiamond);
					// Entries are appended in record order. StartToPay and CheckInServer index by
					// purchase ID minus one, so the record for ID n must come n-th.
					PurchaseDiamondList.Add(thediamond);
				}
				
			
				IsPurchasePriceDownloaded = true;
			}
		});
	}
	
	/// <summary>
	/// Stores the ID for the later payment steps and asks the SDK for the SIM card type; payment
	/// continues when StartToPay is called with that card type. isTest always returns false, so the
	/// direct StartToPay call below does not run.
	/// </summary>
	public void PurchaseDiamond(int purchaseID)
	{
		ServerManager.SharedInstance.WaitingForServerResponce();
		
		InPurchaseID = purchaseID;
		if(!isTest)
			SDKBridge.GetSimCardType(" ");
		if(isTest)
			StartToPay(string.Empty);
		Debuger.Log ("Start Purchase "+purchaseID);
	}
	
	public void StartToPay(string cardtype)
	{
		Debuger.Log ("支付阶段1");
		PurchaseDiamondList[InPurchaseID - 1].PurchaseDiamond(cardtype);
	}
	
	/// <summary>
	/// IDs up to 18 index the package list at ID - 1, IDs 19 and 20 both check in through
	/// MonthCardManager, and higher IDs do nothing.
	/// </summary>
	public void CheckInServer()
	{
		if(InPurchaseID <= 18)
			PurchaseDiamondList[InPurchaseID - 1].CheckinServer();
		else if(InPurchaseID == 19)
			MonthCardManager.SharedInstance.CheckinServer();
		else if(InPurchaseID == 20)
			MonthCardManager.SharedInstance.CheckinServer();
	}
	
	public void PurchaseDiamondSuccess()
	{
		PurchaseDiamondList[InPurchaseID-1].PurchaseDiamondSuccess();
	}
	
	public void SetPurchaseSimCard(string simcard)
	{
		SimCard = simcard;
	}
	
	public void SetBuyway(string buyway)
	{
		BuyWay = buyway;
	}
	
	public void SetID(string id)
	{
		UserID = id;
	}
	
	public void InitializeSMS()
	{
		KiiObject obj = Kii.Bucket ("gameGeneralData").NewKiiObject("useSMS");
		obj.Refresh( (refreshedObj, e) => 
		{
			if(e != null)
			{
				string s = "loadinfo failed : " +e;
				Debuger.Log(s);
			}
			else
			{
				string issmsOn = refreshedObj.GetString("isOn");
				// bool.Parse throws on anything other than a true or false text, and then
				// IsSMSDownloaded is never set.
				SMS = bool.Parse(issmsOn);
				IsSMSDownloaded = true;
			}
		});
	}
	
	/// <summary>
	/// Soul stone and equipment arrive as "id#count" strings. The list must be built in exactly
	/// this order because GetFirstBuy reads it by position.
	/// </summary>
	public void InitializeFirstBuy()
	{
		KiiObject obj = Kii.Bucket ("gift").NewKiiObject("firstBuy");
		obj.Refresh( (refreshedObj, e) =>
		{
			if(e != null)
			{
				string s = "loadinfo failed : " +e;
				Debuger.Log(s);
			}
			else
			{
				string goldString = refreshedObj.GetString("Gold");
				int goldnum = FileHelper.ParseInt(goldString);
				RewardInfo thereward = new RewardInfo(RewardType.GOLD,1,goldnum);
				firstBuyList.Add(thereward);
				
				string diamondstring = refreshedObj.GetString("Diamond");
				int diamondnum = FileHelper.ParseInt(diamondstring);
				RewardInfo thereward1 = new RewardInfo(RewardType.DIAMOND,1,diamondnum);
				firstBuyList.Add(thereward1);
				
				string soulstonestring = refreshedObj.GetString("SoulStone");
				string[] soulstoneinfo = soulstonestring.Split('#');
				int soulstonereonid = FileHelper.ParseInt(soulstoneinfo[0]);
				int soulstonenum = FileHelper.ParseInt(soulstoneinfo[1]);
				RewardInfo thereward2 = new RewardInfo(RewardType.SoulStone,soulstonereonid,soulstonenum);
				firstBuyList.Add(thereward2);
				
				string equipstring = refreshedObj.GetString("Equipment");
				string[] equipmentinfo = equipstring.Split('#');
				int equiprewardid = FileHelper.ParseInt(equipmentinfo[0]);
				int equipnum = FileHelper.ParseInt(equipmentinfo[1]);
				RewardInfo thereward3 = new RewardInfo(RewardType.Equipment,equiprewardid,equipnum);
				firstBuyList.Add(thereward3);
				
				IsFirstBuyDownloaded = true;
			}
		});
	}
	
	/// <summary>
	/// The three loads finish independently and each sets its own flag, so callers should wait on
	/// IsSMSDownloaded, IsPurchasePriceDownloaded and IsFirstBuyDownloaded rather than on call
	/// order.
	/// </summary>
	public void DownloadFromServer()
	{
		InitializeSMS();
		InitialDiamondPrice();
		InitializeFirstBuy();
	}
	
	public void SetInPurchaseID(int id)
	{
		InPurchaseID = id;
	}
}
