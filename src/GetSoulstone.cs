/*
 * Fills a soul-stone reward panel: getsoulstone sets the count, name and icon, and Playsound plays
 * the sound. UsedforRegister reduces the panel to its icon by hiding the name, count and effect
 * and disabling the audio source, so a later Playsound does not play.
 */
using UnityEngine;

public class GetSoulstone : MonoBehaviour {

    [SerializeField]
    private UISprite SoulStoneIcon;

    [SerializeField]
    private UILabel SoulStoneName;

    [SerializeField]
    private UILabel SoulStoneNum;

    [SerializeField]
    private GameObject effect;

    
    [SerializeField]
    private AudioSource Soundeffect;

    private SoulStoneInfo ThisSoulStoneInfo;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void getsoulstone(SoulStoneInfo soul,int num)
    {
        ThisSoulStoneInfo = soul;
        // The count shows as "X" followed by the number, so 3 becomes "X3".
        SoulStoneNum.text = "X" + num.ToString();
        SoulStoneName.text = ThisSoulStoneInfo.SoulStoneName;
        // The icon reuses hero sprites numbered from SoulStoneID plus one, so SoulStoneID 4 gives
        // "Hero_5".
        SoulStoneIcon.spriteName = "Hero_" + (ThisSoulStoneInfo.SoulStoneID + 1).ToString();
    }

    public void UsedforRegister()
    {
        Soundeffect.enabled = false;
        SoulStoneName.gameObject.SetActive(false);
        SoulStoneNum.gameObject.SetActive(false);
        effect.gameObject.SetActive(false);
    }

    public void Playsound()
    {
        Soundeffect.Play();
    }
}
