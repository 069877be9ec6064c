/*
 * Builds a grid of diamond purchase entries, one per item in the purchase manager's
 * PurchaseDiamondList, under the background object. It refreshes them on every enable and whenever
 * the purchase manager raises PurchaseSuccess. Entries are created on the first enable and kept in
 * a list for later refreshes. The close button hides the diamond panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseDiamondUIManager : MonoBehaviour {

    [SerializeField]
    private GameObject CloseButton;

    [SerializeField]
    private GameObject DiamondUI;

    [SerializeField]
    private GameObject Purchasebg;

    public GameObject singleDiamondUI;

    /// <summary>
    /// Created in Awake because OnEnable reads it, and OnEnable runs before Start on first
    /// activation.
    /// </summary>
    private List <GameObject> PurchaseDiamondUIList;

	// Use this for initialization
	void Awake(){
        PurchaseDiamondUIList = new List<GameObject>();
		PurchaseManager.SharedInstance.PurchaseSuccess += RefreshUI;
	}

    void Start() {
        // Six or more entries turn on scrolling for the background.
        if(PurchaseManager.SharedInstance.PurchaseDiamondList.Count >= 6){
            Purchasebg.GetComponent<UIScrollView>().enabled = true;
        }
		
		UIEventListener.Get(CloseButton).onClick += Close;
		
    }

    void OnEnable() {
        UIScale();
        InitialPurchaseUI();
        ResetTP();
    }

    // Update is called once per frame
    void Update() {

    }

    private void Close(GameObject closebutton) {
        DiamondUI.gameObject.SetActive(false);
    }

    private void UIScale() {
        float scale = UIHelper.GetAdjustValue(1f, 0.8f);
        transform.localScale = new Vector3(scale, scale, scale);
    }

    public void InitialPurchaseUI() {
        // Entries are generated only when none exist, so re-enabling the panel reuses them.
        if (PurchaseDiamondUIList.Count == 0) {
			GenerateUI ();
        }

        // The refresh runs only while the entry count still matches the manager's list.
        if(PurchaseDiamondUIList.Count == PurchaseManager.SharedInstance.PurchaseDiamondList.Count){
			RefreshUI ();
        }
    }

	public void GenerateUI() {
		PurchaseDiamondUIList.Clear ();
		for (int i = 0; i < PurchaseManager.SharedInstance.PurchaseDiamondList.Count; i++) {
			GameObject diamondui = Instantiate (singleDiamondUI);
			diamondui.transform.parent = Purchasebg.transform;
			diamondui.transform.localScale = new Vector3 (1f, 1f, 1f);
			diamondui.GetComponent<PurchaseDiamondUI> ().GetPurchaseID (PurchaseManager.SharedInstance.PurchaseDiamondList [i].PurchaseID);
			// Entries fill two columns: odd indices go right (x = 408) and even ones left (x =
			// -408). Integer division moves every second entry down a row of 280 units, so index 3
			// lands at (408, 3) and index 4 at (-408, -277).
			int number = i % 2 == 1 ? 1 : -1;
			diamondui.transform.localPosition = new Vector3 (number * 408f, 283f - 280f * (i/2), 0);
			diamondui.GetComponent<PurchaseDiamondUI> ().RefreshUI ();
			PurchaseDiamondUIList.Add (diamondui);
		}
	}

    public void RefreshUI() {
        for(int i = 0; i < PurchaseDiamondUIList.Count; i++){
			PurchaseDiamondUIList [i].GetComponent<PurchaseDiamondUI> ().RefreshUI ();
        }
    }

    private void ResetTP() {
        var tp = GetComponent<TweenPosition>();
        if (tp != null) {
            tp.ResetToBeginning();
            tp.PlayForward();
        }
    }
}
