/*
 * Loads every pet row from a bundled table into AllPetInfo, keyed by pet id, and tracks which pet
 * is selected. SetFirstPetInfo is hooked to the server time event so that pet 1 is always unlocked
 * and selected. Save data is a comma-joined list of each PetInfo's '#'-separated key.
 * InitializeAllPetInfo must run before ResolveAllPetInfoData and SetFirstPetInfo, because both
 * index AllPetInfo by id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// 宠物的管理类.
/// </summary>
public class PetManager : MonoBehaviour{
	private static PetManager instance;

	public static PetManager SharedInstance
	{
		get
		{
            if (instance == null)
			{
				// Finds the scene object named "PetManager" on first access and caches its
				// component.
				instance = GameObject.Find("PetManager").GetComponent<PetManager>();
			}
			return instance;
		}
	}

	public Dictionary<int,PetInfo> AllPetInfo {
		get;
		private set;
	}

	/// <summary>
	/// 当前选择的宠物.
	/// </summary>
	/// <value>The current pet ID.</value>
	public int CurrentSelectPetID {
		get;
		private set;
	}
	public bool IsPetDataLoaded{
		get;
		private set;
	}

	/// <summary>
	/// 已经解锁的宠物数量.
	/// </summary>
	/// <value>The unlocked pet number.</value>
	public int UnlockedPetNumber{
		get{
			return GetUnlockedPetNumber();
		}
	}

	void Awake()
	{
		// Created in Awake so other components can add to or read the dictionary from their own
		// Start.
		AllPetInfo = new Dictionary<int, PetInfo>();
	}
	// Use this for initialization
	void Start () {
        // Runs on every server time event. After pet 1 is unlocked, each later call does nothing.
        ServerManager.SharedInstance.TimeRelatedEvent += SetFirstPetInfo;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InitializeAllPetInfo()
	{
        TextAsset petinfo = (TextAsset)WwwDataManager.instance.GetDataAssetBundle("text.data").LoadAsset(DataPath.PetInfoPath, typeof(TextAsset));
        string[] info = FileHelper.ReadTextByRow(petinfo);
		// Row 0 is skipped. Each later row must have at least 20 comma-separated fields, so a
		// comma inside a text field shifts every column after it. A repeated pet id throws on Add.
		for (int i = 1; i < info.Length; i++) {
			string line = info[i];
			string[] lineInfo = line.Split(',');
			int petid = FileHelper.ParseInt(lineInfo[0]);
			string petname = lineInfo[1];
			Grade petgrade = (Grade)(int)Enum.Parse(typeof(Grade),lineInfo[2]);
			int petmaxlevel = FileHelper.ParseInt(lineInfo[3]);
			string petintro = lineInfo[4];
            string petunlockintro = lineInfo[5];
			PetUnlockType petunlocktype = (PetUnlockType)(int)Enum.Parse(typeof(PetUnlockType),lineInfo[6]);
			double petunlcokdemendvalue = FileHelper.ParseDouble(lineInfo[7]);
			int ispetcostdiamond = FileHelper.ParseInt(lineInfo[8]);
			double petpurchasecost = FileHelper.ParseDouble(lineInfo[9]);
			double petlevelupbasecost = FileHelper.ParseDouble(lineInfo[10]);
			double petlevelupdeltacost = FileHelper.ParseDouble(lineInfo[11]);
			float petextrascorebase = FileHelper.ParseFloat(lineInfo[12]);
			float petextrascoredelta = FileHelper.ParseFloat(lineInfo[13]);
			string petskillintro = lineInfo[14];
			double petgathertimeneeded= FileHelper.ParseDouble(lineInfo[15]);
			float petgathersoulstonechance = FileHelper.ParseFloat(lineInfo[16]);
			string petgatherinfointro = lineInfo[17];
			string petsoulstonegrade = lineInfo[18];
			string petequipgrade = lineInfo[19];

			PetInfo petinfoMake = new PetInfo(petid,petname,petgrade,petmaxlevel,petintro,petunlockintro,petunlocktype,petunlcokdemendvalue,ispetcostdiamond,
			                              petpurchasecost,petlevelupbasecost,petlevelupdeltacost, petextrascorebase,petextrascoredelta,petskillintro,petgathertimeneeded,
			                              petgathersoulstonechance,petgatherinfointro,petsoulstonegrade,petequipgrade);
			
			AllPetInfo.Add(petid,petinfoMake);




		}

	}
    /// <summary>
    /// 设置初始伙伴.每次进入游戏执行一次.
    /// </summary>
    public void SetFirstPetInfo()
	{
        // Requires a pet with id 1 in the table, otherwise the lookup throws.
        if (!AllPetInfo[1].IsPetUnlocked)
        {
            AllPetInfo[1].UnlockFirstPet();

        }
	}

	/// <summary>
	/// 设置当前被选择的宠物.
	/// </summary>
	/// <param name="petID">Pet ID.</param>
	public void SelectPet(int petID)
	{
		CurrentSelectPetID = petID;
	}
	/// <summary>
	/// 判断所有宠物是否已经符合可解锁条件
	/// </summary>
	public void TrySetAvailable()
	{
		// Pets that are already available stay available, because PetInfo.TrySetAvailable never
		// clears the flag.
		foreach (var item in AllPetInfo) {
            
			item.Value.TrySetAvailable();
		}
	}
	private int GetUnlockedPetNumber()
	{
		int unlockPetNum = 0;
		foreach (var petinfo in AllPetInfo)
		{
			
			if (petinfo.Value.IsPetUnlocked)
			{
				unlockPetNum++;
			}
		}
		return unlockPetNum;
	}
	#region SaveKey
	/// <summary>
	///生成宠物信息的存储字符串.
	/// </summary>
	/// <returns>The all pet info save key.</returns>
    public string BuildAllPetInfoSaveKey()
    {
        string keystr = string.Empty;
        foreach (KeyValuePair<int, PetInfo> pair in AllPetInfo)
        {
            PetInfo petinfo = pair.Value;
            keystr += petinfo.BuildSaveKey();
            keystr += ",";
        }

		// Drops the trailing comma: two pets give "k1,k2". With no pets the string is empty and
		// Substring(0, -1) throws, so at least one pet must be loaded.
		return keystr.Substring(0, keystr.Length - 1);
    }
	/// <summary>
	///通过读档解析宠物信息.
	/// </summary>
	/// <param name="key">Key.</param>
    public void ResolveAllPetInfoData(string key)
    {
        string[] keys = key.Split(',');
        for (int i = 0; i < keys.Length; i++)
        {
            string[] petdata = keys[i].Split('#');
            int petid = FileHelper.ParseInt(petdata[0]);
            // Every id in the save must exist in the loaded table, otherwise the lookup throws and
            // the remaining pets are not restored.
            AllPetInfo[petid].ResolveKey(petdata);

        }
    }
	#endregion
    /// <summary>
    /// 宠物信息读档完成.
    /// </summary>
    public void  InitializeDataInServer()
    {
        // Saves the merged state first, then raises the flag that tells other code pet data is
        // ready.
        ServerDataManager.SharedInstance.SaveGameData();
        IsPetDataLoaded = true;
    }

}
