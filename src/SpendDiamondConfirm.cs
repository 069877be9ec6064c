/*
 * Diamond spending confirmation dialog. AssignInfo stores the cost and action and fills the
 * labels, and the click handlers added once in Start read those fields at click time.
 */
using UnityEngine;
using System;

public class SpendDiamondConfirm : MonoBehaviour
{
    [SerializeField] private UILabel text1;
    [SerializeField] private UILabel text2;
    [SerializeField] private UILabel diamond;

    [SerializeField] private GameObject confirmButton;
    [SerializeField] private GameObject cancelButton;

    private Action confirmAction;
    private int diamondCost;
    // Use this for initialization
    void Start ()
	    {
	        UIEventListener.Get(cancelButton).onClick += delegate(GameObject button)
	        {
	           gameObject.SetActive(false);
	        };

	        UIEventListener.Get(confirmButton).onClick += delegate(GameObject button)
	        {
	            // Uses the cost from the latest AssignInfo; when the balance is short, it shows a
	            // message and keeps the dialog open without running the action.
	            if(User.Me.CurrentDiamond < diamondCost)
	            {
	                MessageBox.SharedInstance.ShowShortMessage("钻石不足");
	                return;
	            }

	            // The action runs before the diamonds are deducted, logged and saved, so it sees
	            // the balance from before spending.
	            confirmAction();
	            gameObject.SetActive(false);

	            User.Me.SpendDiamond(diamondCost);
                DataAnalysisManager.SharedInstance.OnUseDiamond(diamondCost, "商店刷新");
	            ServerDataManager.SharedInstance.SaveGameData();
	        };
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void AssignInfo(string text1, int diamondNumber, string text2, Action confirmAction)
    {
        this.diamondCost = diamondNumber;
        this.confirmAction = confirmAction;
        this.text1.text = text1;
        this.text2.text = text2;
        this.diamond.text = diamondNumber + "钻";
    }
}
