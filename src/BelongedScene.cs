    /// <summary>
    /// Numbered from 1, with Common first, so each scene sits one above its SceneType number.
    /// </summary>
    public enum BelongedScene
    {
        Common = 1,
        Forest = 2,//森林
        Castle = 3,//城堡
        SeaSide = 4,//海滩
        Desert = 5,//沙漠
    }
    /// <summary>
    /// Forest is 1 here but 2 in BelongedScene, so convert by name rather than by cast.
    /// </summary>
    public enum SceneType
    {
        Forest = 1,//森林
        Castle = 2,//城堡
        SeaSide = 3,//海滩
        Desert = 4,//沙漠,
    }
