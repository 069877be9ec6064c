// Stand-in for the TalkingData Game Analytics SDK's TDGAAccount (the SDK is not rebuilt here; calls are recorded in TalkingDataGA.Sent).
public class TDGAAccount
{
    private readonly string accountId;

    private TDGAAccount(string accountId)
    {
        this.accountId = accountId;
    }

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Record("TDGAAccount.SetAccount", accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountName(string accountName)
    {
        TalkingDataGA.Record("TDGAAccount.SetAccountName", accountId, accountName);
    }

    public void SetLevel(int level)
    {
        TalkingDataGA.Record("TDGAAccount.SetLevel", accountId, level);
    }

    public void SetGameServer(string gameServer)
    {
        TalkingDataGA.Record("TDGAAccount.SetGameServer", accountId, gameServer);
    }
}
