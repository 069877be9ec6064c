using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Builds the scrollable list of equipment that can be fed into an upgrade.
/// </summary>
public class BagUpgradeStuffUI : MonoBehaviour
{
    [SerializeField]
    private GameObject stuffPrefab;
    [SerializeField]
    private GameObject stuffList;

    /// <summary>
    /// Static so every tile reads and writes one shared total; it is reset when this panel is
    /// disabled.
    /// </summary>
    public static double SelectExp = 0;
    public static bool ReachMax = false;

    private bool needReposition = false;

    private float deltaX = 0;
    private float deltaY = 0;



    // Use this for initialization
    private void Start()
    {
        stuffPrefab.SetActive(false);
        stuffList.GetComponent<UIGrid>().startPosition = stuffPrefab.transform.localPosition;
        stuffList.GetComponent<UIGrid>().cellWidth = UIHelper.GetAdjustValue(205, 150);
        stuffList.GetComponent<UIGrid>().cellHeight = UIHelper.GetAdjustValue(205, 150);
        InitializeEvent();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Clearing here makes each opening of the panel start with nothing selected and no
    /// max-experience block.
    /// </summary>
    private void OnDisable()
    {
        SelectExp = 0;
        ReachMax = false;
    }


    /// <summary>
    /// Repositioning is deferred to LateUpdate so the grid lays out once per frame after all tiles
    /// for that frame are created.
    /// </summary>
    private void LateUpdate()
    {
        if (needReposition)
        {
            needReposition = false;
            stuffList.GetComponent<UIGrid>().Reposition();
            stuffList.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    private void InitializeEvent()
    {
    }

    public void Reposition()
    {
        needReposition = true;
    }


    /// <summary>
    /// The equipment being upgraded is excluded so it cannot be offered as its own material.
    /// </summary>
    public void RefreshAllStuff(EquipmentInfo exceptEquip)
    {
        ClearCurrentList();
        var allEquipments = User.Me.GetAllEquipmentListWithException(exceptEquip);
        for (var i = 0; i < allEquipments.Count; i++)
        {
            CreateOneStuff(allEquipments[i]);
        }
        needReposition = true;
    }

    public void CreateOneStuff(EquipmentInfo equip)
    {
        var newStuff = Instantiate(stuffPrefab) as GameObject;
        newStuff.SetActive(true);
        newStuff.transform.SetParent(stuffList.transform);
        newStuff.transform.localScale = new Vector3(1, 1, 1);
        newStuff.transform.localPosition = new Vector3(0, 0, 0);
        newStuff.GetComponent<BagUpgradeStuffItemUI>().AssignEquipment(equip);
        // Clears anchors so the UIGrid, not the copied prefab anchors, decides where the tile
        // sits.
        newStuff.GetComponent<UISprite>().SetAnchor((GameObject) null, 0, 0, 0, 0);
    }

    /// <summary>
    /// The template child named "StuffItem" is kept because new tiles are cloned from it; tiles
    /// are detached before the deferred Destroy so the grid no longer lays them out, and the loop
    /// runs backwards so detaching keeps the remaining indices valid.
    /// </summary>
    public void ClearCurrentList()
    {
        for (var i = stuffList.transform.childCount - 1; i >= 0; i--)
        {
            var currentChild = stuffList.transform.GetChild(i).gameObject;
            if (currentChild.name != "StuffItem")
            {
                currentChild.transform.SetParent(null);
                Destroy(currentChild);
            }
        }
    }
}
