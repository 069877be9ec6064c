/*
 * Activity panel. It closes itself from a button, opens the code entry UI from another button, and
 * reapplies its scale and slide-in tween each time it is enabled. Reward, month card and fund
 * events from three managers all refresh the title's red dots. The same five handlers added in
 * Start are removed in OnDestroy.
 */
using UnityEngine;

public class SuperActivityUIManager : MonoBehaviour {
	[SerializeField]
	private GameObject CloseButton;
	[SerializeField]
	private GameObject reddot;
	[SerializeField]
	private GameObject CodeButton;
	[SerializeField]
	private GameObject CodeUI;
	[SerializeField]
	private GameObject TitleUI;
	public GameObject ActivityRewardbg;

	void Awake(){
	}

	// Use this for initialization
	void Start () {
		UIEventListener.Get(CloseButton).onClick += delegate(GameObject game){		
			this.gameObject.SetActive(false);
		};
		// The same handler serves five events from three managers, so any reward or card change
		// refreshes the red dots.
		ActivityManager.SharedInstance.GetRewardEvent += RefreshTitleActivity;
		MonthCardManager.SharedInstance.MonthCardGetEvent += RefreshTitleActivity;
		MonthCardManager.SharedInstance.UltraCardGetEvent += RefreshTitleActivity;
		SuperActivityManager.SharedInstance.SumupReceiveEvent += RefreshTitleActivity;
		SuperActivityManager.SharedInstance.ReceiveEvent += RefreshTitleActivity;
		UIEventListener.Get(CodeButton).onClick += delegate(GameObject game){		
			this.CodeUI.gameObject.SetActive(true);
		};
	}



	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// RefreshTitleActivity runs before the tween restarts, so the red dots are current when the
	/// panel slides in.
	/// </summary>
	void OnEnable(){
		UIScale();
		TweenPosition t= GetComponent<TweenPosition>();
		RefreshTitleActivity();
		// Rewinding first makes the slide-in replay on every enable, not only the first.
		t.ResetToBeginning();
		t.PlayForward();
	}

	public void RefreshTitleActivity(){
		TitleUI.GetComponent<NameListManager>().RefreshRedDot();
			}

	void UIScale(){
		float adjust = UIHelper.GetAdjustValue(1, 0.8f);
		transform.localScale = new Vector3(adjust, adjust, adjust);
	}

	/// <summary>
	/// Mirrors Start, so the manager singletons do not keep calling into a destroyed panel.
	/// </summary>
	void OnDestroy() {
		ActivityManager.SharedInstance.GetRewardEvent -= RefreshTitleActivity;
		MonthCardManager.SharedInstance.MonthCardGetEvent -= RefreshTitleActivity;
		MonthCardManager.SharedInstance.UltraCardGetEvent -= RefreshTitleActivity;
		SuperActivityManager.SharedInstance.SumupReceiveEvent -= RefreshTitleActivity;
		SuperActivityManager.SharedInstance.ReceiveEvent -= RefreshTitleActivity;
	}
}
