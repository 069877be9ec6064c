/*
 * Shows an obtained hero on a result panel: Gethero stores the hero, picks a frame sprite from its
 * grade, then sets the icon and name. Playsound plays the assigned sound separately, so callers
 * choose when the sound is heard.
 */
using UnityEngine;

public class GetHero : MonoBehaviour {

    [SerializeField]
    //显示礼包的框
    private UISprite HeroGrade;
    [SerializeField]
    //display the icon
    private UISprite HeroIcon;
    [SerializeField]
    //display the name
    private UILabel HeroName;
    [SerializeField]
    private AudioSource SoundEffect;

    //get the hero
    private HeroInfo ThisHeroInfo;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnEnable()
    {

    }

     public void Gethero(HeroInfo hero)
    {

        ThisHeroInfo = hero;
        // A grade other than A, B, C, D or S matches no case and leaves the frame sprite as it
        // was.
        switch(ThisHeroInfo.HeroGrade)
        {
            case Grade.A:
                HeroGrade.spriteName = "kuang_A";
                break;
            case Grade.B:
                HeroGrade.spriteName = "kuang_B";
                break;
            case Grade.C:
                HeroGrade.spriteName = "kuang_C";
                break;
            case Grade.D:
                HeroGrade.spriteName = "kuang_D";
                break;
            case Grade.S:
                HeroGrade.spriteName = "kuang_S";
                break;
        }
        // The icon number is HeroID plus one, so HeroID 0 maps to "Hero_1" and HeroID 7 to
        // "Hero_8".
        HeroIcon.spriteName= "Hero_" + (ThisHeroInfo.HeroID + 1).ToString();
        HeroName.text = ThisHeroInfo.HeroName;
    }

    public void Playsound()
    {
        SoundEffect.Play();
        
    }
}
