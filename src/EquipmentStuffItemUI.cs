/*
 * One selectable equipment tile in the stuff list. A click toggles the selection and adds or
 * subtracts the item's ExpOfferedWhenEaten to or from the shared EquipmentStuffUI.SelectExp, then
 * notifies EquipmentUIManager of the select or cancel. When UpgradeEquipmentEvent fires, a
 * selected tile calls Eaten on its equipment and destroys itself.
 */
using UnityEngine;

public class EquipmentStuffItemUI : MonoBehaviour {
	#region Properties
	public EquipmentInfo ThisEquipment{ get; private set; }
	public bool IsSelect{ get; private set; }
	/// <summary>
	/// True while OnUpgradeEvent is subscribed, so that OnDisable removes the handler only if it is
	/// still attached.
	/// </summary>
	public bool IsEventExisted{ get; private set; }

	#endregion

	#region CacheObject
	#region UIComponent
	[SerializeField]
	private UISprite Equipicon;
	[SerializeField]
	private UISprite gradeIcon;
	[SerializeField]
	private UILabel level;
	#endregion

	#region UIElement

	[SerializeField]
	private GameObject selectFrame;
	#endregion

	#endregion
	#region MonoBehaviour Function
	// Use this for initialization
	void Start () {
		selectFrame.SetActive (false);
		EquipmentUIManager.SharedInstance.UpgradeEquipmentEvent += OnUpgradeEvent;
		IsEventExisted = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable(){
		if (IsEventExisted) {
			EquipmentUIManager.SharedInstance.UpgradeEquipmentEvent -= OnUpgradeEvent;
		}
	}

	void OnUpgradeEvent (EquipmentInfo equip){
		if (IsSelect) {
			// The handler is removed and the flag cleared before DestroyImmediate, because
			// destroying the object runs OnDisable, which then skips a second removal.
			EquipmentUIManager.SharedInstance.UpgradeEquipmentEvent -= OnUpgradeEvent;
			IsEventExisted = false;

			ThisEquipment.Eaten ();

			DestroyImmediate (gameObject);
		}
	}
	#endregion

	public void AssignEquipment(EquipmentInfo equip){
		ThisEquipment = equip;
		selectFrame.SetActive (false);
		RefreshUI ();
	}

	public void RefreshUI(){
		Equipicon.spriteName = EquipmentUIUtil.GetEquipmentSpriteName (ThisEquipment);
		gradeIcon.spriteName = EquipmentUIUtil.GetEquipmentGradeIconName (ThisEquipment.EquipGrade);
		level.text = ThisEquipment.CurrentLevel.ToString ();
	}

	//Event
	void OnClick(){
		// Deselecting has no ReachMax check, so a selected tile can always be released.
		if (IsSelect) {
			IsSelect=false;
			selectFrame.SetActive(false);
			EquipmentStuffUI.SelectExp-=ThisEquipment.ExpOfferedWhenEaten;
			EquipmentUIManager.SharedInstance.OnStuffEquipmentCancelSelect();
		}else{
			GameSoundManager.SharedInstance.GetSound("BtnClick").Play();
			// A new selection is refused once ReachMax is set, which EquipmentCurrentUpgradeUI
			// does when the selected experience would reach the level cap; the click sound has
			// already played.
			if(EquipmentStuffUI.ReachMax){
				MessageBox.SharedInstance.ShowShortMessage("经验已满！");
				return;
			}
			IsSelect=true;
			selectFrame.SetActive(true);
			EquipmentStuffUI.SelectExp+=ThisEquipment.ExpOfferedWhenEaten;
			EquipmentUIManager.SharedInstance.OnStuffEquipmentSelect();	
			// During the "Enhance" tutorial, the first selection advances the tutorial to its next
			// step.
			if(TutorialManager.SharedInstance.IsInTutorialState && TutorialManager.SharedInstance.CurrentTutorial[1].Tag == "Enhance"){
				TutorialManager.SharedInstance.ShowNextStep();
			}
		}

	}


}
