/*
 * Keeps an NGUI health bar over a world object. `Ini` stores the target and sets a flag, and the
 * next `Update` parents the bar under "UIRoot" and places it. Every later frame it projects the
 * target's world point to screen space and converts it into UI coordinates that are 1280 units
 * tall.
 */
using UnityEngine;

/// <summary>
/// 血条
/// </summary>
public class HPBar : MonoBehaviour {
	
    [SerializeField]
    private UISprite bloodS;
    private Transform bloodPo;
    private Camera mainCa;
    private GameObject gameUI;
    /// <summary>
    /// `isIni` is a one-shot request flag that `Update` clears.
    /// </summary>
    private bool isIni = false;
    
    public float followVelocityX = 0.0F;
    public float followVelocityY = 0.0F;
    private float maxFollowSpeedX = 50.0F;
    private float maxFollowSpeedY = 50.0F;
    private float followSmoothLagX = 0.01F;
    private float followSmoothLagY = 0.01F;

    private Transform cachedTransform;
    private Transform cachedTargetTransform;
    
    private void Start()
	{
        cachedTransform = transform;
	}
	
	public void Ini(Transform bloodPo)
	{
        isIni = true;
		this.bloodPo = bloodPo;
        cachedTargetTransform = bloodPo;
	}

    private void Ini2()
    {
        // The camera and UI root are looked up only on the first call.
        if (!gameUI)
        {
            mainCa = GameObject.Find("Main Camera").GetComponent<Camera>();
            gameUI = GameObject.Find("UIRoot");
        }
        transform.parent = gameUI.transform;
        transform.localScale = new Vector3(1,1,1);
        transform.localEulerAngles = new Vector3(0, 0, 0);
        transform.localPosition = GetBarPosition();
        SetBlood(1f);
        Cut();
    }

	private void Update()
	{
        if (isIni)
        {
            isIni = false;
            Ini2();
        }
        if (bloodPo && gameUI)
        {
            cachedTransform.localPosition = GetBarPosition();
        }
	}

    public void SetBlood(float b)
    {
        // `b` is the filled share of the sprite, 1 for full health.
        bloodS.fillAmount = b;
    }
    
    private void Cut()
    {
        transform.localPosition = GetBarPosition();
    }

    private void SmoothPostion(Vector3 targetPosition)
    {

        // Eases x and y toward the given point with SmoothDamp, using the velocity fields and a
        // 0.01 s lag.
        float currentX = transform.localPosition.x;
        float currentY = transform.localPosition.y;
        currentX = Mathf.SmoothDamp(currentX, targetPosition.x, ref followVelocityX, followSmoothLagX, maxFollowSpeedX);
        currentY = Mathf.SmoothDamp(currentY, targetPosition.y, ref followVelocityY, followSmoothLagY, maxFollowSpeedY);
        transform.localPosition = new Vector3(currentX, currentY, 0);
    }


    private Vector3 GetBarPosition()
    {
        // The bar sits 1.5 units above the target, plus a quarter of its z, before projection.
        Vector3 v = mainCa.WorldToScreenPoint(cachedTargetTransform.position + new Vector3(0f, 1.5f + cachedTargetTransform.position.z / 4f, 0f));
        // Screen pixels map to a UI space 1280 tall with its origin at the centre. On a 1920×1080
        // screen a = 1.185 and b = 2275.6, so the screen centre (960, 540) maps to (0, 0).
        float a = 1280f / Screen.height;
        float b = 1280f * Screen.width / Screen.height;
        Vector3 v2 = new Vector3(v.x * a - b / 2f, v.y * a - 640f, 0);
        return v2;
    }




}
