/*
 * Runs the game's tutorials from a comma-separated data table: each row becomes one step, either a
 * dialog or a highlighted button, and all steps sharing a tag form one tutorial. StartTutorial
 * gathers a tag's steps by step ID, and ShowTutorial walks them through a coroutine that either
 * shows a dialog or clones the target button above a guide overlay. Each step, when finished,
 * shows the next step, stops at the pause step to call PauseAction, or ends the tutorial. Ending
 * records the tag and ID in the finished lists, which are saved and restored as comma-joined
 * strings, and advances the sequence pointer that drives ContinueTutorialDetection.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class TutorialManager : MonoBehaviour
{
    private static TutorialManager instance;

    private GameObject UIGuiderPrefab;
    private GameObject GuiderSpritePrefab;
    private GameObject PointerPrefab;

    private GameObject UIGuider;
    private GameObject GuiderSprite;
    private GameObject Pointer;

    /// <summary>
    /// The real button and its clone shown above the guide overlay; while both are set, Update
    /// keeps the clone on the real button's position, and OnTutorialEnd clears both.
    /// </summary>
    private GameObject OriginButton;
    private GameObject CopyButton;

    private GameObject MoviePrefab;

    public static TutorialManager SharedInstance
    {
        // Lazily looks up a scene object named "TutorialManager"; Awake never sets instance, so
        // the first access does the search and throws if that object or component is absent.
        get {
            if (instance == null) {
                instance = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
            }
            return instance;
        }
    }

    // All tutorial information
    public List<TutorialInfo> AllTutorial { get; private set; }

    // Current playing tutorial
    public Dictionary<int, TutorialInfo> CurrentTutorial { get; private set; }
    public bool IsInTutorialState { get; private set; }

    /// <summary>
    /// Step ID that will be shown next; ShowTutorial sets it to the shown step plus one before the
    /// step's coroutine runs, so the finish handlers read the following step.
    /// </summary>
    public int NextStepID { get; private set; }
    /// <summary>
    /// Step ID after which the chain stops and calls PauseAction instead of showing the next step;
    /// -1 means no pause, because step IDs are read from the table and the loop starts at step 1.
    /// </summary>
    public int PauseStep { get; private set; }
    public Action PauseAction { get; private set; }
    public Action TutorialEndAction { get; private set; }

    public bool IsTutorialDataLoaded { get; private set; }

    public GameObject CurrentTutorialAudio { get; private set; }

    // 已完成的序列无色教程ID存档
    public int CurrentSequenceTutorialID { get; private set; }

    // Save all the finished tutorial id
    public List<int> FinishedTutorialIDList { get; private set; }
    public List<string> FinishedTutorialTags { get; private set; }

    /// <summary>
    /// Tag of the tutorial whose ID is one above the last finished sequence ID, or an empty string
    /// if no row has that ID.
    /// </summary>
    public string NextTutorialTag { get { return GetTutorialTag(CurrentSequenceTutorialID + 1); } }

    void Awake()
    {
        AllTutorial = new List<TutorialInfo>();
        CurrentTutorial = new Dictionary<int, TutorialInfo>();
        FinishedTutorialIDList = new List<int>();
        FinishedTutorialTags = new List<string>();
        CurrentSequenceTutorialID = 0;
        NextStepID = 1;
    }

    void Start()
    {
    }

    /// <summary>
    /// Must run before any tutorial or the opening movie is shown, since the guide overlay,
    /// pointer, sprite and movie are all instantiated from these prefabs.
    /// </summary>
    public void LoadPrefabs(AssetBundle assetBundle)
    {
        UIGuiderPrefab = (GameObject)assetBundle.LoadAsset("UIGuider", typeof(GameObject));
        GuiderSpritePrefab = (GameObject)assetBundle.LoadAsset("guiderSprite", typeof(GameObject));
        PointerPrefab = (GameObject)assetBundle.LoadAsset("pointer", typeof(GameObject));
        MoviePrefab = (GameObject)assetBundle.LoadAsset("MovieManager", typeof(GameObject));
    }

    void Update()
    {
        // Keeps the clone over the original each frame, so a button that moves or animates stays
        // under the highlighted copy.
        if (OriginButton != null && CopyButton != null)
        {
            CopyButton.transform.position = OriginButton.transform.position;
        }
    }

    // Init all tutorial information from file
    public void InitializeAllTutorialInfo()
    {
        // Reads the tutorial table; the first two rows are skipped, and each later row must hold
        // at least 8 columns for a dialog step and 14 for a button step.
        var assetBunble = WwwDataManager.instance.GetDataAssetBundle("text.data");
        var txt = (TextAsset)assetBunble.LoadAsset(DataPath.TutorialInfoPath, typeof(TextAsset));
        string[] data = FileHelper.ReadTextByRow(txt);
        for (int i = 2; i < data.Length; i++) {
            // Fields are split on plain commas, so no text column may contain a comma; bool.Parse,
            // Enum.Parse and the fixed column indexes throw on malformed rows.
            string[] str = data[i].Split(',');
            int tutorialID = FileHelper.ParseInt(str[0]);
            int stepID = FileHelper.ParseInt(str[1]);
            bool isDialog = bool.Parse(str[2]);
            // Column 2 picks the row type: dialog rows use only column 3 for the dialog tag and
            // column 7 for the tutorial tag, while button rows read columns 4 to 13.
            if (isDialog) {
                string dialogTag = str[3];
                string tutorialTag = str[7];
                var tutorial = new TutorialInfo(tutorialID, stepID, dialogTag, tutorialTag);
                AllTutorial.Add(tutorial);
            }
            else {
                string tipText = str[4];
                string btnName = str[5];
                string method = str[6];
                string tutorialTag = str[7];
                bool needPointer = bool.Parse(str[8]);
                TutoPointerToward pointerTowards = (TutoPointerToward)Enum.Parse(typeof(TutoPointerToward), str[9]);
                bool needSprite = bool.Parse(str[10]);
                TutoSpritePosition spritePosition = (TutoSpritePosition)Enum.Parse(typeof(TutoSpritePosition), str[11]);
                string tutorialText = str[12];
                bool needMask = bool.Parse(str[13]);
                var tutorial = new TutorialInfo(tutorialID, stepID, tipText, btnName, method, tutorialTag, needPointer, pointerTowards, needSprite, spritePosition, tutorialText, needMask);
                AllTutorial.Add(tutorial);
            }
        }
    }
        
    /// <summary>
    /// Hides the main UI root and plays the opening movie; when it finishes, it sets the level ID
    /// to -2 and loads the tutorial scene.
    /// </summary>
    public void StartFirstEnterMovie()
    {
        GameObject.Find("UIRoot").gameObject.SetActive(false);
        GameObject movieObj = GameObject.Instantiate(MoviePrefab) as GameObject;
        WwwDataManager.LinkShader(movieObj);
        GameObject StartMovie = movieObj.transform.FindChild("StartMovie").gameObject;
        StartMovie.GetComponent<MMT.MobileMovieTexture>().onFinished += delegate(MMT.MobileMovieTexture sender)
        {
            LevelModeResourceManager.levelID = -2;
            Application.LoadLevel("TutorialScene");
        };
    }

    // Check next step tutorial
    public void ContinueTutorialDetection()
    {
        // Refreshes the main menu buttons first, so their visibility matches the tutorials
        // finished so far.
        GameObject.Find("MainMenuUI").GetComponent<MainMenuUIManager>().SetButtonVisibleBasedOnTutorial();
        // Passed as the end action, so when a sequence tutorial finishes this method runs again
        // and starts the next tag in the sequence. OnTutorialEnd updates CurrentSequenceTutorialID
        // before the end action runs, so the rerun sees the new tag.
        Action loopAction = () => {
            ContinueTutorialDetection();
        };
        // Each case sets the pause step for its tag; Stage1 pauses after step 5 and Stage2 after
        // step 1, and neither sets an end action, so the chain stops there until other code
        // continues it. An empty or unlisted tag starts nothing here.
        switch (NextTutorialTag) {
            case "FirstBattle":
                // FirstBattle is not a tutorial run here; it sets level ID -1 and loads the level
                // scene.
                LevelModeResourceManager.levelID = -1;
                LoadSceneManager.SharedInstance.StartLoadScene("LevelModeScene", 0f, 0.05f, false, true);
                break;
            case "Zodiac":
                StartTutorial(NextTutorialTag, -1, null, loopAction);
                break;
            case "Stage1":
                StartTutorial(NextTutorialTag, 5, null, null);
                break;
            case "Chest":
                StartTutorial(NextTutorialTag, 3, null, loopAction);
                break;
            case "FightList":
                StartTutorial(NextTutorialTag, -1, null, loopAction);
                break;
            case "Stage2":
                StartTutorial(NextTutorialTag, 1, null, null);
                break;
        }
        SpecialTutorialDetection();
    }

    // Check is the special tutorial can be started
    public void SpecialTutorialDetection()
    {
        // Special tutorials are only offered once the Stage2 sequence tutorial is finished.
        if (!FinishedTutorialTags.Contains("Stage2")) {
            return;
        }
        // The else-if chain starts at most one tutorial per call, and the order is the priority.
        // For example, at stage 12 with Hero and Equipment finished but EndlessMode not,
        // EndlessMode starts; Rank can only start after EndlessMode is finished.
        if (StageManager.SharedInstance.CurrentStage > 3 && !FinishedTutorialTags.Contains("Hero")) {
            StartTutorial("Hero", 3, null, null);
        }
        else if (StageManager.SharedInstance.CurrentStage > 5 && !FinishedTutorialTags.Contains("Equipment")) {
            StartTutorial("Equipment", 2, null, null);
        }
        else if (StageManager.SharedInstance.CurrentStage > 10 && !FinishedTutorialTags.Contains("EndlessMode")) {
            StartTutorial("EndlessMode");
        }
        else if (StageManager.SharedInstance.CurrentStage > 10 && FinishedTutorialTags.Contains("EndlessMode") && !FinishedTutorialTags.Contains("Rank")) {
            StartTutorial("Rank");
        }
        else if (StageManager.SharedInstance.CurrentStage > 15 && !FinishedTutorialTags.Contains("Task"))
        {
            StartTutorial("Task");
        }
        else if (StageManager.SharedInstance.CurrentStage > 18 && !FinishedTutorialTags.Contains("Enhance") && 
            HeroManager.SharedInstance.AllHeroInfo[3].CurrentWeapon != null)
        {
            StartTutorial("Enhance", 1, null, null);
        }
        else if (PetManager.SharedInstance.AllPetInfo[1].IsAlreadyGathered && !FinishedTutorialTags.Contains("Pet"))
        {
            StartTutorial("Pet", 2, null, null);
        }
        else if (StageManager.SharedInstance.CurrentStage > 24 && !FinishedTutorialTags.Contains("Store"))
        {
            StartTutorial("Store");
        }
        else if (HeroManager.SharedInstance.TryGetRankUpHeroID() != -1 && !FinishedTutorialTags.Contains("RankUp")) {
            StartTutorial("RankUp", 2, null, null);
        }
        else if (ArtifactManager.SharedInstance.GetArtifactInfoByID(1).CurrentValue > 0 && !FinishedTutorialTags.Contains("Artifact")) {
            StartTutorial("Artifact");
        }
        else if (StageManager.SharedInstance.CurrentStage < 16 && GameStateManager.levelModeFailed)
        {
            // The failure flag is cleared before the tutorial starts, so StageFailed is shown once
            // per recorded failure.
            GameStateManager.levelModeFailed = false;
            StartTutorial("StageFailed");
        }
    }

    // Called by outside to start a tutorial
    public void StartTutorial(string tag, int pauseStep, Action pauseAction, Action endAction)
    {
        // Resets the step pointer to 1, clears the gathered steps and the callbacks, and enters
        // tutorial state; the arguments are then stored over these reset values.
        OnTutorialStart();
        DataAnalysisManager.SharedInstance.OnTutorialBegin(tag);
        PauseStep = pauseStep;
        PauseAction = pauseAction;
        TutorialEndAction = endAction;

        // Collects every row with this tag, keyed by step ID. Two rows of one tag with the same
        // step ID make Add throw, and the tag must have a step 1 or the lookup below throws.
        foreach (var item in AllTutorial){
            if (item.Tag == tag){
                CurrentTutorial.Add(item.StepID, item);
            }
        }
        ShowTutorial(CurrentTutorial[NextStepID]);
    }

    public void StartTutorial(string tag)
    {
        StartTutorial(tag, -1, null, null);
    }

    public void StartTutorial(string tag, Action endAction)
    {
        StartTutorial(tag, -1, null, endAction);
    }

    public void StartNextSequenceTutorial(int pauseStep, Action pauseAction, Action endAction)
    {
        string tag = GetTutorialTag(CurrentSequenceTutorialID + 1);
        StartTutorial(tag, pauseStep, pauseAction, endAction);
    }

    public void StartNextSequenceTutorial()
    {
        StartNextSequenceTutorial(-1, null, null);
    }

    // Called by outside to show next tutorial step
    public void ShowNextStep(int pauseStep, Action pauseAction)
    {
        // Does nothing unless a tutorial is active and the pointed-to step exists; this is how
        // outside code resumes after a pause. For example, with PauseStep 5, step 5 finishes,
        // PauseAction runs, and this call later shows step 6.
        if (CurrentTutorial.Count > 0 && CurrentTutorial.ContainsKey(NextStepID) && IsInTutorialState) {
            PauseStep = pauseStep;
            PauseAction = pauseAction;
            ShowTutorial(CurrentTutorial[NextStepID]);
        }
    }

    // Called by outside to show next tutorial step
    public void ShowNextStep()
    {
        ShowNextStep(-1, null);
    }

    // Called by this script
    void OnTutorialEnd(TutorialInfo endTutorial)
    {
        OriginButton = null;
        CopyButton = null;
        IsInTutorialState = false;

        // 不是锁定的教程
        if (endTutorial.TutorialID <= 50) {
            CurrentSequenceTutorialID = endTutorial.TutorialID;
        }

        // The tag and the ID are added together only on a tag's first completion, so replaying a
        // tag adds no duplicates.
        if (!FinishedTutorialTags.Contains(endTutorial.Tag)) {
            FinishedTutorialTags.Add(endTutorial.Tag);
            FinishedTutorialIDList.Add(endTutorial.TutorialID);
        }
        DataAnalysisManager.SharedInstance.OnTutorialCompleted(endTutorial.Tag);
        // 发生网络通讯，保存数据
        ServerDataManager.SharedInstance.SaveGameData();
    }

    // Called internal when a new tutorial start
    void OnTutorialStart()
    {
        PauseStep = -1;
        NextStepID = 1;
        PauseAction = null;
        TutorialEndAction = null;
        IsInTutorialState = true;
        CurrentTutorial.Clear();
    }

    // Called internal to start next step
    void ShowTutorial(TutorialInfo tutorial)
    {
        // Advances the pointer before the coroutine starts; the pause check compares this step's
        // own ID, so the pause takes effect when this step finishes.
        NextStepID = tutorial.StepID + 1;
        if (tutorial.StepID == PauseStep) {
            StartCoroutine(ShowUIButtonGuider(tutorial, true));
        }
        else {
            StartCoroutine(ShowUIButtonGuider(tutorial, false));
        }
    }

    IEnumerator ShowUIButtonGuider(TutorialInfo tutorial, bool needPause)
    {
        // Defers all UI work to the end of the current frame.
        yield return new WaitForEndOfFrame();

        if (tutorial.IsDialog) {
            // Assignment replaces any earlier handler, so only the handler of the step being shown
            // runs when the dialog closes. It then shows the next step, calls PauseAction when
            // this is the pause step, or ends the tutorial when no further step exists.
            DialogManager.SharedInstance.FinishDialogAction =() => {
                if (CurrentTutorial.ContainsKey(NextStepID)) {
                    if (!needPause) {

                        ShowTutorial(CurrentTutorial[NextStepID]);
                    }
                    else {
                        if (PauseAction != null) {
                            PauseAction();
                        }
                    }
                }
                else {
                    OnTutorialEnd(tutorial);
                    if (TutorialEndAction != null) {
                        TutorialEndAction();
                    }
                }
            };
            Debuger.Log("Show Tutorial " + tutorial.DialogTag);
            DialogManager.SharedInstance.ShowDialog(tutorial.DialogTag);
        }
        else {
            #region 新手引导
            // The overlay is built once and reused for later steps; its four corner anchors are
            // bound to the UI camera so the guide sprite can be attached to any corner.
            if (UIGuider == null){
                UIGuider = Instantiate(UIGuiderPrefab) as GameObject;
                UIGuider.transform.SetParent(GameObject.Find("UIRoot").transform);
                UIGuider.transform.localPosition = new Vector3(0f, 0f, 0f);
                UIGuider.transform.localScale = new Vector3(1f, 1f, 1f);
                UIGuider.transform.FindChild("BottomLeftAnchor").GetComponent<UIAnchor>().uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
                UIGuider.transform.FindChild("BottomRightAnchor").GetComponent<UIAnchor>().uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
                UIGuider.transform.FindChild("TopLeftAnchor").GetComponent<UIAnchor>().uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
                UIGuider.transform.FindChild("TopRightAnchor").GetComponent<UIAnchor>().uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
            }

            Transform mask = UIGuider.transform.FindChild("mask");
            // A masked step gets a dim overlay with alpha 146; otherwise alpha is (byte)(0.005 ×
            // 255) = 1. A button name of the literal text "null" overrides both to alpha 0.
            if (tutorial.NeedMask){                
                mask.gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, (byte)146);
            }
            else {
                mask.gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, (byte)(0.005f * 255));
            }
            if (tutorial.ButtonName == "null") {
                mask.gameObject.GetComponent<UISprite>().color = new Color32(0, 0, 0, (byte)0);
            }
            
            GameObject copyButton = null;
            if (tutorial.ButtonName == "null") {
                copyButton = null;
            }
            else {
                // Clones the named button under the overlay at the same world position with a
                // matching scale and the same name, and records both objects so Update can keep
                // them aligned. The named object must exist, or the clone step throws.
                GameObject button = GameObject.Find(tutorial.ButtonName);
                copyButton = Instantiate(button) as GameObject;
                copyButton.transform.SetParent(UIGuider.transform);
                copyButton.transform.position = button.transform.position;
                float buttonUIScaleValue = UIHelper.GetUIScaleValue(button.transform);
                copyButton.transform.localScale = new Vector3(buttonUIScaleValue, buttonUIScaleValue, buttonUIScaleValue);
                copyButton.name = button.name;
                OriginButton = button;
                CopyButton = copyButton;
            }
            
            // A pointer step needs a real button, since the pointer is aimed at the clone's
            // position and drawn at the clone's widget depth plus 10 so it appears above it.
            if (tutorial.NeedPointer){
                if (Pointer == null){
                    Pointer = Instantiate(PointerPrefab) as GameObject;
                    Pointer.transform.SetParent(UIGuider.transform);
                    Pointer.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                Pointer.SetActive(true);
                Pointer.GetComponent<PointerEffect>().SetPointerInfo(copyButton.transform.position, tutorial.PointerTowards);
                Pointer.GetComponent<UIWidget>().depth = copyButton.GetComponent<UIWidget>().depth + 10;
            }
            
            if (tutorial.NeedSprite){
				if (GuiderSprite == null){
					GuiderSprite = Instantiate(GuiderSpritePrefab) as GameObject;
					GuiderSprite.transform.SetParent(UIGuider.transform);
				}
				// Scale factor from UIHelper.GetAdjustValue(1, 0.75), used both for the sprite's
				// scale and for the right-side offsets below.
				float adjustUIScaleValue = UIHelper.GetAdjustValue(1f, 0.75f);
                GuiderSprite.transform.localScale = new Vector3(adjustUIScaleValue, adjustUIScaleValue, adjustUIScaleValue);
				GuiderSprite.SetActive(true);
                // Attaches the sprite to the overlay's anchor named after the position enum plus
                // "Anchor", e.g. TopRight becomes "TopRightAnchor".
                Transform parent = UIGuider.transform.FindChild(tutorial.SpritePosition.ToString() + "Anchor");
				// 设置UIAnchor的Camera
				GuiderSprite.transform.SetParent(parent);
				parent.gameObject.GetComponent<UIAnchor>().uiCamera = GameObject.Find("UIRoot").transform.FindChild("UICamera").gameObject.GetComponent<Camera>();


                switch (tutorial.SpritePosition){
                    case TutoSpritePosition.BottomLeft:
                        GuiderSprite.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomLeft;
                        GuiderSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        GuiderSprite.transform.FindChild("textBg").FindChild("Label").localRotation = Quaternion.Euler(Vector3.zero);
                        GuiderSprite.transform.localPosition = Vector3.zero;
                        break;
                    // Right-side positions turn the sprite 180° around Y to mirror it and turn the
                    // label by another 180° so its text is not mirrored. The sprite is then
                    // shifted left by its scaled width, e.g. width 400 at scale 0.75 gives x =
                    // -300.
                    case TutoSpritePosition.BottomRight:
                        GuiderSprite.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomRight;
                        GuiderSprite.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                        GuiderSprite.transform.FindChild("textBg").FindChild("Label").localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
						GuiderSprite.transform.localPosition = Vector3.zero - new Vector3(GuiderSprite.GetComponent<UISprite>().width * adjustUIScaleValue, 0f, 0f);
                        break;
                    case TutoSpritePosition.TopLeft:
                        GuiderSprite.GetComponent<UISprite>().pivot = UIWidget.Pivot.TopLeft;
                        GuiderSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        GuiderSprite.transform.FindChild("textBg").FindChild("Label").localRotation = Quaternion.Euler(Vector3.zero);
                        GuiderSprite.transform.localPosition = Vector3.zero;
                        break;
                    case TutoSpritePosition.TopRight:

                        GuiderSprite.GetComponent<UISprite>().pivot = UIWidget.Pivot.TopRight;
                        GuiderSprite.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
                        GuiderSprite.transform.FindChild("textBg").FindChild("Label").localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
						GuiderSprite.transform.localPosition = Vector3.zero - new Vector3(GuiderSprite.GetComponent<UISprite>().width * adjustUIScaleValue, 0f, 0f);
                        break;
                }

                // Replaces each "xxx" placeholder in the text with the player's name wrapped in
                // label markup.
                string spriteText = tutorial.ContentText.Contains("xxx") ? tutorial.ContentText.Replace("xxx", "[61FF7C]" + User.Me.UserName + "[-]") : tutorial.ContentText;
                GuiderSprite.transform.FindChild("textBg").FindChild("Label").gameObject.GetComponent<UILabel>().text = spriteText;
                // Looks up a voice clip named from tutorial and step ID, e.g. tutorial 3 step 2
                // gives "TutorialSound3_2". The previous clip object is destroyed only when a new
                // one is found.
                var obj = GameSoundManager.SharedInstance.GetSoundObject("TutorialSound" + tutorial.TutorialID.ToString() + "_" + tutorial.StepID.ToString());
                if (obj != null){
                    if (CurrentTutorialAudio != null){
                        Destroy(CurrentTutorialAudio);
                    }
                    CurrentTutorialAudio = (GameObject)Instantiate(obj);
                }
			}
            #endregion
            #region 点击处理
            if (copyButton != null){
                // The listener is added to a freshly made clone, so it fires for this step only.
                // An empty target name just removes the clone, "ButtonSelf" sends the method to
                // the clone itself, and any other name sends it to the object of that name with
                // the clone as the argument.
                UIEventListener.Get(copyButton).onClick += delegate (GameObject go) {
                    if (tutorial.TargetName == string.Empty){
                        Destroy(copyButton);
                        UIGuider.SetActive(false);
                    }else{
                        if (tutorial.TargetName == "ButtonSelf"){
                            copyButton.SendMessage(tutorial.MethodName, copyButton);
                        }else{
                            GameObject.Find(tutorial.TargetName).SendMessage(tutorial.MethodName, copyButton);
                        }
                        Destroy(copyButton);
                        UIGuider.SetActive(false);
                    }
                    // Same continuation as the dialog path: show the next step, call PauseAction
                    // at the pause step, or end the tutorial and then run the end action.
                    if (CurrentTutorial.ContainsKey(NextStepID)){
                        if (!needPause){
                            
                            ShowTutorial(CurrentTutorial[NextStepID]);
                        }else{
                            if (PauseAction != null){
                                PauseAction();
                            }
                        }
                    }else{
                        OnTutorialEnd(tutorial);
                        if (TutorialEndAction != null){
                            TutorialEndAction();
                        }
                    }
                    HideGuiderUI();
                };
            }
            #endregion
            UIGuider.SetActive(true);    
        }
    }

    /// <summary>
    /// 根据教程的tutorialID，获取对应的tutorial对象的Tag
    /// </summary>
    /// <returns>对应的TutorialTag,查找失败返回空字符串.</returns>
    /// <param name="tutorialID">教程ID.</param>
    public string GetTutorialTag(int tutorialID)
    {
        foreach (var tutorial in AllTutorial) {
            if (tutorial.TutorialID == tutorialID) {
                return tutorial.Tag;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Hides only the pointer and sprite; the overlay itself is hidden by the click handler.
    /// </summary>
    public void HideGuiderUI()
    {
        if (Pointer != null) {
            Pointer.SetActive(false);
        }
        if (GuiderSprite != null) {
            GuiderSprite.SetActive(false);
        }
    }

    /// <summary>
    /// Joins finished IDs with commas and drops the trailing comma, e.g. [3, 7] becomes "3,7"; an
    /// empty list gives an empty string. ResolveFinishListData reads this format back.
    /// </summary>
    public string BuildFinishedListKey()
    {
        string key = string.Empty;
        foreach (var val in FinishedTutorialIDList) {
            key = key + val.ToString() + ",";
        }
        if (key != string.Empty) {
            return key.Substring(0, key.Length - 1);
        }
        else {
            return string.Empty;   // There isn't any tutorial been played before
        }
    }

    /// <summary>
    /// Same comma-joined format for finished tags, read back by ResolveFinishSequenceData; a tag
    /// containing a comma would split into two on reload.
    /// </summary>
    public string BuildFinishedSequenceListKey()
    {
        string key = string.Empty;
        foreach (var val in FinishedTutorialTags) {
            key = key + val + ",";
        }
        if (key != string.Empty) {
            return key.Substring(0, key.Length - 1);
        }
        else {
            return string.Empty;   // There isn't any tutorial been played before
        }
    }

    public void ResolveFinishListData(string key)
    {
        // An empty key leaves the current list untouched instead of clearing it; otherwise the
        // list is replaced, e.g. "3,7" becomes [3, 7].
        if (key == string.Empty) {
            return;
        }

        FinishedTutorialIDList.Clear();
        var data = key.Split(',');
        foreach (var val in data) {
            int id = FileHelper.ParseInt(val);
            FinishedTutorialIDList.Add(id);
        }
    }

    public void ResolveFinishSequenceData(string key)
    {
        if (key == string.Empty) {
            return;
        }

        // Replaces the finished tags with the saved ones; as with IDs, an empty key keeps the
        // existing list.
        FinishedTutorialTags.Clear();
        var data = key.Split(',');
        foreach (var val in data) {
            FinishedTutorialTags.Add(val);
        }
    }

    public void SetCurrentSequenceTutorialID(int id)
    {
        CurrentSequenceTutorialID = id;
    }
}
