/// <summary>
/// Holds one level's row data: a numeric ID, an XML name and a scene type parsed from text. Only
/// the exact strings "Forest", "Castle", "Desert" and "SeaSide" match (case matters); any other
/// string leaves LevelSceneType at SceneType's default value.
/// </summary>
public class GameLevelInfo
{
    public GameLevelInfo(int levelID, string xmlName, string sceneType)
    {
        LevelID = levelID;
        LevelXmlName = xmlName;
        switch (sceneType)
        {
            case "Forest":
                LevelSceneType = SceneType.Forest;
                break;
            case "Castle":
                LevelSceneType = SceneType.Castle;
                break;
            case "Desert":
                LevelSceneType = SceneType.Desert;
                break;
            case "SeaSide":
                LevelSceneType = SceneType.SeaSide;
                break;
        }
    }

    public int LevelID { get; private set; }

    public string LevelXmlName { get; private set; }

    public SceneType LevelSceneType { get; private set; }
}
