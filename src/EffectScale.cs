using UnityEngine;

public class EffectScale : MonoBehaviour
{
    public float ScaleIn16To9;
    public float ScaleIn4To3;

    // Use this for initialization
    void Start()
    {
        float vScale = UIHelper.GetAdjustValue(ScaleIn16To9, ScaleIn4To3);
        // The value is set once in Start and on all three axes, so later resolution changes don't
        // rescale this object.
        transform.localScale = new Vector3(vScale, vScale, vScale);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
