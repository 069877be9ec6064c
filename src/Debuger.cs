using UnityEngine;

/// <summary>
/// The project's log switch: Log and LogError reach Unity's console only while EnableLog is on.
/// GameManager copies its inspector flag here in Awake.
/// </summary>
public class Debuger
{
    public static bool EnableLog = true;

    public static void Log(object message)
    {
        if (EnableLog)
        {
            Debug.Log(message);
        }
    }

    public static void LogError(object message)
    {
        if (EnableLog)
        {
            Debug.LogError(message);
        }
    }
}
