// Stand-in for NGUI's NGUITools (the NGUI library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    /// <summary>Activates or deactivates the object; a null object is ignored.</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>
    /// Detaches every child at once (so the parent is empty right away) and destroys it.
    /// </summary>
    public static void DestroyChildren(this Transform t)
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            children.Add(t.GetChild(i));
        }
        foreach (Transform child in children)
        {
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }
}
