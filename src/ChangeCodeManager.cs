/*
 * Lets the player redeem a gift code. The change button reads the typed code, shows the server
 * wait state and calls the "exchangeGifts" server code entry with the current user's URI and the
 * code. The asynchronous callback clears the wait state on each path. On success it parses gold,
 * diamonds and a '#'-separated soul stone field from the returned JSON, fills the reward window,
 * saves game data and hides this page. An error or an unsuccessful reply shows a short message
 * instead. Start wires both buttons, so it must run before any click is handled.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;
using JsonOrg;

/// <summary>
/// 玩家换取礼包码功能管理
/// </summary>
public class ChangeCodeManager : MonoBehaviour {
    /// <summary>
    /// 取消按钮
    /// </summary>
    [SerializeField]
    GameObject CloseButton;
    /// <summary>
    /// 兑换按钮
    /// </summary>
    [SerializeField]
    GameObject ChangeButton;
    /// <summary>
    /// 兑换码
    /// </summary>
    [SerializeField]
    UILabel inputCode;
    /// <summary>
    /// 奖励窗口
    /// </summary>
    [SerializeField]
    GameObject RewardUI;
    /// <summary>
    /// 玩家服务器URL
    /// </summary>
    System.Uri theUseruri;
    /// <summary>
    /// 玩家输入的兑换码
    /// </summary>
    string theCode;
    // Use this for initialization
    void Start () {
        UIEventListener.Get(ChangeButton).onClick += delegate(GameObject game)
        {
            GettheCode();
        };
        UIEventListener.Get(CloseButton).onClick += delegate(GameObject game)
        {
            ClosePage();
        };
        // Needs a logged-in Kii user when this component starts, because the URI is read from the
        // current user at that moment.
        theUseruri = KiiCorp.Cloud.Storage.KiiUser.CurrentUser.Uri;
    }
    void Update () {
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    void ClosePage()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 获取玩家输入的礼包码 向服务器申请替换
    /// </summary>
    void GettheCode()
    {
        // The label text is taken as it is, with no trimming or empty check, so the server alone
        // decides whether the code is valid.
        theCode = inputCode.text;
        Debuger.Log(theCode);
        // The wait state started here is cleared only inside the server callback, which is why the
        // request is sent right after it.
        ServerManager.SharedInstance.WaitingForServerResponce();
        GetCodeCallback();
    }
    /// <summary>
    /// 向服务器发送兑换码 并且进行是返回继续操作
    /// </summary>
    void GetCodeCallback()
    {
        KiiServerCodeEntry func = Kii.ServerCodeEntry("exchangeGifts");
        JsonObject parameter = new JsonObject();
        parameter.Put("userUri", KiiUser.CurrentUser.Uri);
        parameter.Put("exchangeKey", theCode);
        KiiServerCodeEntryArgument args = KiiServerCodeEntryArgument.NewArgument(parameter);
        // Execute runs asynchronously, and the delegate receives either an exception or a result.
        func.Execute(args, delegate(KiiServerCodeEntry entry, KiiServerCodeEntryArgument args_, KiiServerCodeExecResult result, System.Exception e_)
        {
            // Any exception from the call, whatever its cause, is shown to the player as an
            // invalid code.
            if (e_ != null)
            {
                Debuger.Log(e_.ToString());
                MessageBox.SharedInstance.ShowShortMessage("无效兑换码");
                ServerManager.SharedInstance.CancelWaitingForResponce();
                return;
            }
            ServerManager.SharedInstance.CancelWaitingForResponce();
            // The server code returns its JSON as a string under "returnedValue", so that string
            // is parsed again into an object.
            JsonObject json = new JsonObject(result.ReturnedValue.GetString("returnedValue"));
            
            if (json.GetBoolean("isSuccess"))
            { 
                string reward = string.Empty;
                reward += json.GetInt("Gold").ToString() + json.GetInt("Diamond").ToString() + json.GetString("SoulStone");
                string title=json.GetString("name");
                int gold=json.GetInt("Gold");
                int diamond=json.GetInt("Diamond");
                string soulStone = string.Empty;
                soulStone += json.GetString("SoulStone");
                // A value of "12#5" splits into ID 12 and amount 5.
                string[] singleSoulStone = soulStone.Split('#');                
                //数据转换
                int soulstoneID = FileHelper.ParseInt(singleSoulStone[0]);
                // Without a '#', for example "12", both ID and amount come from element 0, giving
                // ID 12 and amount 12.
                int soulstoneAmount = FileHelper.ParseInt(singleSoulStone[singleSoulStone.Length > 1 ? 1 : 0]);
                ShowReward(soulstoneID,soulstoneAmount,gold,diamond,title);
                ServerManager.SharedInstance.CancelWaitingForResponce();
            }
            else
            {
                // When the server reports failure, its "error" text is shown to the player
                // unchanged.
                string thebackError = json.GetString("error");
                Debuger.Log(thebackError);
                MessageBox.SharedInstance.ShowShortMessage(thebackError);
                ServerManager.SharedInstance.CancelWaitingForResponce();
                //提示玩家 兑换码无效 并且消除等待
            }

            int execution_count = result.ExecutedSteps;
        });
    }
    /// <summary>
    /// 兑换成功 获取礼物
    /// </summary>
    /// <param name="heroID"></param>
    /// <param name="amount"></param>
    /// <param name="gold"></param>
    /// <param name="diamond"></param>
    void ShowReward(int heroID, int amount, int gold, int diamond,string name)
    {
        // The window is activated before its setters run. After GetReward, game data is saved and
        // this page hides itself.
        RewardUI.gameObject.SetActive(true);
        RewardUI.GetComponent<CommonRewardUI>().SetTitle(name);
        RewardUI.GetComponent<CommonRewardUI>().SetSoulStoneReward(heroID, amount);
        RewardUI.GetComponent<CommonRewardUI>().SetReward(gold, diamond);
        RewardUI.GetComponent<CommonRewardUI>().GetReward();
        ServerDataManager.SharedInstance.SaveGameData();
        ClosePage();
    }
}
