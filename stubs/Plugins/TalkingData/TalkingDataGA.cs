// Stand-in for the TalkingData Game Analytics SDK's TalkingDataGA (the SDK is not rebuilt here; nothing leaves the device).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Every call of the analytics stand-ins (TalkingDataGA, TDGAAccount, TDGAItem, TDGAMission,
/// TDGAVirtualCurrency) is recorded in Sent as "Class.Method(arg, ...)", oldest first, e.g.
/// "TDGAMission.OnBegin(关卡3)" or "TalkingDataGA.OnEvent(保存数据, {保存次数=1})". Tests may read
/// and clear it.
/// </summary>
public static class TalkingDataGA
{
    public static readonly List<string> Sent = new List<string>();

    public static void OnStart(string appId, string channelId)
    {
        Record("TalkingDataGA.OnStart", appId, channelId);
    }

    public static void OnEnd()
    {
        Record("TalkingDataGA.OnEnd");
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Record("TalkingDataGA.OnEvent", actionId, parameters);
    }

    internal static void Record(string call, params object[] args)
    {
        StringBuilder text = new StringBuilder(call).Append('(');
        for (int i = 0; i < args.Length; i++)
        {
            if (i > 0)
            {
                text.Append(", ");
            }
            Dictionary<string, object> table = args[i] as Dictionary<string, object>;
            if (table != null)
            {
                text.Append('{');
                bool first = true;
                foreach (KeyValuePair<string, object> pair in table)
                {
                    text.Append(first ? "" : ", ").Append(pair.Key).Append('=').Append(Format(pair.Value));
                    first = false;
                }
                text.Append('}');
            }
            else
            {
                text.Append(Format(args[i]));
            }
        }
        Sent.Add(text.Append(')').ToString());
    }

    private static string Format(object value)
    {
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
