/*
 * Scene component that loads every artifact from the artifact table and keeps them in table order.
 * Hero data must be initialized before InitializeAllArtifact, because each ArtifactInfo registers
 * with its owner hero. The whole list's progress is saved as one comma-joined string of
 * per-artifact keys and restored by position, so the loading order must match the order at save
 * time.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtifactManager : MonoBehaviour {

    static ArtifactManager instance;
    
    /// <summary>
    /// Found lazily by the scene object name "ArtifactManager" and cached after the first lookup.
    /// </summary>
    public static ArtifactManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("ArtifactManager").GetComponent<ArtifactManager>();
            }
            return instance;
        }
    }
    

    public List<ArtifactInfo> ArtifactList { get; private set; }
    public bool IsArtifactDataLoaded { get; private set; }       //确认神器数据是否从服务器载入
	public int UnlockedArtifactNumber
    {
        get{
			return GetUnlockedArtifactNumber();
		}
    }
   
    /// <summary>
    /// The list is created in Awake, so lookups and counts work on an empty list before the table
    /// loads.
    /// </summary>
    void Awake()
    {
        ArtifactList = new List<ArtifactInfo>();
    }

	// Use this for initialization
	void Start () {

    }
    
    // Update is called once per frame
    void Update () {
	}

    //初始化神器资料
    public void InitializeAllArtifact()
    {
        if (!HeroManager.SharedInstance.IsInitialized)
        {
            Debuger.LogError("必须先初始化英雄再初始化神器");
            return;
        }
        
        AssetBundle textAb = WwwDataManager.instance.GetDataAssetBundle("text.data");
		TextAsset ta = (TextAsset)textAb.LoadAsset(DataPath.ArtifactInfoPath,typeof(TextAsset));
        string[] rowData = FileHelper.ReadTextByRow(ta);
		// Rows 0 and 1 are skipped. Each later row holds ten comma-separated columns: id, name,
		// owner id, create cost, upgrade base, upgrade delta, description, skill base, skill
		// delta, skill name.
		for (int i = 2; i < rowData.Length; i++)		
		{
			string rowString = rowData[i];
            string[] rowContent = rowString.Split(',');
            
            int artifactID = FileHelper.ParseInt(rowContent[0]);
			string artifactName = rowContent[1];
            int ownerID = FileHelper.ParseInt(rowContent[2]);
            int createDebrisNeeded = FileHelper.ParseInt(rowContent[3]);
            int upgradeBase = FileHelper.ParseInt(rowContent[4]);
            int upgradeDelta = FileHelper.ParseInt(rowContent[5]);
            string skillDes = rowContent[6];
            double skillBase = FileHelper.ParseDouble(rowContent[7]);
            double skillDelta = FileHelper.ParseDouble(rowContent[8]);
            string skillName = rowContent[9];

            ArtifactInfo info = new ArtifactInfo(artifactID, artifactName,ownerID, createDebrisNeeded, upgradeBase, upgradeDelta
                                                    , skillDes, skillBase, skillDelta, skillName);
            this.ArtifactList.Add(info);
		}
	}
	
	/// <summary>
	/// Linear search by ID; returns null when no artifact matches.
	/// </summary>
	public ArtifactInfo GetArtifactInfoByID(int id)
	{
		foreach(ArtifactInfo ai in this.ArtifactList)
		{
			if(ai.ArtifactID == id)
			{
				return ai;
			}
		}
		return null;
	}

    int GetUnlockedArtifactNumber()
    {
        int total = 0;
        foreach (ArtifactInfo ai in ArtifactList)
        {
            if (ai.IsUnlocked)
            {
                total++;
            }
        }
        return total;
    }

    //--------save-------
    public string BuildSaveKey()
    {
        // Joins the per-artifact keys with commas and then drops the trailing comma, so two
        // artifacts give a string like "1#3,0#8".
        string key = string.Empty;
        foreach(ArtifactInfo ai in this.ArtifactList)
        {
            key += ai.BuildSaveKey() + ",";
        }
        return key.Substring(0, key.Length - 1);
    }

    /// <summary>
    /// Entry i goes to ArtifactList[i], so the list must already be loaded in the same order as
    /// when the key was built.
    /// </summary>
    public void ResolveKeyData(string key)
    {
        string[] str = key.Split(',');
        for (int i = 0; i < str.Length; i++)
        {
            this.ArtifactList[i].ResolveKey(str[i]);
        }
    }
}
