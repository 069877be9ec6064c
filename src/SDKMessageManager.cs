/*
 * Receives JSON messages sent from the native side and routes them by their "ReturnType" to login,
 * purchase and sharing code. Start registers this component's GameObject name and receiver method
 * with SDKBridge. The object must therefore be named "SDKMessageManager", the same name
 * SharedInstance looks up. Login results store account credentials derived from the reported
 * AccountUID, and pay results are handled according to PurchaseManager's current BuyWay.
 */
using UnityEngine;
using JsonOrg;

public class SDKMessageManager : MonoBehaviour {
    static SDKMessageManager instance;

    public static SDKMessageManager SharedInstance {
        get {
            if (instance == null) {
                instance = GameObject.Find("SDKMessageManager").GetComponent<SDKMessageManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// android username (only android)
    /// </summary>
    public string AndroidUsername { get; private set; }

    // android password(only android)
    public string AndroidPassword { get; private set; }
    public bool IsTryingSDKLogin { get; set; } 
    public bool IsMiLogin = false;

    /// <summary>
    /// Runs once at start, so messages reach SDKMessageReceiver only after this component has
    /// started; renaming the method or the GameObject stops delivery.
    /// </summary>
    void Start() {
        SDKBridge.SetMessageReceiver("SDKMessageManager", "SDKMessageReceiver");
    }

    void Update() {
    }

    /// <summary>
    /// ReturnType values not listed in the switch are ignored.
    /// </summary>
    public void SDKMessageReceiver(string message) {
        JsonObject json = new JsonObject(message);
        string type = json.GetString("ReturnType");

        switch (type) {
            case "Login":
                bool loginSuccess = json.GetBoolean("Success");
                if (loginSuccess) {
                    IsTryingSDKLogin = false;
                    ServerManager.SharedInstance.CancelWaitingForResponce();
                    // Both credentials come from the same AccountUID: an ID of 123 gives username
                    // "mi123" and password "123", and the same ID string is also passed to
                    // PurchaseManager.
                    AndroidUsername = "mi" + json.GetLong("AccountUID").ToString();
                    PurchaseManager.SharedInstance.SetID(json.GetLong("AccountUID").ToString());
                    AndroidPassword = json.GetLong("AccountUID").ToString();

                    LoginUIManager.SharedInstance.ShowEnterGameButton();
				}
                else {
                    // Either way the login attempt ends and the waiting state is cancelled; on
                    // failure only ErrorDesc is logged.
                    IsTryingSDKLogin = false;
                    ServerManager.SharedInstance.CancelWaitingForResponce();
                    string error = json.GetString("ErrorDesc");
                    Debuger.Log(error);
                }
                break;
            case "SimCard":
                Debuger.Log("获得sdk");
                string simCardType = json.GetString("SimCardType");
                Debuger.Log(simCardType);
                PurchaseManager.SharedInstance.StartToPay(simCardType);
                break;
            case "Pay":
                Debuger.Log("获得支付返回值");
                bool paySuccess = json.GetBoolean("Success");
                Debuger.Log("进入支付判断时的buyway" + PurchaseManager.SharedInstance.BuyWay + "success" + paySuccess.ToString());
                // A successful payment with BuyWay "SDK" goes to CheckInServer, and with "SMS" to
                // PurchaseDiamondSuccess, without the waiting state being cancelled here. An
                // unknown BuyWay or a failed payment cancels it.
                if(paySuccess)
                {
                    if(PurchaseManager.SharedInstance.BuyWay=="SDK")
                    {
                        PurchaseManager.SharedInstance.CheckInServer();
                    }
                    else if(PurchaseManager.SharedInstance.BuyWay == "SMS")
                    {
                        PurchaseManager.SharedInstance.PurchaseDiamondSuccess();
                    }
                    else
                    {
                        Debuger.Log("支付返回的时候出错");
                        ServerManager.SharedInstance.CancelWaitingForResponce();
                    }
                }
                else
                {
                    ServerManager.SharedInstance.CancelWaitingForResponce();
                }
                break;
            case "OneKeyShare":
                bool shareSuccess = json.GetBoolean("Success");
                // Only a successful share is counted through TaskManager.ShareOnce.
                if(shareSuccess) {
                    TaskManager.SharedInstance.ShareOnce();
                }
                break;
        }
    }
}
