/*
 * Holds one artifact's table data and its saved progress, which is a level and a count of
 * collected debris. Unlock and LevelUp spend debris through AddPieces and then raise the level,
 * and each change saves game data. The constructor registers the artifact with its owner hero, so
 * hero data must exist first. BuildSaveKey and ResolveKey turn the level and debris count into
 * "level#count" and back.
 */
using UnityEngine;

public class ArtifactInfo {

    public ArtifactInfo(int id,string artifactName, int ownerID, int createValue, int upgradeBase, int upgradeDelta
                        , string des, double baseValue, double deltaValue, string skillName)
    {
        ArtifactID = id;
		ArtifactName = artifactName;
        OwnerID = ownerID;
        CreateDebrisNeeded = createValue;
        UpgradeBaseDebrisNeeded = upgradeBase;
        UpgradeDeltaDebrisNeeded = upgradeDelta;
        SkillDescription = des;
        CurrentLevel = 0;
        CurrentValue = 0;
        SkillBaseValue = baseValue;
        SkillDeltaValue = deltaValue;
        SkillName = skillName;
        
        HeroManager.SharedInstance.AllHeroInfo[ownerID].SetArtifactInfo(this);
    }

    public int ArtifactID { get; private set; }
	public string ArtifactName{get;private set;}
    public int CurrentValue { get; private set; }           //Debris number
    public int CurrentLevel { get; private set; }

    //BaseValue is for upgrade , unlock value is:CreateValue
    public int CreateDebrisNeeded { get; private set; }
    public int UpgradeBaseDebrisNeeded { get; private set; }
    public int UpgradeDeltaDebrisNeeded { get; private set; }

    public string SkillName { get; private set; }
    public string SkillDescription { get; private set; }
    public double SkillBaseValue { get; private set; }
    public double SkillDeltaValue { get; private set; }
    /// <summary>
    /// Level 1 gives the base value, and each level above adds one delta, so base 5 and delta 2 at
    /// level 4 give 5 + 3*2 = 11.
    /// </summary>
    public double SkillCurrentValue
    {
        get
        {
            return SkillBaseValue + (CurrentLevel - 1) * SkillDeltaValue;
        }
    }

    public int OwnerID { get; private set; }

    public bool IsUnlocked
    {
        get
        {
            return CurrentLevel != 0;
        }
    }

    /// <summary>
    /// Debris cost of the next level: the base at level 1, plus one delta for each level above it.
    /// For example, base 10 and delta 5 at level 3 need 20.
    /// </summary>
    public int CurrentUpgradeNeedValue
    {
        get
        {
            return UpgradeBaseDebrisNeeded + (CurrentLevel - 1) * UpgradeDeltaDebrisNeeded;
        }
    }

    public void LevelUp()
    {
        if (CurrentValue >= CurrentUpgradeNeedValue)
        {
            // The cost is read before CurrentLevel rises, because the cost depends on the level.
            this.AddPieces(-CurrentUpgradeNeedValue);
            CurrentLevel += 1;
            ServerDataManager.SharedInstance.SaveGameData();
        }
        else
        {
            MessageBox.SharedInstance.ShowShortMessage("碎片不足");
        }
    }

    /// <summary>
    /// Takes level 0 to 1 by spending CreateDebrisNeeded; with too few debris it only shows a short
    /// message.
    /// </summary>
    public void Unlock()
    {
        if (CurrentValue >= CreateDebrisNeeded)
        {
            this.AddPieces(-CreateDebrisNeeded);
            CurrentLevel += 1;
            GameSoundManager.SharedInstance.GetSound("ArtifactUnlock").Play();
            ServerDataManager.SharedInstance.SaveGameData();
        }
        else
        {
            MessageBox.SharedInstance.ShowShortMessage("碎片不足");
        }
    }

    public void AddPieces(int number)
    {
        CurrentValue += number;
        ServerDataManager.SharedInstance.SaveGameData();
    }

    //----sotrage-----
    public string BuildSaveKey()
    {
        return (CurrentLevel.ToString() + "#" + CurrentValue.ToString());
    }

    /// <summary>
    /// Expects the "level#count" form made by BuildSaveKey, so "2#15" restores level 2 with 15
    /// debris.
    /// </summary>
    public void ResolveKey(string key)
    {
        string[] str = key.Split('#');
        CurrentLevel = FileHelper.ParseInt(str[0]);
        CurrentValue = FileHelper.ParseInt(str[1]);
    }

}
