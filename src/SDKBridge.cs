/*
 * Forwards calls from Unity to Java methods on the running Android activity. Each public method
 * packs its string arguments into an object array and passes them to innerCall with a fixed
 * "_FromUnity_" method name. Replies are not returned here; they go back to the Unity object and
 * method registered through SetMessageReceiver.
 */
using UnityEngine;
using System.Collections;

public class SDKBridge {

    /// <summary>
    /// Reads UnityPlayer's static currentActivity and invokes the named Java method on it with
    /// inParams. The using blocks release both Java references after each call, and this works only
    /// when running on Android.
    /// </summary>
    private static void innerCall(string strFunction,params object[] inParams)
    {
        using(AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using(AndroidJavaObject currentActivity=jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call(strFunction,inParams);
            }
        }
    }

    public static void SetMessageReceiver(string strObjName, string strMethodName)
    {
        ArrayList arraylist = new ArrayList();
        arraylist.Add(strObjName);
        arraylist.Add(strMethodName);
        SDKBridge.innerCall("_FromUnity_SetMessageReceiver", arraylist.ToArray());
    }

    public static void SetMessageReceiverForChinaMobile(string strObjName,string strMethodName)
    {
        ArrayList arraylist = new ArrayList();
        arraylist.Add(strObjName);
        arraylist.Add(strMethodName);
        SDKBridge.innerCall("_FromUnity_SetMessageReceiverForChinaMobile", arraylist.ToArray());
    }

    public static void Login(string strParams)
    {
        ArrayList arrayList = new ArrayList();
        arrayList.Add(strParams);
        SDKBridge.innerCall("_FromUnity_Login", arrayList.ToArray());
    }

    public static void Pay(string strParams)
    {
        ArrayList arrayList = new ArrayList();
        arrayList.Add(strParams);
        SDKBridge.innerCall("_FromUnity_Pay", arrayList.ToArray());
    }

    public static void GetSimCardType(string strParams)
    {
        ArrayList arrayList = new ArrayList();
        arrayList.Add(strParams);
        SDKBridge.innerCall("_FromUnity_GetSimCardType", arrayList.ToArray());
    }

    public static void OneKeyShare(string strParams)
    {
        ArrayList arrayList = new ArrayList();
        arrayList.Add(strParams);
        SDKBridge.innerCall("_FromUnity_OneKeyShare", arrayList.ToArray());
    }

}
