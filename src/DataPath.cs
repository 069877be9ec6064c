/// <summary>
/// Central list of text asset names. DungeonSkillManager and GeneralSettings pass fields such as
/// DungeonSkillInfoPath, GeneralSettings, ShopGoldExchangeInfoPath and ShopMedalExchangeInfoPath to
/// LoadAsset on the "text.data" bundle. A value must equal the asset's name in the bundle exactly.
/// Several field names differ from their values, e.g. LevelUpData holds "LevelUpTable" and
/// DialogInfoPath holds "DialogsInfo", so match assets by value, not by field name. The fields are
/// mutable statics rather than constants, so reassigning one at runtime changes what every later
/// load requests.
/// </summary>
public static class DataPath
{

    public static string EquipmentInfoPath = "EquipmentInfo";
    public static string DragonInfoPath = "DragonInfo";
    public static string HeroInfoPath = "HeroInfo";
    public static string MonsterInfoPath = "MonsterInfo";
    public static string GeneralSettings = "GeneralSettings";
    public static string GameSceneSetting = "GameSceneSetting";
    public static string PetInfoPath = "PetInfo";
    public static string SkillInfoPath = "SkillInfo";
    public static string ArtifactInfoPath = "ArtifactInfo";
    public static string StageInfoPath = "StageInfo";
    public static string EndlessModeBonusItem = "EndlessModeBonusItem";
    public static string RandomChestItem = "RandomChestItem";
    public static string TutorialInfoPath = "TutorialInfo";
    public static string DialogInfoPath = "DialogsInfo";
    public static string GameLevelInfoPath = "GameLevelInfo";
    public static string MainTaskInfoPath = "MainTask";
    public static string DailyTaskInfoPath = "DailyTask";
    public static string LevelUpData = "LevelUpTable";
    public static string DailyRegisterInfoPath = "DailyRegisterInfo";
    public static string EndlessMapInfoPath = "EndlessMapInfo";
    public static string EndlessBonusInfoPath = "EndlessBonusInfo";
    public static string EndlessRankupBonusInfoPath = "EndlessRankupInfo";
    public static string EndlessModeTaskInfoPath = "EndlessModeTaskInfo";

    public static string ShopGoldExchangeInfoPath = "ShopGoldExchangeInfo";
    public static string ShopMedalExchangeInfoPath = "ShopMedalExchangeInfo";

    public static string LendHeroPriceTablePath = "LendHeroPriceTable";

    public static string RandomNameInfoPath = "RandomNameInfo";

    public static string SevenDayInfoPath = "SevendayInfo";

    public static string ForbiddenNameInfoPath = "ForbiddenNamesInfo";

    public static string DungeonMonsterInfoPath = "DungeonMonsterInfo";
    public static string DungeonSkillInfoPath = "DungeonSkillInfo";
    public static string DungeonStageInfoPath = "DungeonStageInfo";

    public static string ChestProbability = "ChestProbability";

    public static string DevelopFund = "DevelopFund";
    public static string DiamondSumUp = "DiamondSumUp";

    public static string LifeToDiamond = "LifeToDiamond";
}
