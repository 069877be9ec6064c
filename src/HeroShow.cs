/*
 * Loops a displayed hero model through idle, show and cele animations while the object is active.
 * Update runs a small timer state machine that checks the celebrate flag first, then idle, then
 * show; each idle period ends in a random pick between celebrating (one time in three) and show.
 * OnEnable restarts the cycle in idle and OnDisable halts it, so activating and deactivating the
 * object starts and stops the animation.
 */
using UnityEngine;
public class HeroShow : MonoBehaviour {

    // 英雄站立展示逻辑
    #region 方法

    void Awake()
    {
        //关联着色器
        WwwDataManager.LinkShader(this.gameObject);
    }

    // Use this for initialization
    void Start () 
    {
        // Random.Range with int arguments excludes the upper bound, so idle lasts 2, 3 or 4
        // seconds.
        idleTime = Random.Range(2,5);
        isIdle = true;
        isShow = false;
        // animation 
        animation = GetComponent<Animation>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (isAction)
        {
            if (isCele)
            {
                if (celeTime > 0)
                {
                    celeTime -= Time.deltaTime;
                    animation.CrossFade("cele");
                }
                else
                {
                    isCele = false;
                    idleTime = Random.Range(2, 5);
                    isIdle = true;
                    isShow = false;
                }
            }
            else if (isIdle)
            {
                if (idleTime > 0)
                {
                    idleTime -= Time.deltaTime;
                    animation.CrossFade("idle");
                }
                else
                {
                    isIdle = false;
                    // Range(0, 3) yields 0, 1 or 2, so celebrating is chosen one time in three.
                    if (Random.Range(0, 3) == 0)
                    {
                        Cele();
                    }
                    else
                    {
                        Show();
                    }
                }
            }
            else if (isShow)
            {
                if (showTime > 0)
                {
                    showTime -= Time.deltaTime;
                    animation.CrossFade("show");
                }
                else
                {
                    // isShow stays true here, but idle is checked first, so the next 4 to 6
                    // seconds are idle before another random pick.
                    isIdle = true;
                    idleTime = Random.Range(4, 7);
                }
            }
        }
    }

    private void Cele()
    {
        if (!isCele)
        {
            // A celebration always lasts 3 seconds, after which Update returns to idle for 2 to 4
            // seconds.
            celeTime = 3f;
            isCele = true;
        }
    }

    private void Show()
    {
        // Show lasts 1, 2 or 3 seconds.
        showTime = Random.Range(1, 4);
        isShow = true;
    }

    void OnEnable() 
    {
        idleTime = Random.Range(2, 5);
        isCele = false;
        isIdle = true;
        isShow = false;
        isAction = true;
        Debuger.Log("hero became visible");
    }
    void OnDisable()
    { 
        isAction = false;
        // StopVocal is called 0.5 s later by name through MonoBehaviour.Invoke, so renaming it
        // would break this string-based call.
        Invoke("StopVocal", 0.5f);
        Debuger.Log("hero became invisible");
    }

    private void StopVocal()
    {
    }

    #endregion
    #region 变量
    private  Animation  animation;

    public bool isIdle = true;
    
    private bool isShow = false;

    //庆祝起来
    private bool isCele = false;
    //庆祝时间
    private float celeTime = 0; 

    private float idleTime = 0;

    private float showTime = 0;

    private bool isAction = false;

    private int curVocalCount = 0;
    #endregion



}
