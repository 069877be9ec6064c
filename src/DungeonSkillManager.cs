/*
 * Keeps dungeon skills in a dictionary keyed by skill ID. Awake creates it empty,
 * InitializeAllDungeonSkillInfo fills it from the DungeonSkillInfo table, and
 * GetDungeonSkillInfoByID reads it. Lookups before initialization or for unknown IDs return null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DungeonSkillManager : MonoBehaviour
{
    public Dictionary<int, DungeonSkillInfo> AllDungeonSkillInfo { get; private set; }

    private static DungeonSkillManager instance;

    public static DungeonSkillManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("DungeonSkillManager").GetComponent<DungeonSkillManager>();
            }

            return instance;
        }
    }

    // Use this for initialization
    void Awake() {
        // Created here, so InitializeAllDungeonSkillInfo must not run before Awake or it hits a
        // null dictionary.
        AllDungeonSkillInfo = new Dictionary<int, DungeonSkillInfo>();
    }

    void Start () 
    {
    }
    
    void Update () 
    {
    
    }

    public DungeonSkillInfo GetDungeonSkillInfoByID(int skillID)
    {
        if (AllDungeonSkillInfo.ContainsKey(skillID))
        {
            return AllDungeonSkillInfo[skillID];
        }
        return null;
    }

    public void InitializeAllDungeonSkillInfo()
    {
        var textAsset =
            (TextAsset)WwwDataManager.instance.GetDataAssetBundle("text.data").LoadAsset(DataPath.DungeonSkillInfoPath, typeof(TextAsset));
        var rows = FileHelper.ReadTextByRow(textAsset);

        // Rows 0 and 1 are headers; column 0 of each row is ignored, and columns 1 to 7 fill the
        // constructor in order.
        for (var i = 2; i < rows.Length; i++)
        {
            var rowStr = rows[i];

            var strArray = rowStr.Split(',');
            var skillID = FileHelper.ParseInt(strArray[1]);
            var skillName = strArray[2];
            var skillIntro = strArray[3];
            var skillEffectIntro = strArray[4];
            var skillCD = FileHelper.ParseDouble(strArray[5]);
            var skillLastTime = FileHelper.ParseDouble(strArray[6]);
            var skillValue = FileHelper.ParseDouble(strArray[7]);

            var skillInfo = new DungeonSkillInfo(skillID, skillName, skillIntro, skillEffectIntro, skillCD, skillLastTime, skillValue);
            // Add throws on a repeated skill ID, including when the table is loaded a second time.
            AllDungeonSkillInfo.Add(skillID, skillInfo);
        }
    }
}
