/*
 * The view of the loading screen, driven by LoadSceneManager. Each On method switches on one panel
 * and none switches any off. SetLoadProgess updates the bar and the percent label, and SetTips
 * shows a numbered tip picture and its text.
 */
using UnityEngine;

public class LoadingUI : MonoBehaviour
{
    [SerializeField]
    private UISprite tipS;

    [SerializeField]
    private UILabel tipsL;

    [SerializeField]
    private GameObject CommonLoadingUI;
        
    [SerializeField]
    private GameObject NoTipUI;
        
    [SerializeField]
    private GameObject TipUI;
    
    [SerializeField]
    private GameObject blackMask;

    [SerializeField]
    private UILabel progressL;

    /// <summary>
    /// Public so LoadSceneManager.SlowMoveToward can read its fillAmount.
    /// </summary>
    public UISprite loadingBar;

    

    void Start()
    {

    }

    /// <summary>
    /// Used instead of the common panel; LoadSceneManager shows tips only when the black mask is
    /// off.
    /// </summary>
    public void BlackMaskOn()
    {
        NGUITools.SetActive(blackMask,true);
    }

    public void CommonLoadingUIOn()
    {
        NGUITools.SetActive(CommonLoadingUI,true);
    }

    public void NoTipUIOn()
    {
        NGUITools.SetActive(NoTipUI,true);
    }

	public void SetLoadProgess(float progess)
    {
        // Only values above 1 are clamped; no lower bound is applied.
        if (progess > 1)
        {
            progess = 1;
        }
        loadingBar.fillAmount = progess;
        // One decimal place; e.g. 0.456 shows as 45.6%.
        progressL.text = (progess*100).ToString(".0") + "%";
    }

    public void SetTips(int curTip)
    {
        NGUITools.SetActive(TipUI,true);
        // The sprite name is built from the number, e.g. tip 3 uses tips3, so the atlas needs one
        // sprite per tip.
        tipS.spriteName = "tips" + curTip;

        // Numbers outside 1 to 14 leave the label text as it was, while the sprite name is still
        // set.
        switch (curTip)
        {
            case 1:
                tipsL.text = "金币罐子需要3个英雄触碰来激活，激活金币罐子可以获得大量分数哦";
                break;
            case 2:
                tipsL.text = "只有远程英雄在竖列状态时能打到飞行怪物";
                break;
            case 3:
                tipsL.text = "点击英雄头像来施放主动技能";
                break;
            case 4:
                tipsL.text = "赠人苹果手留余香，快给好友送苹果吧";
                break;
            case 5:
                tipsL.text = "精灵是你最好的伙伴";
                break;
            case 6:
                tipsL.text = "主角通过战斗来升级，别忘了用金币升级其他英雄哦";
                break;
            case 7:
                tipsL.text = "获得神器的英雄会觉醒哦，一般人我不告诉他~";
                break;
            case 8:
                tipsL.text = "三星过关后，就能扫荡该关卡了哦";
                break;
            case 9:
                tipsL.text = "每天做日常任务，再也不用担心经验、金币不够花~";
                break;
            case 10:
                tipsL.text = "掉坑会损失很多血量";
                break;
            case 11:
                tipsL.text = "多余的装备别急着卖，可以当做强化材料";
                break;
            case 12:
                tipsL.text = "杂货店的蕾琦娜经常会上新货，可以多去逛逛呢";
                break;
            case 13:
                tipsL.text = "主角重伤时，战斗就失败了";
                break;
            case 14:
                tipsL.text = "完成探险模式中的任务可以提升英雄们的战斗力哦";
                break;
        }
    }
}
