/*
 * A collectible coin that, once the game has started, is collected in one of two ways: by a
 * trigger contact from a layer 21 or 12 object, or, in auto-collect mode, by homing on the
 * "goldTarget" transform until it is within 0.5 units. Die is the single collection step. It drops
 * the skill event subscription, adds gold and score through GameMenuManager (gold is doubled while
 * the skill effect is showing), plays the coin sound and destroys the coin. A HeroSkillManager
 * event lets the skill swap the coin's mesh for a spawned effect object, and Die removes that
 * object. StartMoveBack is how coins launched out of a group start homing.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
	
	public CoinType coinType;
	private float amount;
	private Transform targetT;
	/// <summary>
	/// isDie stops Die from running twice when both the homing path and a trigger contact reach the
	/// coin.
	/// </summary>
	private bool isDie = false;
	private float score;
	
	private GameObject mzGold;
	
	public Coin()
	{
	}
	
	void Start()
    {
		HeroSkillManager.MaoZhuaGoldEvent += ShowMaoZhuaEffect;
		// Lets DetachMaoZhuaEvent run from both Die and OnDestroy while unsubscribing only once.
		haveMaoZhuaEvent = true;
		
		_renderer.enabled = true;
		isInitialized = false;
		autoGold = false;
		if (isDie)
        {
			isDie = false;
		}
	}
    
	void OnDestroy()
    {
		DetachMaoZhuaEvent();
	}
	
	private void EnableCollider()
    {
		// Reached by name through SendMessage from CoinGroup, and directly from StartMoveBack.
		gameObject.GetComponent<Collider>().enabled = true;
	}
	
	private bool isMaoZhuaShow = false;
	
	private bool isInitialized = false;
	private bool autoGold = false;
	
	[SerializeField] private Renderer _renderer;
	
    void Update()
    {
		// targetT is looked up only after gameStarted. Until then isInitialized stays false and
		// every movement and collection branch below is skipped.
		if (!isInitialized && GameStateManager.gameStarted)
        {
			isInitialized = true;
			if(targetT == null)
				targetT = GameRefrenceManager.SharedInstance.GetRefrence("goldTarget");
		}
		
		if(GameStateManager.curGameMode == GameMode.EndlessMode && isInitialized)
		{
			// In endless mode the coin is removed once it is more than 15 units behind the target
			// in x. For example, target x=30 and coin x=14 gives 16.
			if(targetT.position.x - transform.position.x >15f)
				Destroy(this.gameObject);
		}
		
		// Latches homing once the coin is within 8 units while the global auto-gold flag is set.
		// It stays on even if that flag is later cleared.
		if(GameStateManager.autoGold && isInitialized && !autoGold && Vector3.Distance(transform.position, targetT.position) < 8f)
			autoGold = true;
		
		if(isInitialized && autoGold && !isDie)
		{
			float distance = Vector3.Distance(transform.position, targetT.position);
	        if (distance < 0.5F){
				Die();
			}else{
				transform.LookAt(targetT);
				// After LookAt the coin moves 30 units per second along its forward axis, about
				// 0.5 units per frame at 60 fps. That step matches the 0.5 arrival distance
				// checked above.
				transform.Translate(0, 0,30f*Time.deltaTime);
			}
		}
	}
	
	public void StartMoveBack()
    {
		EnableCollider();
		// Unparenting keeps the coin alive when its spawning group destroys itself.
		transform.parent = null;
		autoGold = true;
		iTween.RotateTo(gameObject, new Vector3(0, 0, 0), 0.2f);
	}
	
	void OnTriggerEnter(Collider other)
    {
		// While global auto-gold is on, contact is ignored and collection happens only through the
		// homing path in Update.
		if(!GameStateManager.autoGold)
		{
			if(other.gameObject.layer == 21 || other.gameObject.layer == 12)
			{
				if(!isDie)
					Die();
			}
		}
	}
	
	private void ShowMaoZhuaEffect()
    {
		if (_renderer.isVisible)
        {
			Instantiate(GameFxManager.SharedInstance.GetGameFx("maozhuaShowFx"), transform.position, Quaternion.identity);
			// Invoke looks the method up by its string name, so renaming ShowMaoZhuaGold silently
			// stops the swap.
			Invoke("ShowMaoZhuaGold", 0.2f);
		}
	}
	
	private void ShowMaoZhuaGold()
    {
		// Hides the coin's own mesh while the replacement effect shows at the same position.
		_renderer.enabled = false;
		mzGold = (GameObject)Instantiate(GameFxManager.SharedInstance.GetGameFx("maozhuaGold"), transform.position, Quaternion.identity);
		isMaoZhuaShow = true;
	}
	
	private bool haveMaoZhuaEvent = false;
	private void DetachMaoZhuaEvent()
    {
		if (haveMaoZhuaEvent)
        {
			HeroSkillManager.MaoZhuaGoldEvent -= ShowMaoZhuaEffect;
			haveMaoZhuaEvent = false;
		}
	}

	private void Die()
    {
        DetachMaoZhuaEvent();
        
		isDie = true;
		switch (coinType)
        {
		case CoinType.GoldenCoin:
            amount = GeneralSettings.GoldenCoinValue;
			score = 20;
            GameSoundManager.SharedInstance.GetSound ("eatcoins").pitch = 1f;
            GameSoundManager.SharedInstance.GetSound ("eatcoins").Play ();
			break;
		case CoinType.SilverCoin:
            amount = GeneralSettings.SilverCoinValue;
			score = 20;
            GameSoundManager.SharedInstance.GetSound ("eatcoins").pitch = 0.78f;
            GameSoundManager.SharedInstance.GetSound ("eatcoins").Play ();
			break;
		}
		
		// Both coin types score 20 and differ only in gold value and sound pitch (1 against 0.78).
		// Gold is doubled here only if the skill effect was showing.
		if(isMaoZhuaShow)
			amount*=2;
		GameMenuManager.SharedInstance.AddGold(amount);
		GameMenuManager.SharedInstance.AddScore(score);
		
		// The burst effect is spawned only for contact-collected coins, not for homing ones.
		if(!autoGold)
			Instantiate(GameFxManager.SharedInstance.GetGameFx ("goldFx1"), transform.position, Quaternion.identity);
		
		if(isMaoZhuaShow)
        {
			Destroy(mzGold);
			isMaoZhuaShow = false;
		}
		
		
		EndlessModeTaskManager.SharedInstance.GetAGoldCoin();
		
		if(GameStateManager.SharedInstance.gameMode == GameMode.EndlessMode)
			Destroy(this.gameObject);
		else
			Destroy(this.gameObject);
	}
}
