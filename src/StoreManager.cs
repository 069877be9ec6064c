/*
 * Runs the shop: four equipment slots and two soul stone slots, refilled at random from grade
 * pools that depend on the player's level. Free refreshes fall at 8, 12 and 18 o'clock server
 * time; DetectIsFreeRefreshAvailable, hooked to ServerManager's time event in Awake, compares the
 * current server time with the last refresh and calls RefreshAvailableItem and then
 * UpdateLastRefreshHour once a new slot has opened. Slot contents and refresh time are saved as
 * strings and restored through the Resolve and Set methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour {
	private static StoreManager instance;
	
	public static StoreManager SharedInstance{
		get{
			if(instance==null)
			{
				instance=GameObject.Find("StoreManager").GetComponent<StoreManager>();
			}
			return instance;
		}
	
	}

	public System.DateTime LastFreeRefreshTime{
		get;
		private set;
	}
	public EquipmentInfo[] CurrentStoreEquip{
		get; 
		private set;
	}

	public SoulStoneInfo[] CurrentStoreStone{
		get; 
		private set;
	}
	public double leftTimeToFreeRefresh{
		get;
		private set;
	}

	public int LastRefreshHour{           //记录最近一次的刷新时间点，配合下面的变量一起使用
		get;
		private set;
	}


	public bool IsStoreDataLoaded{
		get;
		private set;
	}
	public bool IsNewRefresh{             //是否是新的刷新了,主要是用于服务器判断，保证哪怕玩家换了一个时间段登陆也是ok的
		get;
		set;
	}
	
	// Use this for initialization
	void Awake () {
		CurrentStoreEquip=new EquipmentInfo[4];
		CurrentStoreStone=new SoulStoneInfo[2];
		LastFreeRefreshTime=System.DateTime.MinValue;
		LastRefreshHour=8;
		ServerManager.SharedInstance.TimeRelatedEvent+=DetectIsFreeRefreshAvailable;          //相当于实时监测
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	




	//更新LastRefreshHour
	public void UpdateLastRefreshHour()
	{
		int hour=ServerManager.SharedInstance.CurrentServerTime.Hour;
		// Hours 0 to 7 fall into the 0 bucket, before the first free refresh of the day.
		if(hour<8)
		{
			LastRefreshHour=0;
		}
		else if(hour>=8&&hour<12)
		{
			LastRefreshHour=8;
		}
		else if(hour>=12&&hour<18)
		{
			LastRefreshHour=12;
		}
		else 
		{
			LastRefreshHour=18;
		
		}
		// Every refresh is stamped with the server time and saved at once;
		// DetectIsFreeRefreshAvailable compares later checks against this stamp and bucket.
		IsNewRefresh=true;
		LastFreeRefreshTime=ServerManager.SharedInstance.CurrentServerTime;
		ServerDataManager.SharedInstance.SaveGameData();
	}


	//判断当前是否能进行免费刷新

	public void DetectIsFreeRefreshAvailable(){
		// DayOfYear ignores the year, so 31 December (day 365) against 1 January (day 1) gives 364
		// and takes the refresh branch.
		int daydiff=Mathf.Abs(ServerManager.SharedInstance.CurrentServerTime.DayOfYear-LastFreeRefreshTime.DayOfYear);
		int currenthour=ServerManager.SharedInstance.CurrentServerTime.Hour;
		if(daydiff>1)           //差一天以上的情况，直接刷新
		{
			//随机刷新商店
			RefreshAvailableItem();
			
			UpdateLastRefreshHour();
		}
		else if(daydiff==1)			//隔天的话，需要再判断Hour
		{
			// On the following day the first slot opens at 8:00; a check at 7:00 does nothing yet.
			if(currenthour>=8)
			{
				RefreshAvailableItem();
				UpdateLastRefreshHour();
			}
			
		}
		else  {                    //同一天，情况则多了
			// Example: a refresh at 13:00 sets the bucket to 12, so a check at 19:00 the same day
			// refreshes and moves it to 18, after which nothing more opens until the next day.
			switch(LastRefreshHour)
			{
			case 0:
				if(currenthour>=8)
				{
					RefreshAvailableItem();
					UpdateLastRefreshHour();
				}
				break;
			case 8:
				if(currenthour>=12)
				{
					RefreshAvailableItem();
					UpdateLastRefreshHour();
				}
				break;
			case 12:
				if(currenthour>=18)
				{
					RefreshAvailableItem();
					UpdateLastRefreshHour();
				}
				break;
			case 18:
				
				break;
			}
		}
		
	}

	//刷新所有可购买的物品
	public void RefreshAvailableItem(){
		//随机设立装备
		List<Grade> possibleGradesEquip=new List<Grade>();
		List<Grade> possibleGradesStone=new List<Grade>();
		// Pools by level: up to 20, equipment D/C and stones C/B; 21 to 40, B/C and B; 41 to 60,
		// B/A and S/A; above 60, B/A/S and S/A.
		if(User.Me.CurrentLevel<=20)
		{
			possibleGradesEquip.Add(Grade.D);
			possibleGradesEquip.Add(Grade.C);
			possibleGradesStone.Add(Grade.C);
			possibleGradesStone.Add(Grade.B);
		}
		else if(User.Me.CurrentLevel<=40)
		{
			possibleGradesEquip.Add(Grade.B);
			possibleGradesEquip.Add(Grade.C);
			possibleGradesStone.Add(Grade.B);
		}
		else if(User.Me.CurrentLevel<=60)
		{
			possibleGradesEquip.Add(Grade.B);
			possibleGradesEquip.Add(Grade.A);
			possibleGradesStone.Add(Grade.S);
			possibleGradesStone.Add(Grade.A);
		}
		else
		{
			possibleGradesEquip.Add(Grade.B);
			possibleGradesEquip.Add(Grade.A);
			possibleGradesEquip.Add(Grade.S);
			possibleGradesStone.Add(Grade.S);
			possibleGradesStone.Add(Grade.A);
		}

		// The refresh time is not stamped here; callers that count this as a free refresh follow
		// it with UpdateLastRefreshHour.
		SetEquipmentInfoByGrade(possibleGradesEquip,possibleGradesStone);

	}
	
	
	/// <summary>
	/// Marks a slot as bought by emptying it; an index past the last slot is ignored.
	/// </summary>
	public void OnSellEquip(int index){
		if(index<CurrentStoreEquip.Length)
		{
			CurrentStoreEquip[index]=null;
		}
	
	}
	public void OnSellStone(int index){
		if(index<CurrentStoreStone.Length)
		{
			CurrentStoreStone[index]=null;
		}
		
	}
	
	
	/// <summary>
	/// Empty slots are written as -1, e.g. "12,-1,30,7"; ResolveEquipData reads the same form back.
	/// </summary>
	public string BuildEquipString(){
		string str=string.Empty;
		for(int i=0;i<CurrentStoreEquip.Length;i++)
		{
			if(CurrentStoreEquip[i]==null)
			{
				str+="-1";
			}
			else
			{
				str+=CurrentStoreEquip[i].EquipmentID;
			}
			str+=",";
		}
		str=str.Substring(0,str.Length-1);
		return str;
	}
	public string BuildStoneString(){
		string str=string.Empty;
		for(int i=0;i<CurrentStoreStone.Length;i++)
		{
			if(CurrentStoreStone[i]==null)
			{
				str+="-1";
			}
			else
			{
				str+=CurrentStoreStone[i].SoulStoneID;
			}
			str+=",";
		}
		str=str.Substring(0,str.Length-1);
		return str;
	}
	public void ResolveEquipData(string equipDataKey){
		string[] allData=equipDataKey.Split(',');
		// Entry i fills slot i, so the string must not hold more entries than the four slots; each
		// equipment entry is copied from the catalogue.
		for(int i=0;i<allData.Length;i++)
		{
			int equipid=FileHelper.ParseInt(allData[i]);
			if(equipid==-1)
				CurrentStoreEquip[i]=null;
			else
				CurrentStoreEquip[i]=EquipmentManager.SharedInstance.AllEquipmentInfo[equipid].Copy();

		}
	}
	//解析string
	public void ResolveStoneData(string stoneDataKey){
		string[] allData=stoneDataKey.Split(',');
		// Stones are the shared objects held by SoulStoneManager, not copies.
		for(int i=0;i<allData.Length;i++)
		{
			int stoneid=FileHelper.ParseInt(allData[i]);
			if(stoneid==-1)
				CurrentStoreStone[i]=null;
			else
				CurrentStoreStone[i]=SoulStoneManager.SharedInstance.AllSoulStoneList[stoneid];

		}
	}
	

	
	public  void SetLastFreeRefreshTime(string key){
		// Parsed using the current culture's date format.
		LastFreeRefreshTime=System.DateTime.Parse(key);
	}
	public void SetLastRefreshHour(int hour){
		LastRefreshHour=hour;
	}
	
	/// <summary>
	/// Fills the shelves without touching LastRefreshHour or the refresh stamp.
	/// </summary>
	public void InitializeStoreInfo(){
		RefreshAvailableItem();
		
		IsStoreDataLoaded=true;
	}
	




	private void SetEquipmentInfoByGrade(List<Grade> equipGrades,List<Grade> stoneGrades){
		List<EquipmentInfo> allPossibleEquip=EquipmentManager.SharedInstance.GetEquipmentListByGrade(equipGrades);			//根据等级获得装备列表
		for(int i=0;i<CurrentStoreEquip.Length;i++)
		{
			// Picks with replacement, so two slots can show the same item; an empty pool makes
			// Random.Range return 0 and the indexing throw.
			int randomindex=Random.Range(0,allPossibleEquip.Count);						//随机获取装备
			CurrentStoreEquip[i]=allPossibleEquip[randomindex].Copy();
		}
		
		List<SoulStoneInfo> allPossibleSoul=SoulStoneManager.SharedInstance.GetSoulStoneListByGrade(stoneGrades);		//获取魂石列表
		for(int i=0;i<CurrentStoreStone.Length;i++)
		{
			int randomindex=Random.Range(0,allPossibleSoul.Count);
			CurrentStoreStone[i]=allPossibleSoul[randomindex];
		}
		
	}
}
