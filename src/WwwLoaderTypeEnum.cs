/// <summary>
/// Six loader kinds numbered from 1, so UNITY_3D is 6.
/// </summary>
public enum WwwLoaderTypeEnum
{
    GameScene =1,
    Data,
    AUDIO,
    MOVIE,
    ASSET_BUNDLE,
    UNITY_3D
}
