/*
 * Fills a dialog panel's portrait, name and text from a DialogInfo and replaces the text's
 * placeholders with highlighted names. After 0.25 s of real time it types the text out with a
 * TypewriterEffect and plays a voice clip, or the DialogControl typing sound if no clip is found.
 * SetDialog stores the finish callback that ContinueDialog reuses, so SetDialog has to run first.
 * The delay counts unscaled time, so it still fires while Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections;

public class NPCDialog : MonoBehaviour {
	
	[SerializeField]
	private UISprite _characterSprite;
	
	[SerializeField]
	private UILabel _nameL;
	
	[SerializeField]
	private UILabel _contentL;
	
	private TypewriterEffect _typeWriter;
	
	[SerializeField]
	private TweenAlpha _showTween;
	
	[SerializeField]
	private DialogControl _dialogControl;
	
	private string contentString;
	
	private EventDelegate finishNotify;
	
	int speed = 10;
	
	string soundName = string.Empty;
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// The portrait sprite name is "UI_npc_" plus CharacterID, so ID 3 gives "UI_npc_3".
	/// </summary>
	public void  SetDialog(DialogInfo _dInfo, EventDelegate onFinished)
	{		
		//圖片名稱為npc_1, 2, 3,  頭部編號
		_characterSprite.spriteName = "UI_npc_"+_dInfo.CharacterID;
		_nameL.text = _dInfo.CharacterName;
		contentString = _dInfo.DialogContent;
		
		// The player's name is wrapped in an NGUI color tag, with "[-]" closing it so that the
		// rest of the line keeps its color.
		if(contentString.Contains("%xxx%"))
			contentString = contentString.Replace("%xxx%", "[61FF7C]" + User.Me.UserName + "[-]");
        
        if (this.contentString.Contains("%bbb%"))
        {
            int heroID = HeroManager.SharedInstance.TryGetRankUpHeroID();
            string heroName = string.Empty;
            // -1 means no hero was found; the name stays empty and the placeholder becomes an
            // empty colored span.
            if(heroID != -1)
            {
                heroName = HeroManager.SharedInstance.GetHeroInfoByID(heroID).HeroName;
            }

            contentString = this.contentString.Replace("%bbb%", "[61FF7C]" + heroName + "[-]");
        }
		
		// The same callback is attached to every typewriter that ShowDialog and ContinueDialog
		// create.
		this.finishNotify = onFinished;
		// For example, sequence 2 and step 5 give "DialogSound2_5".
		this.soundName = "DialogSound"+_dInfo.SequenceID + "_" + _dInfo.StepID;
		
		InvokeRealTime("ShowDialog",0.25f);
	}
	
	void ShowDialog()
	{
		// Each call adds a new TypewriterEffect component. The caller's callback goes onto
		// onFinished before TypeWriterFinish.
		_typeWriter = _contentL.gameObject.AddComponent<TypewriterEffect>();
		_typeWriter.charsPerSecond = this.speed;
		_typeWriter.onFinished.Add(this.finishNotify);
		EventDelegate ed = new EventDelegate(this, "TypeWriterFinish");
		_typeWriter.onFinished.Add(ed);
		_typeWriter.ShowText(contentString);
		
		// A found clip object is instantiated; otherwise the generic typing sound starts, and
		// TypeWriterFinish stops it.
		UnityEngine.Object obj = GameSoundManager.SharedInstance.GetSoundObject(this.soundName);
		if(obj != null)
		{
			GameObject.Instantiate(obj);
		}
		else
		{
			_dialogControl.PlayTypeSound();
		}
        
	}
	
	/// <summary>
	/// Reuses finishNotify from the last SetDialog call and replaces only %xxx%. It starts at once,
	/// with no delay, and always plays the typing sound.
	/// </summary>
	public void ContinueDialog(DialogInfo _dInfo)
	{
		contentString = _dInfo.DialogContent;
		
		contentString = contentString.Replace("%xxx%", "[61FF7C]" + User.Me.UserName + "[-]");
		
		_typeWriter = _contentL.gameObject.AddComponent<TypewriterEffect>();
		_typeWriter.charsPerSecond = this.speed;
		_typeWriter.onFinished.Add(this.finishNotify);
		EventDelegate ed = new EventDelegate(this, "TypeWriterFinish");
		_typeWriter.onFinished.Add(ed);
		_typeWriter.ShowText(contentString);
		
		_dialogControl.PlayTypeSound();
	}
	
	public void FinishDialog()
	{
		// Once TypeWriterFinish has disabled the effect, further calls do nothing.
		if(_typeWriter && _typeWriter.enabled)
		{
			_typeWriter.Finish();
		}
	}
	
	/// <summary>
	/// Clearing onFinished stops the callbacks from running a second time for this effect.
	/// </summary>
	void TypeWriterFinish()
	{
		_dialogControl.StopTypeSound();	
		
		_typeWriter.onFinished.Clear();
		_typeWriter.enabled = false;
	}
	
	void OnDestroy()
	{
		_dialogControl.StopTypeSound();
		if(_typeWriter)
			_typeWriter.onFinished.Clear();
	}
	
	#region RealTime InvokeCoroutine	
	public void InvokeRealTime (string functionName, float delay)
	{
		StartCoroutine (InvokeRealTimeHelper(functionName, delay));
	}
	
	/// <summary>
	/// Sums Time.unscaledDeltaTime once per frame; at 60 fps a 0.25 s delay takes about 15 frames.
	/// SendMessage then calls the method by name on this GameObject.
	/// </summary>
	IEnumerator InvokeRealTimeHelper(string functionName, float delay)
	{
		//按照開始時間
		float timeElapsed = 0;
		
		//時間未到，略過
		while(timeElapsed<delay)
		{
			//改用現實時間計算
			timeElapsed += Time.unscaledDeltaTime;
			yield return null;
		}
		
		SendMessage(functionName);
	}
	#endregion

}
