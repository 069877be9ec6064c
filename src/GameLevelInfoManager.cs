/*
 * Loads level info from a comma-separated text asset in the "text.data" asset bundle into a
 * dictionary keyed by level ID, and serves lookups by ID. Initialize must run before
 * GetGameLevelInfoByID or AllLevelInfos is used, because the dictionary is only created there.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLevelInfoManager : MonoBehaviour
{
    private static GameLevelInfoManager instance;

    public static GameLevelInfoManager SharedInstance
    {
        get
        {
            // Only while nothing is cached, it looks up a scene object named
            // "GameLevelInfoManager" and caches its component.
            if (instance == null)
            {
                instance = GameObject.Find("GameLevelInfoManager").GetComponent<GameLevelInfoManager>();
            }
            return instance;
        }
    }

    public Dictionary<int, GameLevelInfo> AllLevelInfos { get; private set; }

    public void Initialize()
    {
        AllLevelInfos = new Dictionary<int, GameLevelInfo>();
        AssetBundle myLoadedAssetBundle = WwwDataManager.instance.GetDataAssetBundle("text.data");
        TextAsset gameLevelInfoAsset = myLoadedAssetBundle.LoadAsset(DataPath.GameLevelInfoPath, typeof(TextAsset)) as TextAsset;
        var gameLevelInfoRows = FileHelper.ReadTextByRow(gameLevelInfoAsset);
        // Starts at row 2, skipping the first two rows; every later row must hold the ID, XML name
        // and scene type in columns 0 to 2.
        for (int i = 2; i < gameLevelInfoRows.Length; i = i + 1)
        {
            var rowArray = gameLevelInfoRows[i].Split(',');
            var levelID = FileHelper.ParseInt(rowArray[0]);
            var levelXmlName = rowArray[1];
            var levelSceneType = rowArray[2];
            GameLevelInfo gli = new GameLevelInfo(levelID, levelXmlName, levelSceneType);
            // Dictionary.Add throws on a duplicate level ID.
            AllLevelInfos.Add(gli.LevelID, gli);
        }
    }

    public GameLevelInfo GetGameLevelInfoByID(int levelID)
    {
        // An unknown ID throws KeyNotFoundException.
        return AllLevelInfos[levelID];
    }
}
