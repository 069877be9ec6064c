/*
 * Upgrade panel that pairs the equipment being upgraded with the list of material equipment.
 * SetCurrentEquip passes the chosen item to both, and the list is rebuilt without that item so it
 * cannot be fed to itself.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BagUpgradeUI : MonoBehaviour
{
    [SerializeField]
    private GameObject currentUpgradeEquipment;
    [SerializeField]
    private GameObject stuffEquipment;
    [SerializeField]
    private GameObject closeButton;

    // Use this for initialization
    private void Start()
    {
        UIEventListener.Get(closeButton).onClick += (button) => { gameObject.SetActive(false);};
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void SetCurrentEquip(EquipmentInfo equip)
    {
        currentUpgradeEquipment.GetComponent<BagUpgradeSelectUI>().AssignCurrentEquip(equip);
        stuffEquipment.GetComponent<BagUpgradeStuffUI>().RefreshAllStuff(equip);
    }
}
