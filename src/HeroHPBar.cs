/*
 * Drives one hero's head icon on the game HUD: health fill, skill cooldown mask, and slot
 * placement. `SetHead` binds the hero and skill type, and `InitializeHead` starts the first short
 * cooldown. `Update` then counts it down and, at zero, enables the icon for a press (active skill)
 * or messages the hero (auto skills). `ReOrder` slides the icon to its slot and queues at most one
 * follow-up move while a tween runs. `Die` drops it and destroys it.
 */
using UnityEngine;

public class HeroHPBar : MonoBehaviour {
    [SerializeField]
    private UISprite bar;
    [SerializeField]
    private UISprite headS;
    [SerializeField]
    private UISprite headFrameS;
    [SerializeField]
    private GameObject enabledFxS;
    [SerializeField]
    private UISprite maskS;
    [SerializeField]
    private GameObject friendS;
    [SerializeField]
    private GameObject autoFx;
    public int curPo;
    private GameObject hero;
    public int heroID;
    [SerializeField]
    private TweenColor hurtColorTw;

    private UIWidget _widget;
    private bool isReorder;
    private int curReOrderPo;
    /// <summary>
    /// Set when a reorder arrives mid-tween. `ReOrderEnd` then schedules one `NextReOrder` that
    /// moves to the latest `curPo`.
    /// </summary>
    private bool hasNextReOrder;
    private float lastHPRate = 1;
    public bool isSkillReady;
    private bool isBorn = true;

    private bool isDie;
    private void Awake()
    {
        _widget = GetComponent<UIWidget>();
    }

	void Start () {
	
	}
	
