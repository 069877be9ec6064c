/*
 * Sells two cards, a month card and an ultra card, from a scene singleton. A purchase sets
 * ProductID, builds the order string and sends JSON to SDKBridge.Pay; CheckinServer then asks the
 * Kii queryOrder server code, signed with HMAC-SHA1, whether that order was paid, and on success
 * grants the matching card. DetectedIsAnotherday, driven by the server time event, re-arms each
 * purchased card's daily claim, which the TodayGet methods pay out and save. ProductID and
 * PurchaseString carry one order across these steps, and the card state is stored as a
 * comma-separated save key.
 */
using UnityEngine;
using System;
using KiiCorp.Cloud.Storage;
using JsonOrg;
using System.Text;
using System.Security.Cryptography;


public class MonthCardManager : MonoBehaviour
{

    static private MonthCardManager instance;
    /// <summary>
    /// Found lazily on first access; if no object named ActivityManager exists, GameObject.Find
    /// returns null and the GetComponent call throws.
    /// </summary>
    static public MonthCardManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("ActivityManager").GetComponent<MonthCardManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Counts month-card purchases and forms the last four digits of the order string, so repeated
    /// month-card orders from one user on the same day get different IDs.
    /// </summary>
    public int BuyTimes
    {
        get;
        private set;
    }

    /// <summary>
    /// These prices are only reported to analytics in BuildPurchaseKey, in CNY.
    /// </summary>
    public double MonthCardPrice
    {
        get { return 30; }
    }

    public double UltraCardPrice
    {
        get { return 88; }
    }

    public double MonthCardCurrentReward
    {
        get;
        private set;
    }

    public double MonthCardDailyDiamond
    {
        get;
        private set;
    }

    public int MonthCardCurrentDay
    {
        get;
        private set;
    }
    public int MonthCardTotalDay
    {
        get;
        private set;
    }

    public bool IsTodayMonthCardAvailable
    {
        get;
        private set;
    }

    public bool IsMonthCardPurchase
    {
        get;
        private set;
    }

    public double UltraCardCurrentReward
    {
        get;
        private set;
    }

    public double UltraCardDailyDiamond
    {
        get;
        private set;
    }

    public bool IsUltraCardTodayAvailable
    {
        get;
        private set;
    }

    /// <summary>
    /// True when either card has an unclaimed daily reward and the month-card feature is switched
    /// on; NameListManager uses it for the tab's red dot.
    /// </summary>
    public bool IsMonthCardAvailable
    {
        get
        {
            return ((IsTodayMonthCardAvailable || IsUltraCardTodayAvailable)&&IsMonthCardOn);
        }
    }

    public bool IsUltraCardPurchase
    {
        get;
        private set;
    }
    private bool isTest;
    /// <summary>
    /// Re-evaluated on every read by scanning SuperActivityManager's handler list.
    /// </summary>
    public bool IsMonthCardOn
    {
        get { return GetMonthCardHandler(); }
    }
    /// <summary>
    /// ProductID is 19 for the month card and 20 for the ultra card; GetPurchaseString and
    /// BuildPurchaseKey both read it, and CheckinServer later uses it to decide which card to
    /// grant.
    /// </summary>
    private int ProductID;
    private string PurchaseString;
    public void StartPurchaseMonthCard()
    {
        if (isTest)
        {
            MonthCardPurchaseSuccess();
        }
        else
        {
            // The order matters: ProductID must be set before GetPurchaseString, and
            // PurchaseString before BuildPurchaseKey, because each value is embedded in the next.
            ProductID = 19;
            PurchaseManager.SharedInstance.SetInPurchaseID(19);
            PurchaseString = GetPurchaseString();
            SDKBridge.Pay(BuildPurchaseKey("Unknown"));
        }
    }
    public void StartPurchaseUltraMonthCard()
    {
        if (isTest)
        {
            UltraCardPurchaseSuccess();
        }
        else
        {
            ProductID = 20;
            PurchaseManager.SharedInstance.SetInPurchaseID(20);
            PurchaseString = GetPurchaseString();
            SDKBridge.Pay(BuildPurchaseKey("Unknown"));
        }
    }
    public void MonthCardPurchaseSuccess()
    {
        // Repeat calls are ignored while a month card is active, so a duplicated success does not
        // grant the 300 diamonds twice.
        if (!IsMonthCardPurchase)
        {
            IsMonthCardPurchase = true;
            IsTodayMonthCardAvailable = true;
            // BuyTimes rises only on this path; ultra-card purchases leave it unchanged.
            BuyTimes++;
            User.Me.AddDiamond(MonthCardCurrentReward);
            DataAnalysisManager.SharedInstance.OnRewardDiamond(MonthCardCurrentReward, "月卡购买");
            if (!isTest)
            {
                DataAnalysisManager.SharedInstance.OnChargeSuccess(PurchaseString);
            }
            MessageBox.SharedInstance.ShowShortMessage("购买成功，获得300钻石！");
            if (MonthCardGetEvent != null)
            {
                MonthCardGetEvent();
            }
            if (isTest)
            {
                ServerDataManager.SharedInstance.SaveGameData();
            }
        }
    }

