// Stand-in for NGUI's UIToggledObjects (the NGUI library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the objects of activate (and hides those of deactivate) while the UIToggle beside it is
/// on, and the reverse while it is off.
/// </summary>
public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate;
    public List<GameObject> deactivate;

    private bool mHooked = false;

    private void Awake()
    {
        Hook();
    }

    private void Start()
    {
        // The toggle may have been added after this script.
        Hook();
    }

    private void Hook()
    {
        UIToggle[] toggles = GetComponents<UIToggle>();
        if (!mHooked && toggles.Length > 0)
        {
            mHooked = true;
            toggles[0].onChange.Add(new EventDelegate(Toggle));
        }
    }

    private void Toggle()
    {
        if (!enabled || UIToggle.current == null)
        {
            return;
        }
        bool state = UIToggle.current.value;
        if (activate != null)
        {
            foreach (GameObject go in activate)
            {
                NGUITools.SetActive(go, state);
            }
        }
        if (deactivate != null)
        {
            foreach (GameObject go in deactivate)
            {
                NGUITools.SetActive(go, !state);
            }
        }
    }
}
