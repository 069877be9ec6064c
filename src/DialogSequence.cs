/*
 * Ordered list of DialogInfo steps under one ID and tag; steps play in the order AddDialogInfo
 * receives them, and DialogList starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogSequence {

	public DialogSequence(int dialogID, string dialogTag){
		DialogList = new List<DialogInfo> ();
		DialogID = dialogID;
		DialogTag = dialogTag;
	}

	public List<DialogInfo> DialogList{
		get;
		private set;
	}

	public int DialogID{
		get;
		private set;
	}

	public string DialogTag{
		get;
		private set;
	}

	public void AddDialogInfo(DialogInfo dialogInfo){
		DialogList.Add (dialogInfo);
	}



}
