/*
 * Loads a level-to-experience table from a CSV text asset in the data asset bundle and converts
 * between a level plus progress and a total experience count. Each entry is the experience needed
 * to leave that level. ImportLevelUpData must run before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public static class LevelUpData 
{
    public static Dictionary<int, int> LevelUpTable = new Dictionary<int, int>();

    public static void ImportLevelUpData()
    {
        AssetBundle ab = WwwDataManager.instance.GetDataAssetBundle("text.data");

        TextAsset LevelUpText = (TextAsset)ab.LoadAsset(DataPath.LevelUpData, typeof(TextAsset));
        string[] Rows = FileHelper.ReadTextByRow(LevelUpText);

        // Rows 0 and 1 are skipped, and a repeated level makes Add throw.
        for (int i = 2; i < Rows.Length; i++)
        {
            string[] Colums = Rows[i].Split(',');

            int Level = FileHelper.ParseInt(Colums[0]);
            int Exp = FileHelper.ParseInt(Colums[1]);

            LevelUpTable.Add(Level, Exp);
        }
    }

    public static int GetTotalExp()
    {
        int exp = 0;

        // Sums levels 1 to CurrentLevel-1; with table {1:100, 2:200, 3:300}, level 3 and 50
        // progress give 100+200+50 = 350.
        for (int i = 1; i < User.Me.CurrentLevel; i++)
        {
            exp += LevelUpTable[i];
        }

        exp += User.Me.CurrentExp;

        return exp;
    }

    public static int GetLevelByTotalExp(int exp)
    {
        int tempExp = exp;
        int result = 1;

        // For 350 the loop goes 350→250 (level 2), then 250→50 (level 3), then stops since 50 <
        // 300, giving 3; walking past the last level throws KeyNotFoundException.
        while (tempExp >= LevelUpTable[result])
        {
            tempExp -= LevelUpTable[result];
            result++;
        }

        return result;
    }

    /// <summary>
    /// Same walk as GetLevelByTotalExp, but returns the leftover, so 350 gives 50.
    /// </summary>
    public static int GetRestExp(int totalExp)
    {
        int tempExp = totalExp;
        int restExp = 1;

        while (tempExp >= LevelUpTable[restExp])
        {
            tempExp -= LevelUpTable[restExp];
            restExp++;
        }

        return tempExp;
    }



}
