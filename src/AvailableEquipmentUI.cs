/*
 * Lists the player's gear of one type for a hero and lets the player pick one to equip or sell.
 * RefreshAvailableEquipment rebuilds the rows from User.Me and stores the owner; clicking a row
 * sets CurrentSelectEquipment and moves the selection frame onto that row. Loading and selling go
 * through EquipmentUIManager, and its load, unload and sell events call back into a refresh so the
 * list matches the new data. Update masks the load and sell buttons on every frame while nothing
 * is selected, and LateUpdate resets the scroll view once after each rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AvailableEquipmentUI : MonoBehaviour {

	#region 初始化数据

	[SerializeField]
	private GameObject HaveEquipment;
	[SerializeField]
	private GameObject NoEquipment;
	[SerializeField]
	private GameObject equipmentItemList;
	[SerializeField]
	private GameObject equipmentItemPrefab;
	[SerializeField]
	private GameObject selectFrame;
	[SerializeField]
	private GameObject equipment_pointerInSelectWeapon;
	[SerializeField]
	private GameObject closePageButton;
	[SerializeField]
	private GameObject loadButton;
	[SerializeField]
	private GameObject sellButton;
	[SerializeField]
	private GameObject sellConfirmPrefab;
	/// <summary>
	/// Created on the first sell click and reused after that.
	/// </summary>
	private GameObject sellConfirmPage;
	/// <summary>
	/// Set by each rebuild and cleared by LateUpdate, so the scroll reset runs once per rebuild.
	/// </summary>
	private bool needRefreshList;

	/// <summary>
	/// Row n is placed at y = 913 + (-200 × n): row 0 sits at 913 and row 2 at 513.
	/// </summary>
	private float equipmentItemStartY = 913f;
	private float equipmentItemDeltaY = -200f;
	
	public EquipmentInfo CurrentSelectEquipment{get;private set;}
	public List<GameObject> AvailableEquipmentList{get;private set;}
	public HeroInfo Owner{get;private set;}

	#endregion		
	
	#region 内置回调
	
	void Awake()
	{
		// Created before any refresh can run, because ClearCurrentList clears this list on every
		// rebuild.
		AvailableEquipmentList = new List<GameObject>();
		// Subscribing in Awake keeps the handlers attached even while the page is inactive.
		InitializeEvent();
	}
	
	// Use this for initialization
	void Start () {
		// The template stays hidden; CreateEquipmentItem activates each copy it makes.
		equipmentItemPrefab.SetActive(false);
	}
	
	void OnEnable()
	{
		// During the "Equipment" tutorial step a pointer is shown and closing is blocked; during
		// "Enhance" closing is blocked without the pointer; otherwise the page behaves normally.
		if (TutorialManager.SharedInstance.IsInTutorialState) {
			if(TutorialManager.SharedInstance.CurrentTutorial[1].Tag=="Equipment")
			{
				equipment_pointerInSelectWeapon.SetActive(true);
				closePageButton.GetComponent <BoxCollider> ().enabled = false;
			}
			else if(TutorialManager.SharedInstance.CurrentTutorial[1].Tag=="Enhance")
			{
                equipment_pointerInSelectWeapon.SetActive(false);

                closePageButton.GetComponent<BoxCollider>().enabled = false;
			}
			else{
				equipment_pointerInSelectWeapon.SetActive(false);
            	closePageButton.GetComponent <BoxCollider> ().enabled = true;
			}

		} else {
			equipment_pointerInSelectWeapon.SetActive(false);
			closePageButton.GetComponent <BoxCollider> ().enabled = true;
		}
	}

    void OnDisable()
    {
        // Clearing these when the page hides makes reopening start with no selection and with the
        // buttons masked.
        CurrentSelectEquipment = null;
        Owner = null;
    }

    #region Update 方法

    // Update is called once per frame
    void Update () {
		// With nothing selected, each button shows its "mask" child and loses its collider so it
		// cannot be clicked.
		if (CurrentSelectEquipment == null) {
			loadButton.transform.FindChild("mask").gameObject.SetActive(true);
			sellButton.transform.FindChild("mask").gameObject.SetActive(true);
			loadButton.GetComponent <BoxCollider> ().enabled = false;
			sellButton.GetComponent <BoxCollider> ().enabled = false;
		} else {
			loadButton.transform.FindChild("mask").gameObject.SetActive(false);
			sellButton.transform.FindChild("mask").gameObject.SetActive(false);
			loadButton.GetComponent <BoxCollider> ().enabled = true;
			sellButton.GetComponent <BoxCollider> ().enabled = true;
		}
	}
	void LateUpdate(){
		if (needRefreshList) {
			needRefreshList = false;
			equipmentItemList.GetComponent<UIScrollView> ().ResetPosition ();
		}
	}

    #endregion
    #endregion
    #region 初始化事件
    void InitializeEvent(){
        // Weapons are refreshed by their weapon subtype so the list keeps showing that subtype;
        // other gear is refreshed by equipment type. The frame is hidden because the earlier
        // selection no longer applies.
        EquipmentUIManager.SharedInstance.LoadNewEquipmentEvent += delegate (EquipmentInfo equip, HeroInfo owner)
        {
            if (equip is WeaponInfo)
            {
                WeaponInfo temp = equip as WeaponInfo;
                RefreshAvailableEquipment(temp.WeaponType, owner);
            }
            else
            {
                RefreshAvailableEquipment(equip.EquipType, owner);
            }
            selectFrame.SetActive(false);
        };
        EquipmentUIManager.SharedInstance.UnloadEquipmentEvent += delegate (EquipmentInfo equip, HeroInfo owner)
        {
            if (equip is WeaponInfo)
            {
                WeaponInfo temp = equip as WeaponInfo;
                RefreshAvailableEquipment(temp.WeaponType, owner);
            }
            else
            {
                RefreshAvailableEquipment(equip.EquipType, owner);
            }
            selectFrame.SetActive(false);
        };
        // Uses the stored Owner and casts to WeaponInfo whenever EquipType is Weapon.
        EquipmentUIManager.SharedInstance.SellEquipmentEvent += delegate (EquipmentInfo equip)
        {
            if (equip.EquipType == EquipmentType.Weapon)
            {
                this.RefreshAvailableEquipment(((WeaponInfo)equip).WeaponType, this.Owner);
            }
            else
            {
                this.RefreshAvailableEquipment(equip.EquipType, this.Owner);
            }
        };

        UIEventListener.Get(loadButton).onClick += LoadCurrentSelectEquipment;
		UIEventListener.Get(sellButton).onClick += SellButtonClick;
    }
	void SellButtonClick(GameObject button){
		// The page is parented to this page's parent and its scale and position are reset to
		// identity.
		if (sellConfirmPage == null) {
			sellConfirmPage = GameObject.Instantiate(sellConfirmPrefab)as GameObject;
			sellConfirmPage.transform.SetParent (this.transform.parent);
			sellConfirmPage.transform.localScale = new Vector3 (1, 1, 1);
			sellConfirmPage.transform.localPosition = new Vector3 (0, 0, 0);
		}
		sellConfirmPage.SetActive (true);

		// The confirm callback reads CurrentSelectEquipment when it runs, not when it is created;
		// the sell event then rebuilds the list, and clearing the selection masks the buttons.
		sellConfirmPage.GetComponent<ItemSellConfirm> ().AssignConfirmInfo (this.CurrentSelectEquipment.EquipentName, this.CurrentSelectEquipment.SellPrice, () => {
			EquipmentUIManager.SharedInstance.OnEquipmentSell (this.CurrentSelectEquipment);
			this.CurrentSelectEquipment = null;
		});
	}
	#endregion
    #region 点击方法
    void LoadCurrentSelectEquipment(GameObject button){
		// The manager equips the item and raises the load event, which rebuilds this list;
		// clearing the selection masks the buttons on the next Update.
		EquipmentUIManager.SharedInstance.OnNewEquipmentLoaded (CurrentSelectEquipment, Owner);
		CurrentSelectEquipment = null;

	
	}
	void SelectOneAvailableEquipment(GameObject button){
		selectFrame.SetActive (true);
		selectFrame.transform.localPosition = button.transform.localPosition;
		// The row's item was stored by AssignEquip when the row was created.
		CurrentSelectEquipment = button.GetComponent<AvailableEquipmentItemUI>().equipment;

		// In the "Equipment" tutorial step, picking a row advances the tutorial, hides the pointer
		// and allows closing again.
		if (TutorialManager.SharedInstance.IsInTutorialState&&TutorialManager.SharedInstance.CurrentTutorial[1].Tag=="Equipment") {
			TutorialManager.SharedInstance.ShowNextStep();
			equipment_pointerInSelectWeapon.SetActive(false);
			closePageButton.GetComponent <BoxCollider> ().enabled = true;
		}
	}

    #endregion

    #region 显示相关方法

    /// <summary>
    ///  刷新可用装备的列表
    /// </summary>
    /// <param name="type"></param>
    /// <param name="owner"></param>
    public void RefreshAvailableEquipment(WeaponType type, HeroInfo owner){
		// Apart from fetching the list by weapon subtype, this works the same as the EquipmentType
		// overload.
		selectFrame.SetActive (false);
		this.Owner = owner;
		ClearCurrentList ();
		
		List<WeaponInfo> weaponList = User.Me.GetWeaponListByWeaponType (type);

		// An empty result shows the placeholder instead of the list.
		if (weaponList.Count == 0) {
			NoEquipment.SetActive(true);
			HaveEquipment.SetActive(false);
		} else {
		NoEquipment.SetActive(false);
		HaveEquipment.SetActive(true);	
			for (int i = 0; i < weaponList.Count; i++) {
				CreateEquipmentItem (i, weaponList[i]);
			}
		}
		needRefreshList = true;
	}
	/// <summary>
	/// 刷新可用装备的列表
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="owner">Owner.</param>
	public void RefreshAvailableEquipment(EquipmentType type, HeroInfo owner){
		selectFrame.SetActive (false);
		this.Owner = owner;
		ClearCurrentList ();
		
		List<EquipmentInfo> equipList = User.Me.GetEquipmentListByEquipType (type);

        if (equipList.Count == 0) {
			NoEquipment.SetActive(true);
			HaveEquipment.SetActive(false);
		} else {
			NoEquipment.SetActive(false);
			HaveEquipment.SetActive(true);	
			for (int i = 0; i < equipList.Count; i++) {
				CreateEquipmentItem (i, equipList[i]);
			}
		}
		needRefreshList = true;
	}

	/// <summary>
	/// 创建一个装备item
	/// </summary>
	/// <param name="positionID">Position I.</param>
	/// <param name="equip">Equip.</param>
	public void CreateEquipmentItem(int positionID, EquipmentInfo equip){
		GameObject temp = GameObject.Instantiate(equipmentItemPrefab)as GameObject;
		temp.SetActive(true);
		temp.transform.SetParent(equipmentItemList.transform);
		temp.transform.localScale = new Vector3(1,1,1);
		// Anchors copied from the prefab are cleared so that the position set next is kept.
		temp.GetComponent<UISprite>().SetAnchor(null,0,0,0,0);
		temp.transform.localPosition = new Vector3(-16f,equipmentItemStartY + equipmentItemDeltaY * positionID,0);
		temp.GetComponent<AvailableEquipmentItemUI>().AssignEquip(equip);
		AvailableEquipmentList.Add(temp);	
		// Every row gets its own click handler.
		UIEventListener.Get(temp).onClick += SelectOneAvailableEquipment;
	}
	/// <summary>
	/// 清空已有对象
	/// </summary>
	public void ClearCurrentList(){
		// Removes every child except the one named "Prefab". Destroy is deferred, so childCount
		// does not shrink inside the loop and indexing by i reaches every child.
		for (int i = 0; i < equipmentItemList.transform.childCount; i++) {
			GameObject temp = equipmentItemList.transform.GetChild(i).gameObject;
			if (temp.name != "Prefab") {
				GameObject.Destroy(temp);
			}
		}
		AvailableEquipmentList.Clear();
	}

    #endregion
}
