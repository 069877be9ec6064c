/*
 * Plays the opening eye animation of the tutorial scene: eyelid tweens open and close while the
 * blur changes toward each action's target. Each entry of EyeActions is one move, and the steps
 * form a loop: EyeAction waits the previous entry's w seconds, StartEyeAction starts the move, and
 * the upper eyelid's tween completion calls EyeAction again. After the last entry, control passes
 * to the first tutorial action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 教程开头场景
/// </summary>
public class TutorialSceneOpen : MonoBehaviour 
{
    [SerializeField]
    GameObject upperEyelid;
    [SerializeField]
    GameObject lowerEyelid;
    [SerializeField]
    UnityStandardAssets.ImageEffects.BlurOptimized _blur;
    [SerializeField]
    UILabel introLabel;
    [SerializeField]
    TweenAlpha _labelTween;

    /// <summary>
    /// 眼睛的动作列表
    /// x为目标动作的振幅
    /// y为花在动作上的时间
    /// z为指定当前动作的模糊程度
    /// w为本动作结束后等待时间
    /// </summary>
    public Vector4[] EyeActions;
    private int curActionStep = 0;
    private bool isEyeMoving;

    void Start()
    {
        _blur.enabled = true;
        EyeAction();
    }

    /// <summary>
    /// Maps amount onto the eyelid height: 0 gives 690, 1 gives 1430, 0.5 gives 1060; the lower lid
    /// mirrors it below zero. Only the upper tween has a completion callback, so EyeAction runs
    /// once per move.
    /// </summary>
    void EyeMoveTo(float amount,float time,float targetBlurSize)
    {
        isEyeMoving = true;
        float upperTargetPos = 1430f;
        float lowerTargetPos = 690f;
        float curTargetPos = lowerTargetPos + (upperTargetPos - lowerTargetPos) * amount;
        iTween.MoveTo(upperEyelid, iTween.Hash("position", new Vector3(0f, curTargetPos, 0f), "islocal", true, "time", time, "easetype", "linear", "oncomplete", "EyeAction", "oncompletetarget", gameObject));
        iTween.MoveTo(lowerEyelid, iTween.Hash("position", new Vector3(0f, -curTargetPos, 0f), "islocal", true, "time", time, "easetype", "linear"));
        StartCoroutine(BlurSizeTo(targetBlurSize,time));
    }

    IEnumerator BlurSizeTo(float targetSize,float time)
    {
        float curSize = _blur.blurSize;
        // Changes the blur at a constant rate over the move time, e.g. from 3 to 0 over 2 s is
        // -1.5 per second. The loop also ends when isEyeMoving is false, and a target of 0 turns
        // the blur off afterwards.
        float deltaSize = (targetSize - curSize) / time;
        float timePassed = 0f;
        while (timePassed < time && isEyeMoving)
        {
            _blur.blurSize += deltaSize * Time.deltaTime;
            timePassed += Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        if (targetSize == 0f)
            _blur.enabled = false;
    }

    void EyeAction()
    {
        switch (curActionStep)
        {
            case 2:
                introLabel.text = "我是在做梦吗......";
                _labelTween.Play();
                break;
            default:
                break;
        }

        // While entries remain, the next move starts after the wait stored in the current entry's
        // w; once all are used, the sequence ends.
        if (curActionStep < EyeActions.Length)
            Invoke("StartEyeAction", EyeActions[curActionStep].w);
        else
            EyeActionEnd();
    }

    void StartEyeAction()
    {
        switch (curActionStep)
        {
            case 0:
                // Steps 0 and 2 play the label tween in reverse as their move begins.
                _labelTween.Play(false);
                break;
            case 2:
                _labelTween.Play(false);
                break;
        }


        isEyeMoving = false;
        EyeMoveTo(EyeActions[curActionStep].x, EyeActions[curActionStep].y,EyeActions[curActionStep].z);
        curActionStep++;
    }

    /// <summary>
    /// 眼睛动作结束
    /// </summary>
    void EyeActionEnd()
    {
        TutorialDirectorAction1.SharedInstance.StartAction1();
    }
}
