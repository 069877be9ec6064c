/*
 * Scene singleton that reads every dialog sequence from a CSV text asset into lookups by ID and by
 * tag, and starts a dialog by instantiating the DialogControl prefab and sending it the chosen
 * sequence. Loading runs through Initialize or, only when GameStateManager.isTest is set, through
 * Start's own manifest and bundle load. ShowDialog needs loading to have finished, because
 * dialogControl and both dictionaries are set there. DialogControl calls DialogEnd when a sequence
 * finishes, which fires FinishDialogAction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DialogManager : MonoBehaviour {

	private static DialogManager instance;

	private UnityEngine.Object dialogControl;
	public Action FinishDialogAction; 

	/// <summary>
	/// Resolved lazily from the GameObject named "DialogManager"; if no such object exists, the
	/// first access fails with a null reference.
	/// </summary>
	public static DialogManager SharedInstance{
		get{
			if(instance == null){
				instance = GameObject.Find("DialogManager").GetComponent<DialogManager>();				
			}
			return instance;
		}
	}
	
	public Dictionary<int, DialogSequence> AllDialogSeqencesWithID{
		get;
		private set;
	}
	
	public Dictionary<string, DialogSequence> AllDialogSeqencesWithTag{
		get;
		private set;
	}

	public bool DialogLoadComplete{
		get;
		private set;
	}

	
	// Use this for initialization
	void Start () {
		if (!GameStateManager.isTest) {
						return;
				}

		WwwLoaderManifestManager.SharedInstance.OnComplete += LoadMainfestCompele;
		WwwLoaderManifestManager.SharedInstance.StartLoadAssetBundleManifest ();
	}
	
	private void LoadMainfestCompele(){
		LoadAssetBundles ();
		// Unsubscribes after the first completion so a later manifest load does not start the
		// bundle load again.
		WwwLoaderManifestManager.SharedInstance.OnComplete -= LoadMainfestCompele;
	}
	
	private void LoadAssetBundles(){
		IList<WwwLoaderPath> aPaths = new List<WwwLoaderPath> ();
		aPaths.Add (new WwwLoaderPath("tutorial"));
		WwwLoaderManager.instance.Loader (aPaths, new WwwLoaderManager.DelegateLoaderProgress (onLoaderProgress), new WwwLoaderManager.DelegateLoaderComplete (onLoaderComplete),"GameScene");
	}
	
	private void onLoaderProgress (string path, float currentValue, float totalValue){
		
	}
	
	private void onLoaderComplete(){
		LoadAllDialogSequences ();
	}

	public void Initialize(){
		LoadAllDialogSequences ();
	}

	void LoadAllDialogSequences(){
		AllDialogSeqencesWithID = new Dictionary<int, DialogSequence>();
		AllDialogSeqencesWithTag = new Dictionary<string, DialogSequence>();
		AssetBundle ab = WwwDataManager.instance.GetDataAssetBundle("tutorial");
		dialogControl = ab.LoadAsset ("DialogControl");
		if (dialogControl == null) {
				Debuger.Log ("DialogControl error");		
		}

		AssetBundle ab2 = WwwDataManager.instance.GetDataAssetBundle("text.data");
		TextAsset dialog = (TextAsset) ab2.LoadAsset(DataPath.DialogInfoPath, typeof(TextAsset));
		
		string[] diaRows = FileHelper.ReadTextByRow (dialog);
		// The first two rows are skipped; every other row needs at least eight comma-separated
		// fields, and a comma inside the content would shift the columns after it.
		for (int i = 2; i < diaRows.Length; i++) {
			string[] rowElements = diaRows [i].Split (',');
			
			int sequenceID = FileHelper.ParseInt(rowElements[0]);
			string anchor = rowElements[1];
			int stepID = FileHelper.ParseInt(rowElements[2]);
			int characterID = FileHelper.ParseInt(rowElements[3]);
			string characterName = rowElements[4];
			string content = rowElements[5];
			string tag = rowElements[6];
			// bool.Parse accepts only true or false (case-insensitive); anything else throws,
			// which stops the load and leaves DialogLoadComplete false.
			bool canSkip = bool.Parse(rowElements[7]);
			
			
			DialogInfo dInfo = new DialogInfo(anchor, sequenceID, stepID, characterID, characterName, content, canSkip);
			
			// Rows are grouped by sequence ID in file order, which becomes play order; the tag is
			// taken only from a sequence's first row, and two sequences with the same tag make Add
			// throw.
			if(!AllDialogSeqencesWithID.ContainsKey(sequenceID)){
				DialogSequence diaSeq = new DialogSequence(sequenceID, tag);
				diaSeq.AddDialogInfo(dInfo);
				AllDialogSeqencesWithID.Add(diaSeq.DialogID, diaSeq);
				AllDialogSeqencesWithTag.Add(diaSeq.DialogTag, diaSeq);
			}
			else{
				AllDialogSeqencesWithID[sequenceID].AddDialogInfo(dInfo);
			}
		}

		DialogLoadComplete = true;

	}

	

	DialogSequence GetDialogSequenceByID(int dialogID){
		return AllDialogSeqencesWithID [dialogID];
	}

	DialogSequence GetDialogSequenceByTag(string tag){
		return AllDialogSeqencesWithTag [tag];
	}

	/// <summary>
	/// An unknown ID or tag throws KeyNotFoundException from the dictionary lookup.
	/// </summary>
	public void ShowDialog(int dialogID){

		GameObject dialog = (GameObject) GameObject.Instantiate (dialogControl);



		dialog.SendMessage ("StartDialog", GetDialogSequenceByID (dialogID)); 

	}

	public void ShowDialog(string tag){
		GameObject dialog = (GameObject) GameObject.Instantiate (dialogControl);
		dialog.SendMessage ("StartDialog", GetDialogSequenceByTag (tag)); 
	}

	public void DialogEnd(){
		if (FinishDialogAction != null) {
			FinishDialogAction();
		}
	}
}
