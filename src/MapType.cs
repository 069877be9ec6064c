/// <summary>
/// Four map kinds numbered from 1: Forest 1, Castle 2, Desert 3, SeaSide 4.
/// </summary>
public enum MapType
{
    Forest=1, Castle, Desert, SeaSide
}
