/*
 * Runs a small animation cycle on a display model. An idle phase plays "show1" for a random few
 * seconds, then one of two timed "show2" phases plays, and the cycle returns to idle. OnEnable
 * restarts the cycle and OnDisable halts it through isAction.
 */
using UnityEngine;

public class PetShow : MonoBehaviour {
    [SerializeField]
    private new Animation animation;

    private bool isIdle = true;
    private bool isShow = false;
    private bool isCele = false;
	
    private float celeTime = 0;
    private float idleTime = 0;
    private float showTime = 0;
  
    private bool isAction;
    private int curVocalCount = 0;

	
	void Awake () {

		WwwDataManager.LinkShader(gameObject);
	}

    void Start()
    {
        // The integer overload excludes the upper bound, so idle lasts 3, 4 or 5 seconds.
        idleTime = Random.Range(3, 6);
        isIdle = true;
        isShow = false;
    }

   
    void Update ()
    {
      
        if (isAction)
        {
            if (isCele)
            {
                if (celeTime > 0)
                {
                    celeTime -= Time.deltaTime;
                    // CrossFade is called on every frame while the timer runs, which keeps the
                    // target clip playing.
                    animation.CrossFade("show2");
                }
                else
                {
                    isCele = false;
                    idleTime = Random.Range(3, 6);
                    isIdle = true;
                    isShow = false;
                }

            }
            else if (isIdle)
            {
                if (idleTime > 0)
                {
                    idleTime -= Time.deltaTime;
                    animation.CrossFade("show1");
                }
                else
                {
                    isIdle = false;
                    // A roll of 0 out of 0 to 2 goes to Cele (one in three). Rolls of 1 or 2 go to
                    // Show.
                    int rand = Random.Range(0, 3);
                    if (rand == 0)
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
                    animation.CrossFade("show2");
                }
                else
                {
                    // isShow is left true here, but isIdle is checked first, so the idle branch
                    // takes over on the next frame.
                    isIdle = true;
                    idleTime = Random.Range(3, 6);
                }
            }
        }
    }


    void Cele()
    {
        if (!isCele)
        {
           
            // The phase lasts 82% of the "show2" clip length: a 2 second clip gives 1.64 seconds.
            // Resetting time to 0 restarts the clip.
            celeTime = animation["show2"].length * 0.82f;
            animation["show2"].time = 0f;
           
            isCele = true;
      
        }
    }
    void Show()
    {
      
        showTime = animation["show2"].length * 0.82f;
        animation["show2"].time = 0f;
      
        isShow = true;
     

    }
    void OnEnable()
    {
        // On enable the first idle lasts 2, 3 or 4 seconds, shorter than the 3 to 5 used
        // elsewhere.
        idleTime = Random.Range(2, 5);
        isCele = false;
        isIdle = true;
        isShow = false;
        isAction = true;
      

        Debuger.Log("hero became visible");
    }

    void OnDisable()
    {
        // With isAction false, Update does nothing until OnEnable runs again.
        isAction = false;

        Invoke("StopVocal", 0.5f);

        Debuger.Log("hero became invisible");
    }
    void StopVocal()
    {
       


    }
}
