/*
 * Labelled text-entry panel: Initialize sets the title, RandomName fills the field from
 * RandomNameManager, and OnSubmit passes the field's current text to OnInputSubmit if it is
 * assigned.
 */
using UnityEngine;
using System;

public class CommonInputUI : MonoBehaviour {
	[SerializeField]
	private UILabel titleL;

	[SerializeField]
	private UIInput inputField;

	public Action<string> OnInputSubmit;


	// Use this for initialization
	void Start () {

	}

	public void Initialize(string titleName){
		titleL.text = titleName;
	}


	public void OnSubmit(){
		inputField.onSubmit.Clear ();
		if (OnInputSubmit != null) {
			OnInputSubmit(inputField.value);		
		}
	}

	public void RandomName(){
		string name = RandomNameManager.SharedInstance.GenerateARandomName ();
		inputField.value = name;
	}

}
