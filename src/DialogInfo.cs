/*
 * Read-only record of one dialog line parsed from a CSV row by DialogManager; CharacterID also
 * acts as the step type, with -2, -1 and 0 selecting special panels in DialogControl.
 */
using UnityEngine;

public class DialogInfo {

	public DialogInfo(string anchor, int sequenceID, int stepID, int characterID, string characterName, string content, bool canSkip){
		Anchor = anchor;
		SequenceID = sequenceID;
		StepID = stepID;
		CharacterID = characterID;
		CharacterName = characterName;
		DialogContent = content;
		CanSkip = canSkip;
	}

	public string Anchor{
		get;
		private set;
	}

	public int SequenceID{
		get;
		private set;
	}

	public int StepID{
		get;
		private set;
	}

	public int CharacterID{
		get;
		private set;
	}

	public string CharacterName{
		get;
		private set;
	}

	public string DialogContent{
		get;
		private set;
	}

	public bool CanSkip{
		get;
		private set;
	}

}
