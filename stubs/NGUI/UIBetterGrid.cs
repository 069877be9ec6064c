// Stand-in for UIBetterGrid, a project-side extension of NGUI's grid (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// The list grid of the friend and rank pages: a UIGrid that stacks its rows from the top down;
/// ReInitialize lays out the rows it holds now.
/// </summary>
public class UIBetterGrid : UIGrid
{
    public UIBetterGrid()
    {
        arrangement = Arrangement.Vertical;
    }

    public void ReInitialize()
    {
        Reposition();
    }
}
