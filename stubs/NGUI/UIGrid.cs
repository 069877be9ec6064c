// Stand-in for NGUI's UIGrid (the NGUI library is not rebuilt here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its active children out in cells of cellWidth x cellHeight, the first at startPosition:
/// left to right then down (Horizontal) or top to bottom then right (Vertical), maxPerLine to a
/// line (0: one line). It lays them out on its first frame and each time it is enabled again, then
/// disables itself; Reposition lays them out at once.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public Vector3 startPosition = Vector3.zero;

    private void Update()
    {
        Reposition();
        enabled = false;
    }

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child != null && child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }

        for (int i = 0; i < children.Count; i++)
        {
            int along = (maxPerLine > 0) ? i % maxPerLine : i;
            int line = (maxPerLine > 0) ? i / maxPerLine : 0;
            int column = (arrangement == Arrangement.Horizontal) ? along : line;
            int row = (arrangement == Arrangement.Horizontal) ? line : along;

            Transform child = children[i];
            float z = child.localPosition.z;
            child.localPosition = new Vector3(
                startPosition.x + cellWidth * column,
                startPosition.y - cellHeight * row,
                z);
        }
    }
}
