// Stand-in for Colorful's CC_DoubleVision image effect (Colorful is not rebuilt here; nothing is rendered).
using UnityEngine;

public class CC_DoubleVision : MonoBehaviour
{
    public float amount;
}