    public void UltraCardPurchaseSuccess()
    {
        // Same guard for the ultra card, which grants UltraCardCurrentReward (880) once.
        if (!IsUltraCardPurchase)
        {
            IsUltraCardPurchase = true;
            IsUltraCardTodayAvailable = true;
            User.Me.AddDiamond(UltraCardCurrentReward);
            DataAnalysisManager.SharedInstance.OnRewardDiamond(UltraCardCurrentReward, "至尊卡购买");
            if (!isTest)
            {
                DataAnalysisManager.SharedInstance.OnChargeSuccess(PurchaseString);
            }
         
            MessageBox.SharedInstance.ShowShortMessage("购买成功,获得880钻石！");
            if (UltraCardGetEvent != null)
            {
                UltraCardGetEvent();
            }
            if (isTest)
            {
                ServerDataManager.SharedInstance.SaveGameData();
            }
        }
    }

    public void MonthCardTodayGet()
    {
        // A claim needs an active card and an unclaimed day; the flag is cleared before paying, so
        // a second call on the same day does nothing.
        if (IsMonthCardPurchase)
        {
            if (IsTodayMonthCardAvailable)
            {
                IsTodayMonthCardAvailable = false;
                User.Me.AddDiamond(MonthCardDailyDiamond);
                DataAnalysisManager.SharedInstance.OnRewardDiamond(MonthCardDailyDiamond, "月卡每日领取");
                string temp = "已获得钻石x";
                temp += MonthCardDailyDiamond.ToString();
                temp += "!";
                MessageBox.SharedInstance.ShowShortMessage(temp);
                // After the 30th claim the card expires: a counter of 29 becomes 30,
                // IsMonthCardPurchase turns false and the counter resets to 0, so the card can be
                // bought again.
                MonthCardCurrentDay++;
                if (MonthCardCurrentDay >= 30)
                {
                    IsMonthCardPurchase = false;
                    MonthCardCurrentDay = 0;
                }
                if (MonthCardGetEvent != null)
                {
                    MonthCardGetEvent();
                }
                ServerDataManager.SharedInstance.SaveGameData();
            }
        }
    }

    /// <summary>
    /// The ultra card has no day counter, so once bought it keeps paying UltraCardDailyDiamond each
    /// day without expiring.
    /// </summary>
    public void UltraCardTodayGet()
    {
        if (IsUltraCardTodayAvailable)
        {
            if (IsUltraCardPurchase)
            {
                IsUltraCardTodayAvailable = false;
                User.Me.AddDiamond(UltraCardDailyDiamond);
                DataAnalysisManager.SharedInstance.OnRewardDiamond(UltraCardDailyDiamond, "至尊卡每日领取");
                string temp = "已获得钻石x";
                temp += UltraCardDailyDiamond.ToString();
                temp += "!";
                MessageBox.SharedInstance.ShowShortMessage(temp);
                if (UltraCardGetEvent != null)
                {
                    UltraCardGetEvent();
                }
                ServerDataManager.SharedInstance.SaveGameData();
            }
        }
    }
    /// <summary>
    /// Returns true if any entry in ActivityHandler equals "MonthCard"; an empty list means the
    /// feature is off.
    /// </summary>
    public bool GetMonthCardHandler()
    {
        bool IsAvailable = false;
        foreach (string key in SuperActivityManager.SharedInstance.ActivityHandler)
        {
            if (key == "MonthCard")
            {
                IsAvailable = true;
            }
        }
        return IsAvailable;
    }

