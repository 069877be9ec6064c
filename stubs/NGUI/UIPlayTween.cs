// Stand-in for NGUI's UIPlayTween (the NGUI library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays, in one go, the tweens of tweenGroup on tweenTarget (this object when none is set; its
/// children too with includeChildren). resetOnPlay starts each from the beginning; resetIfDisabled
/// does so only for the tweens that had stopped. A target that is not active is left alone.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public bool includeChildren = false;
    public bool resetOnPlay = false;
    public bool resetIfDisabled = false;

    public void Play(bool forward)
    {
        GameObject target = (tweenTarget != null) ? tweenTarget : gameObject;
        if (!target.activeInHierarchy)
        {
            return;
        }

        UITweener[] tweens = includeChildren
            ? target.GetComponentsInChildren<UITweener>()
            : target.GetComponents<UITweener>();

        foreach (UITweener tween in tweens)
        {
            if (tween.tweenGroup != tweenGroup)
            {
                continue;
            }
            bool reset = resetOnPlay || (resetIfDisabled && !tween.enabled);
            tween.Play(forward);
            if (reset)
            {
                tween.ResetToBeginning();
            }
        }
    }
}
