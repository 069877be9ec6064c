/*
 * Header showing the user's name, level, head icon, exp bar and team power; Update re-reads all of
 * them from User.Me and HeroManager every frame.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;


public class SimpleUserInfoUI : MonoBehaviour {


    [SerializeField]
    private UILabel userName;
    [SerializeField]
    private UILabel userLevel;
    [SerializeField]
    private UISprite headIcon;
    [SerializeField]
    private UISprite expBar;
    [SerializeField]
    private UILabel teamPower;

    /// <summary>
    /// Awake fills in the name and level before the first frame is drawn.
    /// </summary>
    private void Awake()
    {
        userName.text = User.Me.UserName;
        userLevel.text = User.Me.CurrentLevel.ToString();
    }

    // Use this for initialization
    private void Start ()
	{
	
	}
	
	// Update is called once per frame
	private void Update () {
	    userName.text = User.Me.UserName;
	    userLevel.text = User.Me.CurrentLevel.ToString();
	    headIcon.spriteName = HeroUIUtil.GetHeadSpriteName(User.Me.HeadIconID);
	    // The fill is current exp over the table entry for the current level, e.g. 150 of 600
	    // gives 0.25; the float cast keeps the division fractional.
	    expBar.fillAmount = (float) User.Me.CurrentExp / LevelUpData.LevelUpTable[User.Me.CurrentLevel];
        teamPower.text = HeroManager.SharedInstance.GetCurrentTeamPower().ToString("0");
	}
}