    // Use this for initialization
    void Awake()
    {
        // These amounts are set only here; loading a save restores flags and counters but not
        // these values.
        MonthCardCurrentReward = 300;
        UltraCardCurrentReward = 880;
        MonthCardDailyDiamond = 100;
        UltraCardDailyDiamond = 100;
        IsTodayMonthCardAvailable = false;
        IsUltraCardTodayAvailable = false;
    }
    void Start()
    {
        // The handler runs on every time-related event but acts only when the server reports a new
        // day.
        ServerManager.SharedInstance.TimeRelatedEvent += new ServerManager.TimeRelatedEventHandler(this.DetectedIsAnotherday);
    }

    // Update is called once per frame
    void Update()
    {

    }

    ///......................构建支付秘钥
    public string BuildPurchaseKey(string cardtype)
    {
        // Builds the payment JSON: ProductID 19 gives ProductCode "product19", with PayType "SDK",
        // OrderID taken from PurchaseString and Count 1. The same call logs the charge request
        // with analytics, using the ultra price and reward when ProductID is 20 and the month-card
        // values otherwise.
        string simCard = string.Empty;
        string productCode = string.Empty;
        string ProductName = string.Empty;
        simCard = "SDK";
        productCode = "product" + ProductID.ToString();
        PurchaseManager.SharedInstance.SetBuyway("SDK");
        ProductName = "小米SDK";
        PurchaseManager.SharedInstance.SetPurchaseSimCard(simCard);
        JsonObject jsonData = new JsonObject();
        jsonData.Put("PayType", simCard);
        jsonData.Put("ProductCode", productCode);
        jsonData.Put("OrderID", PurchaseString);
        jsonData.Put("Count", 1);
        string jsonString = jsonData.ToString();
        bool isUltra = ProductID == 20;
        DataAnalysisManager.SharedInstance.OnChargeRequest(PurchaseString, productCode, isUltra ? UltraCardPrice : MonthCardPrice, "CNY", isUltra ? UltraCardCurrentReward : MonthCardCurrentReward, ProductName);
        return jsonString;
    }
    public void CheckinServer()
    {
        // Asks queryOrder whether the pending PurchaseString order was paid. The callback runs
        // later, so ProductID and PurchaseString must still describe the same order when it
        // returns.
        KiiServerCodeEntry entry = Kii.ServerCodeEntry("queryOrder");
        JsonObject argObject = new JsonObject();
        string sign = Secret();
        argObject.Put("uri", KiiUser.CurrentUser.Uri.ToString());
        argObject.Put("cpOrderId", PurchaseString);
        argObject.Put("uid", PurchaseManager.SharedInstance.UserID);
        argObject.Put("signature", sign);
        KiiServerCodeEntryArgument arg = KiiServerCodeEntryArgument.NewArgument(argObject);
        // called Server Code
        entry.Execute(arg, delegate(KiiServerCodeEntry retEntry, KiiServerCodeEntryArgument args,
                                    KiiServerCodeExecResult result, Exception e)
        {
            // On error the wait state is cleared and no card is granted.
            if (e != null)
            {
                Debuger.Log(e.ToString());
                Debuger.Log("调用返回的时候出错");
                ServerManager.SharedInstance.CancelWaitingForResponce();
                return;
            }
            // The result arrives as a JSON string nested under "returnedValue", which is parsed a
            // second time to read isSuccess.
            JsonObject securitySignRtnString = new JsonObject(result.ReturnedValue.GetString("returnedValue"));
            Debuger.Log("创建json完毕");
            bool isSuccess = securitySignRtnString.GetBoolean("isSuccess");

            if (isSuccess)
            {
                // Any other ProductID grants neither card but still clears the wait state.
                if (ProductID == 19)
                {
                    MonthCardPurchaseSuccess();
                }
                else if (ProductID == 20)
                {
                    UltraCardPurchaseSuccess();
                }
                ServerManager.SharedInstance.CancelWaitingForResponce();
            }
            else
            {
                MessageBox.SharedInstance.ShowShortMessage("服务器查询失败");
                ServerManager.SharedInstance.CancelWaitingForResponce();
            }
        }
        );
    }

    public string Secret()
    {
        // Signs the query string from GetAppkey with HMAC-SHA1 and returns the 20-byte hash as 40
        // lowercase hex characters.
        HMACSHA1 PubSecret = new HMACSHA1();
        PubSecret.Key = Encoding.UTF8.GetBytes("YOUR_HMAC_SECRET_KEY");
        byte[] bytes2 = Encoding.UTF8.GetBytes(GetAppkey());
        byte[] temp = PubSecret.ComputeHash(bytes2);
        return byteToHexStr(temp);
    }

