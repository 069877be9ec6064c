/*
 * Plays the scripted cut scene for the "ThirdBattle" tutorial on level 10. Start spawns the actors
 * at marker transforms and hides them. StartAction3 shows them and starts the tutorial. From there
 * the steps chain together: each ShowDialogN passes the next ActionN as its step callback, and
 * each ActionN schedules the next piece with Invoke delays or iTween completion callbacks.
 * Action3End is registered as the tutorial's end callback; it clears isPlayingAction and calls
 * QuickVictory. StartAction3 needs the actors created in Start, which only happens on level 10
 * while "ThirdBattle" is not yet finished.
 */
using UnityEngine;

public class TutorialDirectorAction3 : MonoBehaviour
{
	static TutorialDirectorAction3 instance;
	
	/// <summary>
	/// Finds the scene object named "StoryActionDirector3" the first time this is read and caches
	/// it in the static field. The object must exist at that moment.
	/// </summary>
	public static TutorialDirectorAction3 SharedInstance
	{	
		get
		{
			if(instance == null)
				instance = GameObject.Find("StoryActionDirector3").GetComponent<TutorialDirectorAction3>();

			return instance;
		}
	}
	
	/// <summary>
	/// Start creates these. hero0, hero1, hero3 and pet stay hidden until StartAction3. The demon
	/// stays active; only its children are switched on and off.
	/// </summary>
	GameObject hero0, hero1, hero3, pet, demon;
	
	/// <summary>
	/// Scene markers that supply each actor's position, scale, rotation and parent.
	/// </summary>
	[SerializeField]Transform heroT0, heroT1, heroT3, petT, demonT;
	
