/*
 * Places and fills a monster's UI health bar. Ini only marks the bar for setup; the next Update
 * moves it under the UIRoot object at the target's screen position with a full fill. After
 * StartAttack the bar follows its target every frame, and SetBlood sets the sprite fill from a 0–1
 * fraction.
 */
using UnityEngine;

public class MBloodBar : MonoBehaviour {
    [SerializeField]
    private UISprite bloodS;
	[SerializeField]
    private Transform bloodPo;
	private Camera mainCa;
    private GameObject gameUI;
    private bool isIni=false;
    private bool isInitialized = false;
	private bool startAttack=false;

	private Transform cachedTransform;
	private Transform cachedTargetTransform;

	void Start()
	{
		cachedTransform = transform;
		cachedTargetTransform = bloodPo;
	}

    /// <summary>
    /// Clears all three flags, so the bar needs Ini again and stops following until StartAttack.
    /// </summary>
    public void Reset()
    {
        isIni = false;
        isInitialized = false;
        startAttack = false;
    }

    public void Ini()//First scene couldn't find scene, so we find ui by self.
    {
        isIni = true;
    }

    /// <summary>
    /// Runs from Update instead of from Ini, so Start has already cached the transforms it uses.
    /// The camera and UIRoot are looked up only while no camera is cached.
    /// </summary>
    private void Ini2()
    {
        if (!mainCa)
        {
            mainCa = GameObject.Find("Main Camera").GetComponent<Camera>();
            gameUI = GameObject.Find("UIRoot");
        }
        transform.parent = gameUI.transform;
        transform.localScale = new Vector3(0.75f, 0.75f, 1);
		transform.localEulerAngles=new Vector3(0,0,0);
		transform.localPosition=GetBarPosition();
        SetBlood(1.0f);
        isInitialized = true;
        cachedTransform.localPosition = GetBarPosition();
    }

	public void StartAttack()//When monster start attacking, we update our blood bar;
	{
		startAttack=true;
	}

    void Update()
    {
        if (isIni)
        {
            isIni = false;
            Ini2();
        }

		// Following needs setup to have finished and a camera to have been found.
		if(startAttack && isInitialized && mainCa)
		{
			cachedTransform.localPosition = GetBarPosition();
		}
    }

    public void SetBlood(float b)
    {
        Debuger.Log("Set blood amout=" + b);
        bloodS.fillAmount = b;
    }

	private Vector3 GetBarPosition()
	{
		// Projects the anchor raised by a quarter of its z on the y axis, giving screen pixels.
		Vector3 temp4 = mainCa.WorldToScreenPoint(cachedTargetTransform.position+new Vector3(0,cachedTargetTransform.position.z/4.0f,0));
		
		// Converts pixels to UI units for a 1280-unit-high root centred at 0. On a 1920×1080
		// screen, ratio = 1.185 and width = 2275.6, so the pixel (960, 540) maps to (0, 0).
		float ratio = 1280f / Screen.height;
		float width = 1280f * Screen.width / Screen.height;
		Vector3 temp5 = new Vector3(temp4.x * ratio - width / 2.0f, temp4.y * ratio - 640, 0.0f);

		return temp5;
	}
}
