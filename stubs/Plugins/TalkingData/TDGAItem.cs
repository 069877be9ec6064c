// Stand-in for the TalkingData Game Analytics SDK's TDGAItem (the SDK is not rebuilt here; calls are recorded in TalkingDataGA.Sent).
public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TalkingDataGA.Record("TDGAItem.OnPurchase", item, itemNumber, priceInVirtualCurrency);
    }

    public static void OnUse(string item, int itemNumber)
    {
        TalkingDataGA.Record("TDGAItem.OnUse", item, itemNumber);
    }
}
