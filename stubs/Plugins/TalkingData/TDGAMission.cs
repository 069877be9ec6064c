// Stand-in for the TalkingData Game Analytics SDK's TDGAMission (the SDK is not rebuilt here; calls are recorded in TalkingDataGA.Sent).
public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        TalkingDataGA.Record("TDGAMission.OnBegin", missionId);
    }

    public static void OnCompleted(string missionId)
    {
        TalkingDataGA.Record("TDGAMission.OnCompleted", missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        TalkingDataGA.Record("TDGAMission.OnFailed", missionId, cause);
    }
}
