/*
 * Holds one diamond pack's price, base amount, first-buy and repeat bonuses and product codes, and
 * drives its purchase. PurchaseDiamond builds an order ID from the user ID, server date, pack ID
 * and buy count. In test mode it credits the diamonds at once; otherwise it passes the JSON from
 * BuildPurchaseKey to SDKBridge.Pay. BuildPurchaseKey chooses SMS or SDK payment from the SMS
 * switch, the price and the SIM type, and records that choice in PurchaseManager. CheckinServer
 * asks the "queryOrder" server code about the stored order using an HMAC-SHA1 signature. BuyTimes
 * switches both the bonus and the product code.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;
using JsonOrg;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 钻石购买信息
/// </summary>
public class PurchaseDiamondInfo
{
    /// <summary>
    /// 当前支付ID
    /// </summary>
    public int PurchaseID { get; private set; }
    /// <summary>
    /// BuyTimes starts at 0, so a new pack counts as a first buy until SetBuyTimes or a successful
    /// purchase changes it.
    /// </summary>
    public PurchaseDiamondInfo(int purchaseID, double price, double targetnum, double firstreward, double normalreward, int firstbuyid, int normalbuyid)
    {
        PurchaseID = purchaseID;
        Price = price;
        Targetnum = targetnum;
        firstBuyReward = firstreward;
        normalBuyReward = normalreward;
        firstBuyID = firstbuyid;
        normalBuyID = normalbuyid;
        BuyTimes = 0;
    }
    /// <summary>
    /// 充值奖励 首充
    /// </summary>
    double firstBuyReward;
    /// <summary>
    /// 充值奖励 其他
    /// </summary>
    double normalBuyReward;
    /// <summary>
    /// 是否首次充值
    /// </summary>
    public bool isFirstBuy { get { return BuyTimes > 0 ? false : true; } }
    /// <summary>
    /// 价格
    /// </summary>
    public double Price { get; private set; }
    /// <summary>
    /// 目标数量
    /// </summary>
    public double Targetnum { get; private set; }
    /// <summary>
    /// 赠送的百分比
    /// </summary>
    public double Rewardnum { get { return isFirstBuy ? firstBuyReward : normalBuyReward; } }

    /// <summary>
    /// 购买次数
    /// </summary>
    public int BuyTimes { get; private set; }
    /// <summary>
    /// 运营商类型
    /// </summary>
    public string SimCardType { get; private set; }
    /// <summary>
    /// 首次充值支付编码
    /// </summary>
    int firstBuyID;
    /// <summary>
    /// 以后充值支付编码
    /// </summary>
    int normalBuyID;
    /// <summary>
    /// 目标产品码
    /// </summary>
    public int ProductID { get { return isFirstBuy ? firstBuyID : normalBuyID; } }
    /// <summary>
    /// 支付订单编码
    /// </summary>
    string PurchaseString;
    /// <summary>
    /// 是否测试模式
    /// </summary>
    bool istest = PurchaseManager.SharedInstance.isTest;

    /// <summary>
    /// 设置购买的次数
    /// </summary>
    /// <param name="times"></param>
    public void SetBuyTimes(int times)
    {
        // Overwrites the count, for example from saved data. A count of 0 turns the first-buy
        // bonus and product code back on.
        BuyTimes = times;
    }

    public void PurchaseDiamond(string cardtype)//测试模式下不检测SIM卡 请当心
    {
        // The order string is kept in the field so that BuildPurchaseKey, the success handler,
        // CheckinServer and GetAppkey all use the same ID.
        PurchaseString = GetPurchaseString();
        //测试模式
        if (istest)
        {
            // Test mode credits the diamonds without checking the SIM card or calling the SDK.
            PurchaseDiamondSuccess();
            return;
        }
        Debuger.Log("开始支付");
        // Diamonds are not credited here. That happens later in PurchaseDiamondSuccess, once the
        // payment completes.
        SDKBridge.Pay(BuildPurchaseKey(cardtype));
    }
    /// <summary>
    /// 购买请求后支付完成之后
    /// </summary>
    public void PurchaseDiamondSuccess()
    {
        //玩家购买成功 进行数据分析
        double totalNum = Targetnum + Rewardnum;
        // Rewardnum is read before BuyTimes++, so the first-buy bonus applies to this purchase.
        // With Targetnum 60, first bonus 60 and normal bonus 6, the first purchase adds 120 and
        // later ones add 66.
        User.Me.AddDiamond(totalNum);
        MessageBox.SharedInstance.ShowShortMessage("购买成功");
        // After this increment isFirstBuy is false, so ProductID and Rewardnum switch to their
        // repeat values for the next order.
        BuyTimes++;
        if (!istest)
        {
            DataAnalysisManager.SharedInstance.OnChargeSuccess(PurchaseString); 
        }
        //判断存储
        if (PurchaseManager.SharedInstance.BuyWay == "SMS")
        {
            // Game data is saved here only when the last chosen buy way was SMS.
            ServerDataManager.SharedInstance.SaveGameData();//发送存储请求   
        }
        if (PurchaseManager.SharedInstance.PurchaseSuccess != null)
        {
            // The manager's success callback is optional and is invoked only when it is set.
            PurchaseManager.SharedInstance.PurchaseSuccess();
        }
        ServerManager.SharedInstance.CancelWaitingForResponce();
    }

    #region 发送SDK支付请求


    #region 发送SDK支付请求(当验证了sim卡类型之后发送)

    /// <summary>
    /// 获取定义支付的编码
    /// </summary>
    /// <returns></returns>
    public string GetPurchaseString()
    {
        //支付产品ID 可以判断购买的是什么物品？
        Debuger.Log("开始构建支付代码");
        // This local shadows the field of the same name. PurchaseDiamond stores the returned value
        // into the field.
        string PurchaseString = string.Empty;
        PurchaseString += User.Me.UserID.ToString();
        PurchaseString += ServerManager.SharedInstance.CurrentServerTime.ToString("yyyyMMdd");
        // After the user ID and the eight-digit yyyyMMdd server date come the pack ID and the buy
        // count, so pack 3 with BuyTimes 7 appends "030007". The count keeps repeat orders of one
        // pack on the same day distinct.
        PurchaseString += PurchaseID.ToString("00") + BuyTimes.ToString("0000");
        return PurchaseString;
    }
    /// <summary>
    /// 检查当前卡类型
    /// </summary>
    /// <param name="cardtype"></param>
    /// <returns>发送消息</returns>
    public bool DetectiveSim(string cardtype)
    {
        // The SIM type is stored even when it is "Unknown", because the switches in
        // BuildPurchaseKey read this field.
        SimCardType = cardtype;
        if (cardtype == "Unknown")
        {
            Debuger.Log("没有卡");
            return false;
        }
        else
        {
            Debuger.Log("有卡");
            return true;
        }
    }

    /// <summary>
    /// 构建最终需要客户端输入的字符串
    /// </summary>
    /// <param name="cardtype"></param>
    /// <returns></returns>
    public string BuildPurchaseKey(string cardtype)
    {
        string PaymentMethod = string.Empty;
        string RealPurchaseCode = string.Empty;
        string Purchaseway = string.Empty;

        // SMS is used only when the switch is on, the price is below 15 and a SIM is detected.
        // Because of short-circuiting, DetectiveSim, and with it SimCardType, runs only when the
        // price is below 15.
        if (PurchaseManager.SharedInstance.SMS)//如果短信开关开了
        {
            if (Price < 15 && DetectiveSim(cardtype))//如果价格合适 则优先短信支付
            {
                PaymentMethod = "SMS";
                Purchaseway = "短信支付";
                //判断哪个运营商
                if (PurchaseID == 1)
                {
                    // Pack ID 1 is tested first, then the truncated price 6 (so 6.9 also matches),
                    // then a price of exactly 12 split by first buy.
                    switch (SimCardType)
                    {
                        case "Mobile":
                            RealPurchaseCode = "003";
                            break;
                        case "Telecom":
                            RealPurchaseCode = "TOOL3";
                            break;
                        case "UniCom":
                            RealPurchaseCode = "003";
                            break;
                        // An unrecognized SIM type leaves the product code empty, but SMS is still
                        // chosen as the buy way.
                        default:
                            Debuger.Log("没卡或者出错");
                            break;
                    }
                    PurchaseManager.SharedInstance.SetBuyway("SMS");
                }
                else if ((int)Price == 6)
                {
                    switch (SimCardType)
                    {
                        case "Mobile":
                            RealPurchaseCode = "003";
                            break;
                        case "Telecom":
                            RealPurchaseCode = "TOOL3";
                            break;
                        case "UniCom":
                            RealPurchaseCode = "003";
                            break;
                        default:
                            Debuger.Log("没卡或者出错");
                            break;
                    }
                    PurchaseManager.SharedInstance.SetBuyway("SMS");
                }
                else if (Price == 12 && isFirstBuy == true)
                {
                    switch (SimCardType)
                    {
                        case "Mobile":
                            RealPurchaseCode = "005";
                            break;
                        case "Telecom":
                            RealPurchaseCode = "TOOL5";
                            break;
                        case "UniCom":
                            RealPurchaseCode = "005";
                            break;
                        default:
                            Debuger.Log("没卡或者出错");
                            break;
                    }
                    PurchaseManager.SharedInstance.SetBuyway("SMS");
                }
                else if (Price == 12 && isFirstBuy == false)
                {
                    switch (SimCardType)
                    {
                        case "Mobile":
                            RealPurchaseCode = "005";
                            break;
                        case "Telecom":
                            RealPurchaseCode = "TOOL5";
                            break;
                        case "UniCom":
                            RealPurchaseCode = "005";
                            break;
                        default:
                            Debuger.Log("没卡或者出错");
                            break;
                    }
                    PurchaseManager.SharedInstance.SetBuyway("SMS");
                }
                else
                {
                    // A price below 15 that matches no case yields an empty product code and skips
                    // SetBuyway, so the manager keeps its previous buy way.
                    Debuger.Log("价格空");
                    RealPurchaseCode = string.Empty;
                }
                Debuger.Log("短信支付设置完毕");
            }
            else//其他就小米SDK支付
            {
                // The SDK product code is "product" followed by ProductID, so ProductID 12 gives
                // "product12".
                PaymentMethod = "SDK";
                string thecode = "product";
                thecode += ProductID.ToString();
                RealPurchaseCode = thecode;
                PurchaseManager.SharedInstance.SetBuyway("SDK");
                Purchaseway = "小米SDK";
                Debuger.Log(Purchaseway);
            }
        }
        else
        {
            Debuger.Log("短信开关没开");
            PaymentMethod = "SDK";
            string thecode = "product";
            thecode += ProductID.ToString();
            RealPurchaseCode = thecode;
            PurchaseManager.SharedInstance.SetBuyway("SDK");
            Purchaseway = "小米SDK";
        }
        // Records PaymentMethod, which is either "SMS" or "SDK", through SetPurchaseSimCard.
        PurchaseManager.SharedInstance.SetPurchaseSimCard(PaymentMethod);

        //生成JSON
        JsonObject jSON = new JsonObject();
        jSON.Put("PayType", PaymentMethod);
        jSON.Put("ProductCode", RealPurchaseCode);
        // OrderID comes from the stored field, so GetPurchaseString must already have run, as
        // PurchaseDiamond ensures.
        jSON.Put("OrderID", PurchaseString);
        jSON.Put("Count", 1);
        string return_;
        return_ = jSON.ToString();
        // Reports the request to analytics with the price in CNY and the total diamonds, including
        // the current bonus.
        DataAnalysisManager.SharedInstance.OnChargeRequest(PurchaseString, RealPurchaseCode, Price, "CNY", (Targetnum + Rewardnum), Purchaseway);
        return return_;
    }

    /// <summary>
    /// 向服务器确认
    /// </summary>
    public void CheckinServer()
    {
        // Needs PurchaseString, set by PurchaseDiamond, and PurchaseManager.UserID, because the
        // signature is computed over those same values.
        KiiServerCodeEntry func = Kii.ServerCodeEntry("queryOrder");
        JsonObject parameter = new JsonObject();
        string Secret = this.Secret();
        parameter.Put("uri", KiiUser.CurrentUser.Uri.ToString());
        parameter.Put("cpOrderId", PurchaseString);
        parameter.Put("uid", PurchaseManager.SharedInstance.UserID);
        parameter.Put("signature", Secret);
        KiiServerCodeEntryArgument args = KiiServerCodeEntryArgument.NewArgument(parameter);
        func.Execute(args, delegate(KiiServerCodeEntry entry, KiiServerCodeEntryArgument args_, KiiServerCodeExecResult result, System.Exception e_)
        {
            if (e_ != null)
            {
                Debuger.Log(e_.ToString());
                Debuger.Log("调用返回的时候出错");
                // On a call error the wait state is cleared, but no message is shown to the
                // player.
                ServerManager.SharedInstance.CancelWaitingForResponce();
                return;
            }
            JsonObject json = new JsonObject(result.ReturnedValue.GetString("returnedValue"));

            Debuger.Log("创建json完毕");
            if (json.GetBoolean("isSuccess"))
            {
                // Success goes through the manager's handler rather than this instance's method.
                PurchaseManager.SharedInstance.PurchaseDiamondSuccess();
            }
            else
            {
                MessageBox.SharedInstance.ShowShortMessage("服务器查询失败");
                ServerManager.SharedInstance.CancelWaitingForResponce();
            }
            int execution_count = result.ExecutedSteps;
        });
    }
    /// <summary>
    /// 生成摘要代码
    /// </summary>
    /// <returns></returns>
    public string Secret()
    {
        // HMAC-SHA1 is keyed with the UTF-8 bytes of the app secret constant and yields 20 bytes,
        // which become 40 hex characters.
        HMACSHA1 theHMACSHA1 = new HMACSHA1();
        theHMACSHA1.Key = System.Text.Encoding.UTF8.GetBytes("YOUR_APP_SECRET");
        // The signed message is the query string built by GetAppkey.
        byte[] encyptkey = System.Text.Encoding.UTF8.GetBytes(GetAppkey());
        byte[] sign = theHMACSHA1.ComputeHash(encyptkey);
        return byteToHexStr(sign);
    }
    /// <summary>
    /// 将数据转化为字符串
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public string byteToHexStr(byte[] bytes)
    {
        string returnStr = string.Empty;
        if (bytes != null)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte becomes two uppercase hex digits followed by a space, so {0x0A, 0xFF}
                // gives "0A FF ".
                returnStr += string.Format("{0:X2} ", bytes[i]);
            }
        }
        string[] singleNumber = returnStr.Split(' ');
        string theNeedString = string.Empty;
        // The trailing space leaves an empty last element, which the Length - 1 bound skips. The
        // pieces are lowercased and joined, so "0A FF " becomes "0aff", and null or empty input
        // returns an empty string.
        for (int i = 0; i < singleNumber.Length - 1; i++)
        {
            theNeedString += singleNumber[i].ToLower();
        }
        Debuger.Log(theNeedString);
        return theNeedString;
    }
    /// <summary>
    /// 获取服务器的菜摘要加密
    /// </summary>
    /// <returns></returns>
    public string GetAppkey()
    {
        string uid = PurchaseManager.SharedInstance.UserID;
        Debuger.Log(PurchaseManager.SharedInstance.UserID);
        string appid = "YOUR_APP_ID";
        string cporderid = PurchaseString;
        Debuger.Log(PurchaseString);
        // With app ID A, order O and uid U, the string is "appId=A&cpOrderId=O&uid=U".
        string str = "appId=" + appid + "&cpOrderId=" + cporderid + "&uid=" + uid;
        Debuger.Log(str);
        return str;
    }
    #endregion

    /// <summary>
    /// 获取总共消费
    /// </summary>
    /// <returns></returns>
    public double GetTotalCost()
    {
        double totalCost = 0;
        if (BuyTimes > 0)
        {
            // Uses the current price for every past purchase and ignores bonuses, so BuyTimes 3 at
            // price 6 gives 18.
            totalCost = BuyTimes * Price;

        }
        else
        {
            totalCost = 0;
        }
        return totalCost;
    }
    #endregion
}
