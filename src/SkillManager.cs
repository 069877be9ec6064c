/*
 * Loads the skill table from the text.data asset bundle into a dictionary keyed by skill ID and
 * serves lookups from it. The dictionary is created in Awake, so InitializeAllSkillInfo must run
 * after that; each SkillInfo binds itself to its owner hero, so hero data must be loaded first.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillManager : MonoBehaviour {
    private static SkillManager instance;
    public static SkillManager SharedInstance
    {
        get
        {
            if (instance == null)
                instance = GameObject.Find("SkillManager").GetComponent<SkillManager>();
            return instance;
        }
    }
    public Dictionary<int, SkillInfo> AllSkillInfo { get; private set; }
    
    void Awake()
    {
        AllSkillInfo = new Dictionary<int, SkillInfo>();
    }

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public SkillInfo GetSkillInfoByID(int skillID)
    {
        // Returns null for an unknown ID instead of throwing.
        if (AllSkillInfo.ContainsKey(skillID))
            return AllSkillInfo[skillID];
        return null;
    }

    public void InitializeAllSkillInfo()
    {
        AssetBundle ab = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset textAsset = (TextAsset)ab.LoadAsset(DataPath.SkillInfoPath, typeof(TextAsset));
        string[] flatcmds = FileHelper.ReadTextByRow(textAsset);
        // Starts at 1 to skip the header row.
        for (int i = 1; i < flatcmds.Length; ++i)
        {
            string flatcmd = flatcmds[i];
            // Eleven comma-separated columns are read by position, so no field, the name and intro
            // included, may contain a comma.
            string[] cmds = flatcmd.Split(',');

            int skillID = FileHelper.ParseInt(cmds[0]);
            string skillName = cmds[1];
            int ownerID = FileHelper.ParseInt(cmds[2]);
            string skillIntro = cmds[3];
            // Enum.Parse throws when the column is neither a SkillType name nor a number.
            SkillType type = (SkillType)(System.Enum.Parse(typeof(SkillType), cmds[4]));
            double skillbaseCD = FileHelper.ParseDouble(cmds[5]);
            double skilldeltaCD = FileHelper.ParseDouble(cmds[6]);
            double skillbasevalue = FileHelper.ParseDouble(cmds[7]);
            double skilldeltavalue = FileHelper.ParseDouble(cmds[8]);
            int isawakeskill = FileHelper.ParseInt(cmds[9]);
            string skillDeltaType = cmds[10];

            SkillInfo _skillinfo = new SkillInfo(skillID, skillName,ownerID,skillIntro,type,skillbaseCD,
                skilldeltaCD,skillbasevalue,skilldeltavalue, isawakeskill, skillDeltaType);

            // Add throws on a duplicate skill ID, so each ID may appear once in the table and the
            // table is loaded once per dictionary.
            AllSkillInfo.Add(skillID, _skillinfo);
        }
    }
}
