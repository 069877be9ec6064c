// Stand-in for FXMaker's NcRotation (FXMaker is not rebuilt here): spins its transform.
using UnityEngine;

public class NcRotation : MonoBehaviour
{
    /// <summary>Degrees per second about the local x, y and z axes.</summary>
    public Vector3 m_vRotationValue;

    void Update()
    {
        Vector3 step = m_vRotationValue * Time.deltaTime;
        transform.Rotate(step.x, step.y, step.z);
    }
}
