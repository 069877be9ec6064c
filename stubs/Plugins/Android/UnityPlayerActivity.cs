// Stand-in for the game's Android activity (com.unity3d.player.UnityPlayerActivity) with its login, billing, SIM-card and share SDKs (not rebuilt here; nothing leaves the device).
//
// SDKBridge reaches it through AndroidJavaClass("com.unity3d.player.UnityPlayer")
// .GetStatic<AndroidJavaObject>("currentActivity").Call("_FromUnity_X", args): the start puts an
// instance in HeadlessEngine.AndroidActivity and the engine calls these methods by name.
// Each SDK answers through the receiver the game registered, as
// GameObject.Find(obj).SendMessage(method, json), with the JSON that SDKMessageManager reads
// ({"ReturnType": "Login" | "SimCard" | "Pay" | "OneKeyShare", ...}). The SIM card type is answered
// at once; login, payment and share open the SDK's own screen, as on a device: at the next frame the
// game loses its focus (OnApplicationFocus(false)), and a frame later the SDK answers and gives the
// focus back (OnApplicationFocus(true)).
// - Login: a logged-in account; AccountUID is a number derived from SystemInfo.deviceUniqueIdentifier.
// - GetSimCardType: "Unknown" (the device has no SIM card of a known carrier).
// - OneKeyShare: success.
// - Pay: not paid (the user cancelled), unless a test has set UnityPlayerActivity.NextPayResult
//   = true: then the next payment succeeds, and NextPayResult goes back to false.
//   Payments are answered to the China Mobile receiver when the game registered one, else to
//   the main receiver.
using System.Text;
using UnityEngine;

public class UnityPlayerActivity
{
    public static bool NextPayResult { get; set; }

    private string receiverObject;
    private string receiverMethod;
    private string chinaMobileObject;
    private string chinaMobileMethod;

    public void _FromUnity_SetMessageReceiver(string obj, string method)
    {
        receiverObject = obj;
        receiverMethod = method;
    }

    public void _FromUnity_SetMessageReceiverForChinaMobile(string obj, string method)
    {
        chinaMobileObject = obj;
        chinaMobileMethod = method;
    }

    public void _FromUnity_Login(string parameters)
    {
        AnswerOnItsScreen(receiverObject, receiverMethod,
            "{\"ReturnType\":\"Login\",\"Success\":true,\"AccountUID\":" + AccountUid() + "}");
    }

    public void _FromUnity_GetSimCardType(string parameters)
    {
        Answer(receiverObject, receiverMethod, "{\"ReturnType\":\"SimCard\",\"SimCardType\":\"Unknown\"}");
    }

    public void _FromUnity_Pay(string parameters)
    {
        bool paid = NextPayResult;
        NextPayResult = false;
        string message = paid
            ? "{\"ReturnType\":\"Pay\",\"Success\":true}"
            : "{\"ReturnType\":\"Pay\",\"Success\":false,\"ErrorDesc\":\"cancelled\"}";
        if (chinaMobileObject != null)
        {
            AnswerOnItsScreen(chinaMobileObject, chinaMobileMethod, message);
        }
        else
        {
            AnswerOnItsScreen(receiverObject, receiverMethod, message);
        }
    }

    public void _FromUnity_OneKeyShare(string parameters)
    {
        AnswerOnItsScreen(receiverObject, receiverMethod, "{\"ReturnType\":\"OneKeyShare\",\"Success\":true}");
    }

    // The SDK's screen opens at the next frame (the game loses its focus); it answers and closes a frame later.
    private static void AnswerOnItsScreen(string obj, string method, string message)
    {
        HeadlessEngine.AtNextFrame(delegate
        {
            HeadlessEngine.SendApplicationFocus(false);
            HeadlessEngine.AtNextFrame(delegate
            {
                Answer(obj, method, message);
                HeadlessEngine.SendApplicationFocus(true);
            });
        });
    }

    private static void Answer(string obj, string method, string message)
    {
        if (obj == null || method == null)
        {
            Debug.Log("UnityPlayerActivity: no message receiver for " + message);
            return;
        }
        GameObject.Find(obj).SendMessage(method, message);
    }

    // A stable 10-digit number from the device id (FNV-1a), standing for the SDK's account id.
    private static long AccountUid()
    {
        ulong hash = 14695981039346656037UL;
        foreach (byte b in Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier ?? ""))
        {
            hash ^= b;
            hash *= 1099511628211UL;
        }
        return 1000000000L + (long)(hash % 9000000000UL);
    }
}
