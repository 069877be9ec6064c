/*
 * Holds game-scene tuning values in static fields with built-in defaults, and overwrites them from
 * a text asset in the "text.data" bundle when ImportGameSceneSetting runs. Each row is split on
 * '=', and the text after the first '=' is parsed. Code that reads these fields before the import
 * sees the defaults; the damage levels default to zero.
 */
using UnityEngine;
using System;

public static class GameSceneSetting
{
    public static float ObstructsDamageLevel1;
    public static float ObstructsDamageLevel2;
    public static float ObstructsDamageLevel3;
    public static float GlobalGravity = 30f;
    public static float RunSpeed = 5.3f;
    public static float JumpHeight = 2f;
    public static float DoubleJumpHeight = 1.236f;
    public static float GravityMulti = 3.2f;
    public static int RebornPrice = 8;

    /// <summary>
    /// Rows are read by position, so the file needs at least nine rows in this order; the keys
    /// before '=' are ignored. A missing row or a row without '=' throws partway through, leaving
    /// the fields set so far already overwritten.
    /// </summary>
    public static void ImportGameSceneSetting()
    {
        AssetBundle gameSceneSettingHandle = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset gameSceneSettingFile = (TextAsset)gameSceneSettingHandle.LoadAsset(DataPath.GameSceneSetting, typeof(TextAsset));
        string[] gameSceneSettingContent = FileHelper.ReadTextByRow(gameSceneSettingFile);

        string[] obstructsClass = gameSceneSettingContent[0].Split('=');
        GlobalGravity = FileHelper.ParseFloat(obstructsClass[1]);

        obstructsClass = gameSceneSettingContent[1].Split('=');
        RunSpeed = FileHelper.ParseFloat(obstructsClass[1]);

        obstructsClass = gameSceneSettingContent[2].Split('=');
        JumpHeight = FileHelper.ParseFloat(obstructsClass[1]);

        obstructsClass = gameSceneSettingContent[3].Split('=');
        DoubleJumpHeight = FileHelper.ParseFloat(obstructsClass[1]);

        obstructsClass = gameSceneSettingContent[4].Split('=');
        GravityMulti = FileHelper.ParseFloat(obstructsClass[1]);

        obstructsClass = gameSceneSettingContent[5].Split('=');
        RebornPrice = FileHelper.ParseInt(obstructsClass[1]);

        obstructsClass = gameSceneSettingContent[6].Split('=');
        ObstructsDamageLevel1 = FileHelper.ParseFloat(obstructsClass[1]);

        obstructsClass = gameSceneSettingContent[7].Split('=');
        ObstructsDamageLevel2 = FileHelper.ParseFloat(obstructsClass[1]);

        obstructsClass = gameSceneSettingContent[8].Split('=');
        ObstructsDamageLevel3 = FileHelper.ParseFloat(obstructsClass[1]);

        // Copies the damage levels into ObstructsInfo so its copies match the imported values.
        ObstructsInfo.damageLevel1 = ObstructsDamageLevel1;
        ObstructsInfo.damageLevel2 = ObstructsDamageLevel2;
        ObstructsInfo.damageLevel3 = ObstructsDamageLevel3;


    }
}
