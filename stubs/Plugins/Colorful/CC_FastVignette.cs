// Stand-in for Colorful's CC_FastVignette image effect (Colorful is not rebuilt here; nothing is rendered).
using UnityEngine;

public class CC_FastVignette : MonoBehaviour
{
    public float darkness;
}
