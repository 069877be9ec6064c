/// <summary>
/// Five game message kinds, valued 0 to 4 in declared order.
/// </summary>
public enum GameMessageType
{
    FriendRequest,
    FriendAcceptReply,
    System,
    MedalSend,
    HeroLend
}
