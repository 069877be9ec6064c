/// <summary>
/// Three game modes; EndlessMode is 0, which is also the default value.
/// </summary>
public enum GameMode
{
    EndlessMode,
    LevelMode,
    LevelEditor
}
