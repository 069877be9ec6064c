/*
 * Dropdown panel that reports the list's value through OnSubmit on confirm, but only after
 * ValueChange has fired at least once; confirming an untouched list does nothing.
 */
using UnityEngine;
using System;

public class CommonPopupListUI : MonoBehaviour {

	[SerializeField]
	private UILabel titleL;

	[SerializeField]
	private UIPopupList _popupList;

	public Action<string> OnSubmit;

	private bool valueChanged;
	// Use this for initialization
	void Start () {
	
	}

	public void Initialize(string titleName){
		titleL.text = titleName;
	}

	public void ValueChange(){
		valueChanged = true;
	}

	public void OnConfirm(){
		if (valueChanged && OnSubmit != null) {
			OnSubmit(_popupList.value);		
		}
	}
}