    public string byteToHexStr(byte[] bytes)
    {
        string returnStr = string.Empty;
        if (bytes != null)
        {
            foreach (byte b in bytes)
            {
                // Each byte becomes two uppercase hex digits and a space, so 0x0A gives "0A ".
                // Splitting on spaces leaves an empty last element, which the loop skips by
                // stopping at Length - 1, and each piece is lowercased. A null array yields an
                // empty string.
                returnStr += String.Format("{0:X2} ", b);
            }
        }
        string[] temp = returnStr.Split(new char[] { ' ' });
        string s = string.Empty;
        for (int i = 0; i < temp.Length - 1; i++)
        {
            s += temp[i].ToLower();
        }
        Debuger.Log(s);
        return s;
    }
    public string GetAppkey()
    {
        // The signature covers exactly this "appId=...&cpOrderId=...&uid=..." string, so the field
        // order and values must stay as they are.
        string uid = PurchaseManager.SharedInstance.UserID;
        Debuger.Log(PurchaseManager.SharedInstance.UserID);
        string appId = "YOUR_APP_ID";
        string cpOrderId = PurchaseString;
        Debuger.Log(PurchaseString);
        string returnStr = "appId=" + appId + "&cpOrderId=" + cpOrderId + "&uid=" + uid;
        Debuger.Log(returnStr);
        return returnStr;
    }
    public string GetPurchaseString()
    {
        Debuger.Log("开始构建支付代码");
        // The order ID is the user ID, then the server date as yyyyMMdd, then ProductID padded to
        // two digits and BuyTimes padded to four; ProductID 19 and BuyTimes 3 append "19" and
        // "0003".
        string returnStr = string.Empty;
        returnStr += User.Me.UserID.ToString();
        returnStr += ServerManager.SharedInstance.CurrentServerTime.ToString("yyyyMMdd");
        returnStr = returnStr + ProductID.ToString("00") + BuyTimes.ToString("0000");
        return returnStr;
    }
    public string MonthCardBuildSaveKey()
    {
        // Six fields in this order: month card bought, month card claimable today, day counter,
        // ultra card bought, ultra card claimable today, BuyTimes. The method returns an empty
        // string when the feature is off, and MonthCardResolveSaveKey treats that as nothing to
        // load.
        if (IsMonthCardOn)
        {
            string saveKey = string.Empty;
            saveKey += IsMonthCardPurchase.ToString() + ","
                + IsTodayMonthCardAvailable.ToString() + ","
                + MonthCardCurrentDay.ToString() + ","
                + IsUltraCardPurchase.ToString() + ","
                + IsUltraCardTodayAvailable.ToString() + ","
                + BuyTimes.ToString();
            return saveKey;
        }
        else
        {
            return string.Empty;
        }
    }

    public void MonthCardResolveSaveKey(string key)
    {
        if (key == string.Empty)
        {
            return;
        }
        if (IsMonthCardOn)
        {
            // Fields are read by position, as MonthCardBuildSaveKey writes them. A key with only
            // five fields leaves BuyTimes unchanged, and one with fewer fields throws an index
            // error.
            string[] records = key.Split(new char[] { ',' });
            IsMonthCardPurchase = bool.Parse(records[0]);
            IsTodayMonthCardAvailable = bool.Parse(records[1]);
            MonthCardCurrentDay = FileHelper.ParseInt(records[2]);
            IsUltraCardPurchase = bool.Parse(records[3]);
            IsUltraCardTodayAvailable = bool.Parse(records[4]);
            if (records.Length>5)
            {
                BuyTimes=FileHelper.ParseInt(records[5]);
            }
        }
        else
        {
            return;
        }
        // Reached only after a successful load, because the returns above skip it.
        SuperActivityManager.SharedInstance.SetSumUpValue();
    }

    public void DetectedIsAnotherday()
    {
        // Only a card that is still bought is re-armed, so an expired month card stays off.
        if (IsMonthCardOn)
        {
            if (ServerManager.SharedInstance.IsAnotherDay)
            {
                if (IsMonthCardPurchase)
                {
                    IsTodayMonthCardAvailable = true;
                }
                if (IsUltraCardPurchase)
                {
                    IsUltraCardTodayAvailable = true;
                }
            }
        }
    }
    #region 事件
    /// <summary>
    /// Raised after purchases and daily claims so the UI can redraw; MonthCardUIManager subscribes
    /// to both.
    /// </summary>
    public Action MonthCardGetEvent;
    public Action UltraCardGetEvent;
    #endregion
}
