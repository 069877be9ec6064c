/*
 * Sell confirmation dialog. AssignConfirmInfo fills the name and price labels and wires both
 * buttons: confirm plays the SellItem sound, runs the caller's action and hides the dialog, and
 * cancel only hides it.
 */
using System;
using UnityEngine;

public class ItemSellConfirm : MonoBehaviour
{
    [SerializeField] private UILabel equipName; //名字
    [SerializeField] private UILabel sellPrice; //出售价格
    [SerializeField] private GameObject confirmButton; //确认按钮
    [SerializeField] private GameObject cancelButton; //取消按钮
  

	// Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
       
	}

    public void AssignConfirmInfo(string equipName, double sellPrice, Action confirmAction)
    {
        this.equipName.text = equipName;
        // Uses default double formatting, e.g. 150.5 shows as "150.5" before the suffix.
        this.sellPrice.text = sellPrice + "金币";

        // Assigned with =, so each call replaces the previous handlers and an older item's action
        // can no longer fire.
        UIEventListener.Get(confirmButton).onClick = delegate(GameObject button)
                                                     {
                                                         GameSoundManager.SharedInstance.GetSound("SellItem").Play();
                                                         confirmAction();
                                                         gameObject.SetActive(false);
                                                     };
        UIEventListener.Get(cancelButton).onClick = delegate(GameObject button)
                                                    {
                                                        gameObject.SetActive(false);
                                                    };
    }
}
