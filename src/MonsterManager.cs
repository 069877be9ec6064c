/*
 * Holds the monster table keyed by monster id, built from a comma-separated text asset in the
 * text.data bundle. Awake creates the empty dictionary and InitializeAllMonsterInfo parses the
 * rows into MonsterInfo objects. GetMonsterInfoByID serves lookups and returns null for ids it
 * does not hold.
 */
using UnityEngine;
using System.Collections.Generic;


public class MonsterManager : MonoBehaviour
{
    private static MonsterManager instance;

    public static MonsterManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("MonsterManager").GetComponent<MonsterManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Created in Awake, so InitializeAllMonsterInfo and lookups must come after Awake; only
    /// InitializeAllMonsterInfo fills it.
    /// </summary>
    public Dictionary<int, MonsterInfo> AllMonsterInfo { get; private set; } 


    void Awake()
    {
        AllMonsterInfo = new Dictionary<int, MonsterInfo>();
       
    }

    // Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public MonsterInfo GetMonsterInfoByID(int monsterID)
    {
        if (AllMonsterInfo.ContainsKey(monsterID))
        {
            return AllMonsterInfo[monsterID];
        }
        else
        {
            return null;
        }
        
    }

    /// <summary>
    /// 初始化配置到Dictionary中 ,暂时用这个方法读取文件构建字典数据结构
    /// </summary>
    public void InitializeAllMonsterInfo()
    {
        AssetBundle dataAssetBundle = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset monsterInfoTextAsset =
            (TextAsset)dataAssetBundle.LoadAsset(DataPath.MonsterInfoPath, typeof(TextAsset));
        string[] rows = FileHelper.ReadTextByRow(monsterInfoTextAsset);
        // Starts at 1 to skip the header row. Each row needs at least 12 fields in this order:
        // name, id, hp base, hp delta, damage base, damage delta, attack interval, treasure rate,
        // fight power, score, skill value, skill trigger hp. The constructor takes fight power
        // before treasure rate, hence the reordered arguments.
        for (int i = 1; i < rows.Length; i++)
        {
            string onerow = rows[i];
            string[] value = onerow.Split(new char[] { ',' });
            string monstername = value[0];
            int monsterid = FileHelper.ParseInt(value[1]);
            double hpbase = FileHelper.ParseDouble(value[2]);
            double hpdelta = FileHelper.ParseDouble(value[3]);
            double damagebase = FileHelper.ParseDouble(value[4]);
            double damagedelta = FileHelper.ParseDouble(value[5]);
            double atkinerval = FileHelper.ParseDouble(value[6]);
            double treasurerate = FileHelper.ParseDouble(value[7]);
            double fightpower = FileHelper.ParseDouble(value[8]);
            double monsterscore = FileHelper.ParseDouble(value[9]);
            float monsterskillvalue = FileHelper.ParseFloat(value[10]);
            float hptotriggerskill = FileHelper.ParseFloat(value[11]);

            MonsterInfo monsterInfo = new MonsterInfo(monsterid, monstername, hpbase, hpdelta, damagebase, damagedelta,
                atkinerval, fightpower, treasurerate, monsterscore, monsterskillvalue, hptotriggerskill);

            // Dictionary.Add throws on a repeated id, so each id may appear only once and a second
            // run without clearing the dictionary fails.
            AllMonsterInfo.Add(monsterid, monsterInfo);
        }
    }
   
}
