// Stand-in for Unity Standard Assets' BlurOptimized image effect (not rebuilt here; nothing is rendered).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize = 3f; // the Standard Assets default; the scene's value is unknown
    }
}
