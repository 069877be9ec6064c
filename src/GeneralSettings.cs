/*
 * Holds global game settings as static fields loaded from text assets in the "text.data" bundle.
 * ImportGeneralSettings reads the GeneralSettings table by fixed row index, parsing key=value rows
 * into scalars and a#b rows into AllStarPresentInfo. It then calls the two shop imports, which
 * fill ShopBuyGoldInfo and ShopBuyMedalInfo from comma-separated tables. The fields keep their
 * defaults until the import runs, and the dictionaries are never cleared, so a second import
 * throws on the first repeated key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GeneralSettings
{
    //游戏版本号
    public static string VersionID = "2.0";
    
    public static double IniGold;//初始金币数
    public static double IniDiamond;//初始钻石数
    
    public static int IniMedal;//初始勋章
    public static double MedalRecoverInterval;//获得一个勋章的时间周期
    
    public static int EndlessUnlockLeve;//无尽模式解锁关卡
    public static int ArenaUnlockLevel;//竞技场解锁关卡
    
    public static float WipeBonusRate;//扫荡比例

    public static double StoreRefreshPrice;//商店刷新一次的价格
    
    public static int ContestUnlockLevel;//擂台解锁关卡

    public static int PresentSoulStoneNumber;//赠送好友的友情点数
    
    public static float HeroLevelUpPriceMagnitude;//勇士升级的基础价格量级

    //全三星通关给与的钻石赠送表
    public static Dictionary<int, int> AllStarPresentInfo = new Dictionary<int, int>();

    /// <summary>
    /// Keyed by column 0 of each shop table row, with columns 1 and 2 stored as x and y.
    /// </summary>
    public static Dictionary<int, Vector2> ShopBuyGoldInfo = new Dictionary<int, Vector2>();
    public static Dictionary<int, Vector2> ShopBuyMedalInfo = new Dictionary<int, Vector2>();

    public static float SilverCoinValue;//银币价值
    public static float GoldenCoinValue;//金币价值
    
    public static float CoinStorageValue;//同一轮出现银币的价值

    public static void ImportGeneralSettings()
    {
        // A row's position is its meaning: adding or removing a row shifts every later setting,
        // and a table with too few rows throws IndexOutOfRangeException.
        var textAsset = (TextAsset) WwwDataManager.instance.GetDataAssetBundle("text.data").LoadAsset(DataPath.GeneralSettings, typeof (TextAsset));
        var rows = FileHelper.ReadTextByRow(textAsset);

        // Splitting on '=' takes the text after the first '=' and before any second one, e.g. a
        // row "a=1500" gives strArray[1] "1500", so IniGold becomes 1500.
        var strArray = rows[0].Split('=');
        IniGold = FileHelper.ParseDouble(strArray[1]);
        strArray = rows[1].Split('=');
        IniDiamond = FileHelper.ParseDouble(strArray[1]);
        strArray = rows[2].Split('=');
        IniMedal = FileHelper.ParseInt(strArray[1]);
        strArray = rows[3].Split('=');
        MedalRecoverInterval = FileHelper.ParseDouble(strArray[1]);
        strArray = rows[4].Split('=');
        EndlessUnlockLeve = FileHelper.ParseInt(strArray[1]);
        strArray = rows[5].Split('=');
        ArenaUnlockLevel = FileHelper.ParseInt(strArray[1]);
        strArray = rows[6].Split('=');
        WipeBonusRate = FileHelper.ParseFloat(strArray[1]);
        strArray = rows[7].Split('=');
        StoreRefreshPrice = FileHelper.ParseDouble(strArray[1]);
        strArray = rows[8].Split('=');
        ContestUnlockLevel = FileHelper.ParseInt(strArray[1]);
        strArray = rows[9].Split('=');
        PresentSoulStoneNumber = FileHelper.ParseInt(strArray[1]);

        strArray = rows[10].Split('#');
        // Dictionary.Add throws ArgumentException if two of these rows share the same first
        // number.
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));
        strArray = rows[11].Split('#');
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));
        strArray = rows[12].Split('#');
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));
        strArray = rows[13].Split('#');
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));
        strArray = rows[14].Split('#');
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));
        strArray = rows[15].Split('#');
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));
        strArray = rows[16].Split('#');
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));
        strArray = rows[17].Split('#');
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));
        strArray = rows[18].Split('#');
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));
        strArray = rows[19].Split('#');
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));
        strArray = rows[20].Split('#');
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));
        strArray = rows[21].Split('#');
        AllStarPresentInfo.Add(FileHelper.ParseInt(strArray[0]), FileHelper.ParseInt(strArray[1]));

        strArray = rows[22].Split('=');
        HeroLevelUpPriceMagnitude = FileHelper.ParseFloat(strArray[1]);

        // Row 23 is not read; the coin values come from rows 24 to 26.
        strArray = rows[24].Split('=');
        SilverCoinValue = FileHelper.ParseFloat(strArray[1]);

        strArray = rows[25].Split('=');
        GoldenCoinValue = FileHelper.ParseFloat(strArray[1]);

        strArray = rows[26].Split('=');
        CoinStorageValue = FileHelper.ParseFloat(strArray[1]);


        // The shop tables load only after every setting above has parsed, since an exception
        // earlier stops the method before these calls.
        ImportShopGoldExchangeInfo();
        ImportShopMedalExchangeInfo();
    }

    public static void ImportShopGoldExchangeInfo()
    {
        var textAsset =
            (TextAsset) WwwDataManager.instance.GetDataAssetBundle("text.data").LoadAsset(DataPath.ShopGoldExchangeInfoPath, typeof (TextAsset));
        var rows = FileHelper.ReadTextByRow(textAsset);

        // Starts at index 2, so the first two rows are treated as headers and never parsed.
        for (var i = 2; i < rows.Length; i++)
        {
            var rowStr = rows[i];
            var strArray = rowStr.Split(',');
            var buyTimes = FileHelper.ParseInt(strArray[0]);
            var buyInfo = new Vector2();
            buyInfo.x = FileHelper.ParseFloat(strArray[1]);
            buyInfo.y = FileHelper.ParseFloat(strArray[2]);
            // A repeated buyTimes value throws on Add.
            ShopBuyGoldInfo.Add(buyTimes, buyInfo);
        }
    }

    public static void ImportShopMedalExchangeInfo()
    {
        var textAsset =
            (TextAsset) WwwDataManager.instance.GetDataAssetBundle("text.data").LoadAsset(DataPath.ShopMedalExchangeInfoPath, typeof (TextAsset));
        var rows = FileHelper.ReadTextByRow(textAsset);

        for (var i = 2; i < rows.Length; i++)
        {
            var rowStr = rows[i];
            var strArray = rowStr.Split(',');
            var buyTimes = FileHelper.ParseInt(strArray[0]);
            var buyInfo = new Vector2();
            buyInfo.x = FileHelper.ParseFloat(strArray[1]);
            buyInfo.y = FileHelper.ParseFloat(strArray[2]);
            // Uses the same layout and header skip as the gold table.
            ShopBuyMedalInfo.Add(buyTimes, buyInfo);
        }
    }
}