	void Update () {
        // Passive skills never count down or become ready.
        if (_skillType == SkillType.PassiveSkill)
        {
            return;
        }
        if (!isSkillReady && curSkillCD > 0)
        {
            curSkillCD -= Time.deltaTime;
            // The mask shows the remaining share of `skillCD`. A first cooldown of 3 s against a
            // 35 s `skillCD` starts the mask at about 0.086, not full.
            maskS.fillAmount = curSkillCD / skillCD;
            if (curSkillCD <= 0)
            {
                isSkillReady = true;
                switch (_skillType)
                {
                    case SkillType.ActiveSkill:
                        ActiveSkillReady();
                        break;
                    case SkillType.AutoSkill:
                        AutoSkillReady();
                        break;
                    case SkillType.DirectAutoSkill:
                        AutoSkillReady();
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Until `SetHead` runs, the icon acts as passive and its 35 s defaults are used.
    /// </summary>
    private SkillType _skillType = SkillType.PassiveSkill;
    private float skillCD = 35f;
    private float curSkillCD = 35f;

    public void SetHead(int hid, float cd, GameObject h, SkillType _sType)
    {
        heroID = hid;
        headS.spriteName = HeroUIUtil.GetHeadSpriteName(heroID);
        skillCD = cd;
        hero = h;
        _skillType = _sType;
        Debuger.Log("SkillCD=" + skillCD);
    }

    public void FriendIconOn()
    {
        NGUITools.SetActive(friendS, true);
        // The stored id is negated for friend heroes. `OnPress` passes this negated value to
        // `GetHeroGameObjectByID`.
        heroID *= -1;
    }

    public void InitializeHead(int po)
    {
        maskS.fillAmount = 1;
        // During the unfinished Stage1 tutorial on level 1, the first skill becomes ready after
        // 5.9 s, not 3 s.
        if (!GameStateManager.isTest && LevelModeResourceManager.levelID == 1 && !TutorialManager.SharedInstance.FinishedTutorialTags.Contains("Stage1"))
        {
            curSkillCD = 5.9f;
        }
        else
        {
            curSkillCD = 3f;
        }
        NGUITools.SetActive(enabledFxS, false);
        autoFx.SetActive(false);
        gameObject.GetComponent<Collider>().enabled = false;
        isSkillReady = false;
        curPo = po;
        // Lower positions get higher widget depth, e.g. position 0 draws at depth 5.
        _widget.depth = 5 - po;
        InitializeSkill(_skillType);
    }

    public void SetHP(float h)
    {
        bar.fillAmount = h;
        // The hurt flash plays only when health falls, not on equal or higher values.
        if (h < lastHPRate)
        {
            hurtColorTw.ResetToBeginning();
            hurtColorTw.Play(true);
        }
        lastHPRate = h;
    }

    public void TweenFinish()
    {
        hurtColorTw.ResetToBeginning();
    }

    private void FullHP()
    {
        bar.fillAmount = 1;
        lastHPRate = 1;
    }

    public void ReOrder(int po)
    {
        if (isDie)
        {
            return;
        }
        curPo = po;
        if (isBorn)
        {
            isBorn = false;
            // The slot x is 130 × (count/2 - 0.5) - 130 × curPo, centring the row. With 4 heroes,
            // positions 0 to 3 get 195, 65, -65 and -195. A newly born icon is first placed at y
            // -70, then rises to y 70.
            transform.localPosition = new Vector3(130 * (GameHeroManager.SharedInstance.curHeroCount / 2f - 0.5f) - 130 * curPo, -70, 0);
        }
        if (!isReorder)
        {
            // Each icon starts 0.1 s after the previous position, at 600 units/s.
            iTween.MoveTo(this.gameObject, iTween.Hash("x", 130 * (GameHeroManager.SharedInstance.curHeroCount / 2f - 0.5f) - 130 * curPo, "y", 70,
                                                       "z", 0, "speed", 600f, "islocal", true, "delay", .1f + .1f * curPo,
                                                       "easetype", "linear", "oncomplete", "ReOrderEnd"
                                                       )
                          );
            isReorder = true;
            curReOrderPo = curPo;
        }
        else
        {
            // The move is not restarted mid-flight. Only the newest `curPo` is used when
            // `NextReOrder` runs.
            hasNextReOrder = true;
        }
        Debuger.Log("Head ReOrder+total=" + GameHeroManager.SharedInstance.curHeroCount + "mynum= " + curPo);
    }

    private void ReOrderEnd()
    {
        isReorder = false;
        if (hasNextReOrder)
        {
            // The queued move starts 0.2 s after the current one ends.
            Invoke("NextReOrder", .2f);
        }
    }

    private void NextReOrder()
    {
        if (isDie)
        {
            return;
        }
        if (!isReorder)
        {
            hasNextReOrder = false;
            iTween.MoveTo(this.gameObject, iTween.Hash("x", 130 * (GameHeroManager.SharedInstance.curHeroCount / 2f - 0.5f) - 130 * curPo, 
                                                       "y", 70, "z", 0, 
                                                       "speed", 600f, "islocal", true, 
                                                       "delay", .1f + .1f * curPo,
                                                       "easetype", "linear", 
                                                       "oncomplete", "ReOrderEnd")
                          );
            isReorder = true;
            curReOrderPo = curPo;
            Debuger.Log("Next Reorder: Head" + heroID + " ReOrder+total=" + GameHeroManager.SharedInstance.curHeroCount + "mynum= " + curPo);
        }
    }

    public void Die()
    {
        // With `isDie` set, later `ReOrder` and `NextReOrder` calls are ignored while the icon
        // slides down to y -70.
        isDie = true;
        Invoke("Die2", .3f);
        gameObject.GetComponent<Collider>().enabled = false;

        iTween.MoveTo(gameObject, iTween.Hash("x",transform.localPosition.x,
                                              "y",-70,
                                              "z",0,
                                              "speed", 600f,
                                              "islocal", true,
                                              "easetype","linear",
                                              "oncomplete", "ReOrderEnd"));
    }

    private void Die2()
    {
        // After 0.3 s the manager is told that the heads changed, and the icon is destroyed.
        GameHeroManager.SharedInstance.HeadChanges();
        Destroy(gameObject);
    }

    private void InitializeSkill(SkillType _sType)
    {
        switch (_sType)
        {
            case SkillType.ActiveSkill:
                break;
            case SkillType.PassiveSkill:
                maskS.fillAmount = 0;
                NGUITools.SetActive(enabledFxS, false);
                gameObject.GetComponent<Collider>().enabled = false;
                break;
            case SkillType.AutoSkill:
                break;
            case SkillType.DirectAutoSkill:
                break;
            default:
                break;
        }
    }

    public void SkillStartCoolDown()
    {
        Debuger.Log("Skill cool down");
        maskS.fillAmount = 1;
        // The full cooldown is scaled by the global `skillCDRate`.
        curSkillCD = skillCD * GameStateManager.skillCDRate;
        if (_skillType == SkillType.ActiveSkill)
        {
            // Active skills lose their ready effects and press collider until the next cooldown
            // ends.
            NGUITools.SetActive(enabledFxS, false);
            autoFx.SetActive(false);
            gameObject.GetComponent<Collider>().enabled = false;
        }
        isSkillReady = false;
    }

    private void ActiveSkillReady()
    {
        // Enabling the collider is what lets `OnPress` receive touches on this icon.
        gameObject.GetComponent<Collider>().enabled = true;
        NGUITools.SetActive(enabledFxS, true);
        autoFx.SetActive(true);
        if (GameMenuManager.SharedInstance.skillTutorialOn)
        {
            GameMenuManager.SharedInstance.skillTutorialOn = false;
            TutorialManager.SharedInstance.ShowNextStep(TutorialManager.SharedInstance.NextStepID, null);
            // With the skill tutorial on, the game is frozen at this ready moment until `OnPress`
            // resumes it.
            Time.timeScale = 0;
        }
    }
    
    private void AutoSkillReady()
    {
        // Auto skills are signalled to the hero by message name. The hero reference comes from
        // `SetHead`.
        hero.SendMessage("AutoSkillReady");
    }

    private void OnPress(bool isPressed)
    {
        // Presses are ignored during a super skill or while paused.
        if (GameStateManager.isPlayingSuperSkill || GameMenuManager.SharedInstance.gamePaused)
        {
            return;
        }
        if (isSkillReady && isPressed)
        {
            if (!GameStateManager.isTest && TutorialManager.SharedInstance.IsInTutorialState && Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
            GameHeroManager.SharedInstance.GetHeroGameObjectByID(heroID).SendMessage("StartActiveSkill");
        }
    }

}
