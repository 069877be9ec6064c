// Stand-in for RenderQueueModifier, a project-side script of the NGUI extras (the NGUI library is not rebuilt here).
using UnityEngine;

/// <summary>
/// Draws the object's renderers just in front of the widget m_target; headless there is no
/// drawing, so it keeps the widget it follows.
/// </summary>
public class RenderQueueModifier : MonoBehaviour
{
    public UIWidget m_target;
}
