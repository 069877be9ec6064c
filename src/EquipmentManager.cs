/*
 * Loads the equipment catalogue from a comma-separated text asset in the "text.data" asset bundle
 * and answers lookups over it. Awake allocates the collections, and InitializeAllEquipment must
 * then be called once to parse each data row into a WeaponInfo, ArmourInfo or RingInfo. Each item
 * goes into its typed list, weapons also into a per-kind list, and into AllEquipmentInfo keyed by
 * ID. Lookups by ID, lookups by a saved "id_exp" string and random picks all return copies, while
 * the grade filters return the stored catalogue objects themselves. The scene object is found by
 * name once and cached for SharedInstance.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipmentManager : MonoBehaviour
{
    /// <summary>
    /// Cached component, filled on the first access to SharedInstance.
    /// </summary>
    private static EquipmentManager instance;

    public static EquipmentManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                // If no scene object has this name, GameObject.Find returns null and the
                // GetComponent call throws a NullReferenceException.
                instance = GameObject.Find("EquipmentManager").GetComponent<EquipmentManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Holds every weapon of any WeaponType; the bow, sword, staff and wand lists hold the same
    /// instances split by kind.
    /// </summary>
    public List<WeaponInfo> AllWeaponList { get; private set; }
    public List<WeaponInfo> AllBowList { get; private set; }
    public List<WeaponInfo> AllSwordList { get; private set; }
    public List<WeaponInfo> AllStaffList { get; private set; }
    public List<WeaponInfo> AllWandList { get; private set; }
    public List<ArmourInfo> AllArmourList { get; private set; }
    public List<RingInfo> AllRingList { get; private set; }

    /// <summary>
    /// Keyed by equipment ID and sharing its instances with the typed lists. A repeated ID makes
    /// Dictionary.Add throw and stops the load.
    /// </summary>
    public Dictionary<int, EquipmentInfo> AllEquipmentInfo { get; private set; }
    /// <summary>
    /// Set only after the last row has parsed, so an exception in any row leaves it false.
    /// </summary>
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Must run before InitializeAllEquipment, which would otherwise add to null collections and
    /// throw.
    /// </summary>
    void Awake()
    {
        AllWeaponList = new List<WeaponInfo>();
        AllArmourList = new List<ArmourInfo>();
        AllRingList = new List<RingInfo>();
        AllEquipmentInfo = new Dictionary<int, EquipmentInfo>();
        AllStaffList = new List<WeaponInfo>();
        AllSwordList = new List<WeaponInfo>();
        AllBowList = new List<WeaponInfo>();
        AllWandList = new List<WeaponInfo>();
    }


	void Start () {
	
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Each call appends to the existing collections. A second call therefore meets the same IDs
    /// again, and Dictionary.Add throws an ArgumentException.
    /// </summary>
    public void InitializeAllEquipment()
    {
        AssetBundle bundle = WwwDataManager.instance.GetDataAssetBundle("text.data");
        // Relies on WwwDataManager already holding the "text.data" bundle, and reads the asset
        // stored under DataPath.EquipmentInfoPath as text.
        TextAsset equipmentInfoTxt = (TextAsset)bundle.LoadAsset(DataPath.EquipmentInfoPath, typeof(TextAsset));

        string[] equipRows = FileHelper.ReadTextByRow(equipmentInfoTxt);

        // Starts at index 2, so the first two rows are never parsed as equipment.
        for (int i = 2; i < equipRows.Length; i++)
        {
            string equipRow = equipRows[i];
            // Columns used: 0 ID, 1 name, 2 EquipmentType name, 4 Grade name, 5 base value, 6
            // upgrade value, 7 base price, 8 WeaponType for weapons; column 3 is not read. A row
            // with fewer than eight fields, or nine for a weapon, throws IndexOutOfRangeException.
            string[] rowItems = equipRow.Split(new char[]{','});
            int equipID = FileHelper.ParseInt(rowItems[0]);
            string equipName = rowItems[1];
            // Enum.Parse accepts a member name or its numeric text and throws an ArgumentException
            // for anything else, which ends the load.
            EquipmentType equipType = (EquipmentType)(int)System.Enum.Parse(typeof(EquipmentType), rowItems[2]);

            Grade equipGrade = (Grade)(int)System.Enum.Parse(typeof(Grade), rowItems[4]);
            double baseValue = FileHelper.ParseDouble(rowItems[5]);
            double upgradeValue = FileHelper.ParseDouble(rowItems[6]);
            double basePrice = FileHelper.ParseDouble(rowItems[7]);

            // An EquipmentType value not listed here matches no case, so that row is dropped
            // without being stored.
            switch (equipType)
            {
                case EquipmentType.Weapon:
                    WeaponType weaponType = (WeaponType)(int)System.Enum.Parse(typeof(WeaponType), rowItems[8]);

                    WeaponInfo weaponInfo = new WeaponInfo(equipID, equipGrade, equipType, equipName, baseValue, upgradeValue, basePrice, weaponType);
                    AllWeaponList.Add(weaponInfo);
                    AllEquipmentInfo.Add(equipID, weaponInfo);

                    // The weapon is already in AllWeaponList; only these four kinds also get an
                    // entry in a per-kind list.
                    switch(weaponType)
                    {
                        case WeaponType.Bow:
                            AllBowList.Add(weaponInfo);
                            break;
                        case WeaponType.Staff:
                            AllStaffList.Add(weaponInfo);
                            break;
                        case WeaponType.Sword:
                            AllSwordList.Add(weaponInfo);
                            break;
                        case WeaponType.Wand:
                            AllWandList.Add(weaponInfo);
                            break;
                    }


                    break;
                case EquipmentType.Armour:
                    ArmourInfo armourInfo = new ArmourInfo(equipID, equipGrade, equipType, equipName, baseValue, upgradeValue, basePrice);
					AllArmourList.Add(armourInfo);
                    AllEquipmentInfo.Add(equipID, armourInfo);
                    break;
                case EquipmentType.Ring:
                    RingInfo ringInfo = new RingInfo(equipID, equipGrade, equipType, equipName, baseValue, upgradeValue, basePrice);
					AllRingList.Add(ringInfo);
                    AllEquipmentInfo.Add(equipID, ringInfo);
                    break;
            }
        }

        IsInitialized = true;
    }

    /// <summary>
    /// Returns a fresh Copy, so callers can change it without touching the catalogue entry. An
    /// unknown ID is logged and gives null.
    /// </summary>
    public EquipmentInfo GetEquipmentInfoByID(int equipID)
    {
        if (AllEquipmentInfo.ContainsKey(equipID))
        {
			return AllEquipmentInfo[equipID].Copy();
        }

        Debuger.Log("invalid equipment id");
        return null;
    }

    /// <summary>
    /// Parses a saved string of the form ID_exp, so "1003_250" gives ID 1003 and exp 250. It copies
    /// the catalogue entry and applies the exp through SetExp. A string without '_' throws
    /// IndexOutOfRangeException at strings[1].
    /// </summary>
    public EquipmentInfo GetEquipmentInfoByUserString(string userString)
    {
        string[] strings = userString.Split(new char[] { '_' });

        int equipID = FileHelper.ParseInt(strings[0]);
        double expCount = FileHelper.ParseDouble(strings[1]);

        if (AllEquipmentInfo.ContainsKey(equipID))
        {
            EquipmentInfo newEquipMent = AllEquipmentInfo[equipID].Copy();
            newEquipMent.SetExp(expCount);

            return newEquipMent;
        }

        Debuger.Log("invalid equipment id");
        return null;
    }

    /// <summary>
    /// Picks uniformly from the list for the given type, and weapons are drawn from all kinds
    /// together. Any other type returns null. An empty list throws, because Random.Range(0, 0)
    /// returns 0 and index 0 is out of range.
    /// </summary>
    public EquipmentInfo GetRandomEquipment(EquipmentType type)
    {
        switch (type)
        {
            case EquipmentType.Armour:
                int armourIndex = Random.Range(0, AllArmourList.Count);
                return AllArmourList[armourIndex].Copy();
            case EquipmentType.Ring:
                int ringIndex = Random.Range(0, AllRingList.Count);
                return AllRingList[ringIndex].Copy();
            case EquipmentType.Weapon:
                int weaponIndex = Random.Range(0, AllWeaponList.Count);
                return AllWeaponList[weaponIndex].Copy();
        }

        return null;
    }

    public EquipmentInfo GetRandomEquipment()
    {
        // The integer Random.Range leaves out the upper bound, so this picks a position from 0 to
        // Count - 1 among the catalogue entries and returns a copy of that entry.
        int index = Random.Range(0, AllEquipmentInfo.Count);
        // Copies the dictionary values into a new list on every call so that they can be indexed;
        // an empty catalogue throws here.
        return new List<EquipmentInfo>(AllEquipmentInfo.Values)[index].Copy();
    }
    /// <summary>
    /// Returns the catalogue instances themselves rather than copies, so changing them alters later
    /// lookups. An empty grade list gives an empty result.
    /// </summary>
    public List<EquipmentInfo> GetEquipmentListByGrade(List<Grade> possibleGrades)
    {
        List<EquipmentInfo> result = new List<EquipmentInfo>();

        foreach (KeyValuePair<int, EquipmentInfo> pair in AllEquipmentInfo)
        {
            EquipmentInfo curEquip = pair.Value;
            if (possibleGrades.Contains(curEquip.EquipGrade))
            {
                result.Add(curEquip);
            }
        }

        return result;
    }

    /// <summary>
    /// Single-grade form of the filter above, returning the same shared instances.
    /// </summary>
    public List<EquipmentInfo> GetEquipmentListByGrade(Grade grade)
    {
        List<EquipmentInfo> result = new List<EquipmentInfo>();

        foreach (KeyValuePair<int, EquipmentInfo> pair in AllEquipmentInfo)
        {
            EquipmentInfo curEquip = pair.Value;
            if (curEquip.EquipGrade == grade)
            {
                result.Add(curEquip);
            }
        }

        return result;
    }
}
