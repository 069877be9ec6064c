/*
 * Acts as the hub for equipment screens. It opens the select and upgrade pages, applies equip,
 * unequip, upgrade and sell actions to the data, raises an event so open panels refresh, and then
 * saves. Each action changes the data first, then notifies the panels, then saves. The single
 * instance is found by object name on first access.
 */
using UnityEngine;
using System;

public class EquipmentUIManager: MonoBehaviour {

	#region 事件 

	/// <summary>
	/// 载入新的装备时的事件
	/// </summary>
	public delegate void LoadNewEquipmentEventHandler(EquipmentInfo equip,HeroInfo owner);
	public event LoadNewEquipmentEventHandler LoadNewEquipmentEvent;
    /// <summary>
    /// 卸载装备
    /// </summary>
    public delegate void UnloadEquipmentEventHandler(EquipmentInfo equip, HeroInfo owner);
    public event UnloadEquipmentEventHandler UnloadEquipmentEvent;
	/// <summary>
	/// 强化材料中有装备被选中
	/// </summary>
	public delegate void StuffEquipmentSelectEventHandler();
	public event StuffEquipmentSelectEventHandler StuffEquipmentSelectEvent;
	/// <summary>
	/// 强化材料中有装备取消被选中
	/// </summary>
	public delegate void StuffEquipmentCancelSelectEventHandler();
	public event StuffEquipmentCancelSelectEventHandler StuffEquipmentCancelSelectEvent;
	/// <summary>
	/// 装备强化事件
	/// </summary>
	public delegate void UpgradeEquipmentEventHandler(EquipmentInfo equip);
	public event UpgradeEquipmentEventHandler UpgradeEquipmentEvent; 
	/// <summary>
	/// 装备出售事件
	/// </summary>
	public delegate void SellEquipmentEventHandler(EquipmentInfo equip);
	public event SellEquipmentEventHandler SellEquipmentEvent;

	#endregion

	#region 单例模式

	static EquipmentUIManager instance;
	/// <summary>
	/// On first access this looks up a GameObject named "EquipmentUIManager" and caches its
	/// component, so that object must exist in the scene.
	/// </summary>
	public static EquipmentUIManager SharedInstance
	{
		get
		{
			if(instance == null)
			{
				instance = GameObject.Find("EquipmentUIManager").GetComponent<EquipmentUIManager>();
			}
			return instance;
		}
	}
	#endregion
	
	[SerializeField]
	private GameObject SelectPage;
	[SerializeField]
	private GameObject UpgradePage;
	[SerializeField]
	private GameObject EquipmentStuffPage;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// 打开装备选择界面
	/// </summary>
	/// <param name="equip">Equip.</param>
	/// <param name="owner">Owner.</param>
	/// <param name="type">Type.</param>
	public void OpenSelectPage(EquipmentInfo equip, HeroInfo owner, EquipmentType type){
		// The select and upgrade pages are never active together; the select page is shown before
		// it is filled.
		SelectPage.SetActive(true);
		UpgradePage.SetActive(false);
		SelectPage.GetComponent<EquipmentSelectUI>().SetCurrentEquip(equip, owner, type);
	} 
	/// <summary>
	/// 打开装备升级界面
	/// </summary>
	/// <param name="equip">Equip.</param>
	/// <param name="owner">Owner.</param>
	public void OpenUpgradePage(EquipmentInfo equip,HeroInfo owner){
		SelectPage.SetActive(false);
		UpgradePage.SetActive(true);
		UpgradePage.GetComponent <EquipmentUpgradeUI> ().SetCurrentEquip (equip, owner);
	}
	/// <summary>
	/// 当有新的装备被装备时调用
	/// </summary>
	/// <param name="equip">Equip.</param>
	/// <param name="owner">Owner.</param>
	public void OnNewEquipmentLoaded(EquipmentInfo equip,HeroInfo owner) {
		// The data is changed before the event is raised, so listeners redraw from the new state.
		owner.LoadNewEquipment(equip);
		if (LoadNewEquipmentEvent != null) {
			LoadNewEquipmentEvent(equip, owner);
		}

		ServerDataManager.SharedInstance.SaveGameData();
        //连续调用两次，以保证变化
        ServerDataManager.SharedInstance.SaveGameData();
    }
    /// <summary>
    /// 当有装备被卸载时调用
    /// </summary>
    /// <param name="equip"></param>
    /// <param name="owner"></param>
    public void OnUnloadEquipment(EquipmentInfo equip, HeroInfo owner)
    {
        // Unloading goes by the item's slot type, not by the item itself.
        owner.UnloadEquipment(equip.EquipType);
        if (UnloadEquipmentEvent != null)
        {
            UnloadEquipmentEvent(equip, owner);
        }

        ServerDataManager.SharedInstance.SaveGameData();
        //连续调用两次，以保证变化
        ServerDataManager.SharedInstance.SaveGameData();
    }
	/// <summary>
	/// 当有装备强化材料被选中
	/// </summary>
	public void OnStuffEquipmentSelect(){
		// Skips raising the event when nothing is subscribed.
		if (StuffEquipmentSelectEvent != null) {
			StuffEquipmentSelectEvent ();
		}
	}
	/// <summary>
	/// 强化材料中有装备取消被选中
	/// </summary>
	public void OnStuffEquipmentCancelSelect(){
		if (StuffEquipmentCancelSelectEvent != null) {
			StuffEquipmentCancelSelectEvent ();
		}
	}
	/// <summary>
	/// 装备强化时调用
	/// </summary>
	/// <param name="equip">Equip.</param>
	public void OnEquipmentUpgrade(EquipmentInfo equip){
		// The experience added comes from the static EquipmentStuffUI.SelectExp; the stuff page is
		// repositioned after the listeners have run.
		equip.Upgrade(EquipmentStuffUI.SelectExp);
		if (UpgradeEquipmentEvent != null) {
			UpgradeEquipmentEvent(equip);
		}
		EquipmentStuffPage.GetComponent <EquipmentStuffUI>().Reposition();

		ServerDataManager.SharedInstance.SaveGameData();
		//连续调用两次，以保证变化
		ServerDataManager.SharedInstance.SaveGameData();
	}
	/// <summary>
	/// 当有装备被出售时调用
	/// </summary>
	/// <param name="equip">Equip.</param>
	public void OnEquipmentSell(EquipmentInfo equip){
		// The item is sold before the event is raised, so list refreshes no longer include it.
		equip.Sell ();

		if (SellEquipmentEvent != null) {
			SellEquipmentEvent(equip);
		}
		ServerDataManager.SharedInstance.SaveGameData();
        //连续调用两次，以保证变化
        ServerDataManager.SharedInstance.SaveGameData();
    }
}