	/// <summary>
	/// Base x for the run targets: hero3 stops at local x 6.0, hero0 at 5.3 and hero1 at 4.3.
	/// </summary>
	float hero0_x_initial = 0.1f;
	
	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
        if (LevelModeResourceManager.levelID == 10 && !TutorialManager.SharedInstance.FinishedTutorialTags.Contains("ThirdBattle"))
        {
            this.hero0 = (GameObject)GameObject.Instantiate(HeroResourceManager.SharedInstance.GetTutorialObject("TutorialHero_0"));
            AttachTransform(this.hero0, this.heroT0);
            this.hero0.SetActive(false);

            this.hero1 = (GameObject)GameObject.Instantiate(HeroResourceManager.SharedInstance.GetTutorialObject("TutorialHero_1"));
            AttachTransform(this.hero1, this.heroT1);
            this.hero1.SetActive(false);

            this.hero3 = (GameObject)GameObject.Instantiate(HeroResourceManager.SharedInstance.GetTutorialObject("TutorialHero_3"));
            AttachTransform(this.hero3, this.heroT3);
            this.hero3.SetActive(false);

            this.pet = (GameObject)GameObject.Instantiate(HeroResourceManager.SharedInstance.GetTutorialObject("TutorialPet_1"));
            AttachTransform(this.pet, this.petT);
            this.pet.SetActive(false);

            this.demon = (GameObject)GameObject.Instantiate(HeroResourceManager.SharedInstance.GetTutorialObject("TutorialDemon"));
            AttachTransform(this.demon, this.demonT);

            // Because the pet is parented to hero3, it moves with hero3 during the run in
            // Action3part6.
            this.pet.transform.parent = this.hero3.transform;

            //加速動畫播放
            this.hero0.GetComponent<Animation>()["tutorial_scare"].speed = 2;
            this.hero3.GetComponent<Animation>()["tutorial_scare"].speed = 2;
            this.hero1.GetComponent<Animation>()["tutorial_surprise"].speed = 2;
        }
	}

	/// <summary>
	/// The parent is assigned last. Unity's Transform.parent setter keeps the world position and
	/// rotation, so the pose copied above survives the reparenting.
	/// </summary>
	void AttachTransform(GameObject target, Transform source)
	{
		target.transform.position = source.position;
		target.transform.localScale = source.localScale;
		target.transform.eulerAngles = source.eulerAngles;
		target.transform.parent = source.parent;
	}
	
	/// <summary>
	/// Stops whichever of the three named BGM tracks is playing, so that only the tutorial BGM is
	/// heard.
	/// </summary>
	void StopBGM()
	{
		if(GameSoundManager.SharedInstance.GetSound("GameBGM1").isPlaying)
		{
			GameSoundManager.SharedInstance.GetSound("GameBGM1").Stop();
		}
		if(GameSoundManager.SharedInstance.GetSound("GameBGM2").isPlaying)
		{
			GameSoundManager.SharedInstance.GetSound("GameBGM2").Stop();
		}
		if(GameSoundManager.SharedInstance.GetSound("GameBGM3").isPlaying)
		{
			GameSoundManager.SharedInstance.GetSound("GameBGM3").Stop();
		}
	}
	
	public void StartAction3()
	{
		GameMenuManager.SharedInstance.isPlayingAction = true;
		StopBGM();
		GameTutorialControl.SharedInstance.PlayTutorialBGM();
		
		//顯示3階段的角色
		this.hero3.SetActive(true);
		this.hero0.SetActive(true);
		this.hero1.SetActive(true);
		this.pet.SetActive(true);
		
		//播放角色待機動畫
		this.hero3.GetComponent<Animation>().Play("tutorial_idle");
		this.hero0.GetComponent<Animation>().Play("tutorial_standidle");
		this.hero1.GetComponent<Animation>().Play("tutorial_idle");
		this.pet.GetComponent<Animation>().Play("tutorial_idle");
		
		// Invoke runs on scaled time, so these calls and every later one in the chain wait while
		// Time.timeScale is 0. The black border appears at 0.5 s and the first dialog at 0.8 s.
		Invoke("ShowDialog1", 0.8f);
		Invoke("BorderOn", 0.5f);
	}
	
	void BorderOn()
	{
		GameTutorialControl.SharedInstance.BlackBorderOn();
	}
	
	void ShowDialog1()
	{
		// Starts "ThirdBattle" at step 1, with Action3part0 as the step callback and Action3End as
		// the end callback.
		TutorialManager.SharedInstance.StartTutorial("ThirdBattle", 1, Action3part0, Action3End);
	}
	
	void Action3part0()
	{
		this.pet.transform.FindChild("surprise1").gameObject.SetActive(true);
		
		Invoke("ShowDialog2", 0.8f);
	}
	
	void ShowDialog2()
	{
		// Each ShowDialogN moves on to NextStepID and passes the next action as the step callback.
		TutorialManager.SharedInstance.ShowNextStep(TutorialManager.SharedInstance.NextStepID, Action3part1);
	}
	
	void Action3part1()
	{
		this.pet.transform.FindChild("surprise1").gameObject.SetActive(false);
		
		//產生惡靈
		this.demon.transform.FindChild("smokefx").gameObject.SetActive(true);
		
		//0.8秒後惡靈產生 (0.8秒是出話後驚嘆號出現的時間)
		Invoke("Action3part2", 0.8f);
	}
	
	void Action3part2()
	{
		this.demon.transform.FindChild("demonbody").gameObject.SetActive(true);
		this.demon.transform.FindChild("demonbody").gameObject.GetComponent<Animation>().Play("appear");
		
		Invoke("Action3part3", 1.5f);
	}
	
	/// <summary>
	/// Plays "appear" again, then queues "idle" to start once the other clips complete.
	/// </summary>
	void Action3part3()
	{
		this.demon.transform.FindChild("demonbody").gameObject.GetComponent<Animation>().Play("appear");
		this.demon.transform.FindChild("demonbody").gameObject.GetComponent<Animation>().PlayQueued("idle",QueueMode.CompleteOthers);
		
		// The scares happen in this order: hero3 at 0.2 s, hero0 at 0.6 s and hero1 at 0.8 s.
		// Hero1scare then schedules ShowDialog3 1.3 s later, which is 2.1 s after this method
		// starts.
		Invoke("Hero0scare", 0.6f);
		//0.2秒後英雄驚嚇
		Invoke("Hero3scare", 0.2f);
		//0.8秒後艾莉驚嚇
		Invoke("Hero1scare", 0.8f);
	}
	
	void Hero0scare()
	{
		this.hero0.transform.FindChild("surprise").gameObject.SetActive(true);
		this.hero0.GetComponent<Animation>().Play("tutorial_scare1");
		this.hero0.GetComponent<Animation>().PlayQueued("tutorial_standidle",QueueMode.CompleteOthers);
		
		Invoke("SurpriseDisappear0", 1.5f);
	}
	
	void Hero1scare()
	{
		this.hero1.transform.FindChild("surprise").gameObject.SetActive(true);
		this.hero1.GetComponent<Animation>().Play("tutorial_surprise");
		this.hero1.GetComponent<Animation>().PlayQueued("tutorial_idle",QueueMode.CompleteOthers);
		
		// The next dialog step opens at 1.3 s, which is before hero1's surprise mark is hidden at
		// 1.5 s.
		Invoke("ShowDialog3",1.3f);
		
		Invoke("SurpriseDisappear1", 1.5f);
	}
	
	void Hero3scare()
	{
		this.hero3.transform.FindChild("surprise").gameObject.SetActive(true);
		this.hero3.GetComponent<Animation>().Play("tutorial_scare1");
		this.hero3.GetComponent<Animation>().PlayQueued("tutorial_idle",QueueMode.CompleteOthers);
		
		Invoke("SurpriseDisappear3", 1.5f);
	}
	
	void SurpriseDisappear0()
	{
		this.hero0.transform.FindChild("surprise").gameObject.SetActive(false);
	}
	
	void SurpriseDisappear1()
	{
		this.hero1.transform.FindChild("surprise").gameObject.SetActive(false);
	}
	
	void SurpriseDisappear3()
	{
		this.hero3.transform.FindChild("surprise").gameObject.SetActive(false);
	}
	
	void ShowDialog3()
	{
		TutorialManager.SharedInstance.ShowNextStep(TutorialManager.SharedInstance.NextStepID, Action3part4);
	}
	
	void Action3part4()
	{
		this.demon.transform.FindChild("demonbody").gameObject.GetComponent<Animation>().Play("threat");
		this.demon.transform.FindChild("demonbody").gameObject.GetComponent<Animation>().PlayQueued("idle",QueueMode.CompleteOthers);
		
		Invoke("ShowDialog4", 1.5f);
	}
	
	void ShowDialog4()
	{
		TutorialManager.SharedInstance.ShowNextStep(TutorialManager.SharedInstance.NextStepID, Action3part5);
	}
	
	void Action3part5()
	{
		this.demon.transform.FindChild("demonbody").gameObject.GetComponent<Animation>().Play("appear");
		this.demon.transform.FindChild("demonbody").gameObject.GetComponent<Animation>().PlayQueued("idle",QueueMode.CompleteOthers);
		
		Invoke("ShowDialog5", 1.5f);
	}
	
	void ShowDialog5()
	{
		TutorialManager.SharedInstance.ShowNextStep(TutorialManager.SharedInstance.NextStepID, Action3part6);
	}
	
	/// <summary>
	/// Timeline: hero3 and the pet start running at once, hero0 and hero1 follow at 0.3 s, the
	/// demon body gives way to the blink effect at 1.6 s, the smoke goes at 1.8 s and the blink
	/// goes at 2.2 s.
	/// </summary>
	void Action3part6()
	{
		//1.6秒後惡靈消失
		Invoke("DemonDisappear", 1.6f);
		//1.8秒煙霧消失
		Invoke("SmokeDisappear", 1.8f);
		
		this.pet.GetComponent<Animation>().Play("tutorial_fly");
		this.hero3.GetComponent<Animation>().Play("tutorial_run");
		
		// A linear local move at speed 4. When hero3 arrives, iTween calls Action3part8 on this
		// GameObject.
		iTween.MoveTo(this.hero3,iTween.Hash("position", new Vector3(hero0_x_initial + 5.9f, 0, 0), "speed", 4.0f, "easetype", "linear", "islocal", true, "oncomplete", "Action3part8", "oncompletetarget", this.gameObject));
		
		Invoke("Action3part7", 0.3f);
		
		Invoke("BlinkDisappear", 2.2f);
	}
	
	void DemonDisappear()
	{
		this.demon.transform.FindChild("demonbody").gameObject.SetActive(false);
		this.demon.transform.FindChild("blinkfx").gameObject.SetActive(true);
		
	}
	
	void SmokeDisappear()
	{
		this.demon.transform.FindChild("smokefx").gameObject.SetActive(false);
	}
	
	void BlinkDisappear()
	{
		this.demon.transform.FindChild("blinkfx").gameObject.SetActive(false);
	}
	
	void Action3part7()
	{
		this.hero0.GetComponent<Animation>().Play("tutorial_run");
		this.hero1.GetComponent<Animation>().Play("tutorial_run");
		
		// hero0 and hero1 move at speed 2.5, and each switches to its idle clip when it arrives.
		iTween.MoveTo(this.hero0,iTween.Hash("position", new Vector3(hero0_x_initial + 5.2f, 0, 0), "speed", 2.5f, "easetype", "linear", "islocal", true, "oncomplete", "Hero0SetIdle", "oncompletetarget", this.gameObject));
		iTween.MoveTo(this.hero1,iTween.Hash("position", new Vector3(hero0_x_initial + 4.2f, 0, 0), "speed", 2.5f, "easetype", "linear", "islocal", true, "oncomplete", "Hero1SetIdle", "oncompletetarget", this.gameObject));
	
	}
	
	void Hero0SetIdle()
	{
		this.hero0.GetComponent<Animation>().Play("tutorial_standidle");
	}
	
	void Hero1SetIdle()
	{
		this.hero1.GetComponent<Animation>().Play("tutorial_idle");
	}
	
	
	/// <summary>
	/// After hero3 arrives it goes idle, attacks 0.2 s later, attacks again 0.8 s after that, and
	/// 1.0 s later returns to idle and opens the last dialog step.
	/// </summary>
	void Action3part8()
	{
		this.pet.GetComponent<Animation>().Play("tutorial_idle");
		this.hero3.GetComponent<Animation>().Play("tutorial_idle");
		
		Invoke("Action3part9", 0.2f);
	}
	
	void Action3part9()
	{
		this.hero3.GetComponent<Animation>().Play("tutorial_atk");
		
		Invoke("Action3part10", 0.8f);
	}
	
	void Action3part10()
	{
		this.hero3.GetComponent<Animation>().Play("tutorial_atk");
		
		Invoke("ShowDialog6", 1.0f);
	}
	
	void ShowDialog6()
	{
		this.hero3.GetComponent<Animation>().Play("tutorial_idle");
		// This call passes no step callback, so nothing further is chained here; Action3End was
		// already given to StartTutorial as the end callback.
		TutorialManager.SharedInstance.ShowNextStep();
	}
	
	void Action3End()
	{
		GameMenuManager.SharedInstance.isPlayingAction = false;
		GameMenuManager.SharedInstance.QuickVictory();
		GameTutorialControl.SharedInstance.StopTutorialBGM();
		
		Debuger.Log("Action3 End!");
	}
}
