/*
 * Wires the shop screen's buttons to play a click sound and open the medal, gold or diamond page.
 * The same pages can be opened by name through a lazily found singleton. Pages are only ever
 * activated here, never hidden.
 */
using UnityEngine;

public class PurchaseUIManager : MonoBehaviour {
    private static PurchaseUIManager instance;

    [SerializeField]
    private GameObject medalButton;

    [SerializeField]
    private GameObject goldButton;

    [SerializeField]
    private GameObject diamondButton;

    [SerializeField]
    private GameObject diamondButton2;

    [SerializeField]
    private GameObject medalPage;

    [SerializeField]
    private GameObject goldPage;

    [SerializeField]
    private GameObject diamondPage;

    #region Singleton
    /// <summary>
    /// Found with GameObject.Find on first access, which returns only an active object named
    /// "PurchaseUIManager". The result is cached in instance.
    /// </summary>
    public static PurchaseUIManager SharedInstance {
        get {
            if (instance == null) {
                instance = GameObject.Find("PurchaseUIManager").GetComponent<PurchaseUIManager>();
            }
            return instance;
        }
    }
    #endregion

    // Use this for initialization
    void Start () {
        UIEventListener.Get(medalButton).onClick += (GameObject go) => {
            GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
            medalPage.SetActive(true);
        };
        UIEventListener.Get(goldButton).onClick += (GameObject go) => {
            GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
            goldPage.SetActive(true); 
        };
        UIEventListener.Get(diamondButton).onClick += (GameObject go) => {
            GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
            diamondPage.SetActive(true);
        };

        // A second button that opens the same diamond page.
        UIEventListener.Get(diamondButton2).onClick += (GameObject go) => {
            GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
            diamondPage.SetActive(true);
        };
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Unknown names are ignored, and unlike the buttons, no click sound plays.
    /// </summary>
    public void ShowPage(string pageName) {
        switch (pageName) {
            case "Medal":medalPage.SetActive(true);break;
            case "Gold":goldPage.SetActive(true);break;
            case "Diamond":diamondPage.SetActive(true);break;
        }
    }
}
