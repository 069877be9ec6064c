/// <summary>
/// Three dungeon monster kinds declared on one line, valued 0 to 2.
/// </summary>
public enum DungeonMonsterType
{
    Normal, Shoot, Boss
}
