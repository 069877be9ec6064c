// Stand-in for Colorful's CC_Pixelate image effect (Colorful is not rebuilt here; nothing is rendered).
using UnityEngine;

public class CC_Pixelate : MonoBehaviour
{
    public float scale;
}
