/*
 * Runs the fund panel. Each time it is enabled it shows the fund name, description and price, and
 * refreshes the tiles. The first refresh builds one FundUI tile per TheFundList entry under
 * ButtomBG. The purchase button calls SuperActivityManager.PurchaseFund, and the manager's
 * PurchaseFundEvent and ReceiveEvent refresh the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class FundUIManager : MonoBehaviour {
	/// <summary>
	/// 购买我 按钮
	/// </summary>
	[SerializeField]
	private GameObject PurchaseButton;

	/// <summary>
	/// 基金总额度
	/// </summary>
	[SerializeField]
	private GameObject PriceTag;

	/// <summary>
	/// 基金总额
	/// </summary>
	[SerializeField]
	private GameObject Price;

	/// <summary>
	/// 基金列表
	/// </summary>
	private List<GameObject> FundList;
	[SerializeField]
	private UILabel Title;
	[SerializeField]
	private UILabel Describe;
	public GameObject FundRewardBG;
	[SerializeField]
	private GameObject ButtomBG;
	void Start () {
		// These handlers are not removed anywhere in this class.
		SuperActivityManager.SharedInstance.PurchaseFundEvent+=PurchaseFundSuccess;
		SuperActivityManager.SharedInstance.ReceiveEvent += RefreshFund;

		UIEventListener.Get(PurchaseButton).onClick += delegate(GameObject game){
			PurchaseFund();
		};
	}
	
	// Update is called once per frame
	void Update () {

	}

	void Awake(){
		// Awake runs before OnEnable, so FundList exists before the first RefreshFund.
		FundList = new List<GameObject>();
	}

	void OnEnable(){
		Title.text = SuperActivityManager.SharedInstance.FundName;
		Describe.text = SuperActivityManager.SharedInstance.FundDescribe;
		RefreshFund();
	}

	/// <summary>
	/// Refreshs the fund.
	/// </summary>
	public void RefreshFund(){
		Price.GetComponent<UILabel>().text = SuperActivityManager.SharedInstance.FundPrice.ToString();
		// The price tag and button are only hidden here, never shown again.
		if(SuperActivityManager.SharedInstance.IsFundPurchased){
			PriceTag.gameObject.SetActive(false);
			PurchaseButton.gameObject.SetActive(false);
		}
		// Tiles are built once. Later refreshes only update them, so entries added to TheFundList
		// afterwards get no tile.
		if(FundList.Count==0){
			for(int i=0;i<SuperActivityManager.SharedInstance.TheFundList.Count;i++){	
				GameObject reward = (GameObject)GameObject.Instantiate(FundRewardBG);
				reward.transform.parent = ButtomBG.transform;
				reward.transform.localScale = new Vector3(1,1,1);
				// Four columns, 230 apart horizontally and 253 apart vertically; for example, i =
				// 5 gives column 1, row 1 at (-115, -129).
				reward.transform.localPosition = new Vector3(-345+(i%4)*230,124-(i/4)*253,0);			
				reward.GetComponent<FundUI>().SetID(i+1);
				reward.GetComponent<FundUI>().RefreshUI();
				FundList.Add(reward);

			}
		}
		// Also covers the tiles just built, which are therefore refreshed twice on the first call.
		if(FundList.Count!=0){
			foreach(GameObject reward in FundList){
				reward.GetComponent<FundUI>().RefreshUI();
			}
		}
	}

	/// <summary>
	/// Purchases the fund.
	/// </summary>
	public void PurchaseFund(){
			SuperActivityManager.SharedInstance.PurchaseFund();
	}

	/// <summary>
	/// Purchases the fund.成功
	/// </summary>
	public void PurchaseFundSuccess(){
			PurchaseButton.gameObject.SetActive(false);
			RefreshFund();
			MessageBox.SharedInstance.ShowShortMessage("购买成功！");
	}

}
