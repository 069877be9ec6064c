using UnityEngine;

public class ShortMessage : MonoBehaviour {

    [SerializeField]
    private UILabel content;


	// Use this for initialization
	void Start ()
	{
	    GetComponent<UIPlayTween>().resetIfDisabled = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetContent(string text)
    {
        content.text = text;
    }

    /// <summary>
    /// Runs on every SetActive(true), so the reused notice replays its tweens. tweenGroup must be
    /// set before each Play.
    /// </summary>
    void OnEnable()
    {
        //播放渐变
        GetComponent<UIPlayTween>().tweenGroup = 0;
        GetComponent<UIPlayTween>().Play(true);

        //播放前进动画
        GetComponent<UIPlayTween>().tweenGroup = 1;
        GetComponent<UIPlayTween>().Play(true);
    }
   
}
