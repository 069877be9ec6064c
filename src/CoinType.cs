/// <summary>
/// Two coin kinds: SilverCoin is 0 and GoldenCoin is 1 by default.
/// </summary>
public enum CoinType
{
    SilverCoin,
    GoldenCoin
}
