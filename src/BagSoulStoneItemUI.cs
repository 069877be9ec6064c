/*
 * One cell in the soul stone grid, showing how many of a stone the user owns, its hero head, and a
 * frame when selected. AssignSoulStoneInfo stores the stone and subscribes to the manager's stone
 * selection event, and OnDestroy unsubscribes. A click asks the manager to broadcast this stone.
 */
using UnityEngine;

public class BagSoulStoneItemUI : MonoBehaviour
{
    // Inspector
    [SerializeField]
    private UILabel number;
    [SerializeField]
    private GameObject selectFrame;
    
    // Public Field
    public SoulStoneInfo ThisSoulStone { get; private set; }
    public bool IsSelect { get; private set; }

    // Private Field
    private UISprite icon;
    private UIButton iconButton;

    // MonoBehaviour Function
    void Awake()
    {
        // The sprite and button sit on this same GameObject and are cached in Awake, before
        // AssignSoulStoneInfo uses them.
        icon = this.GetComponent<UISprite>();
        iconButton = this.GetComponent<UIButton>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        BagUIManager.SharedInstance.SoulStoneItemSelectEvent -= OnStoneItemSelect;
    }

    // Internal Behavior
    private void OnStoneItemSelect(SoulStoneInfo stone)
    {
        // Compared by ID rather than by reference, so any SoulStoneInfo with the same ID selects
        // this cell.
        if (stone.SoulStoneID == ThisSoulStone.SoulStoneID)
        {
            IsSelect = true;
            selectFrame.SetActive(true);
        }
        else
        {
            IsSelect = false;
            selectFrame.SetActive(false);
        }
    }

    // External Usage
    private void OnClick()
    {
        BagUIManager.SharedInstance.OnStoneSelect(ThisSoulStone);
    }

    public void AssignSoulStoneInfo(SoulStoneInfo stone)
    {
        ThisSoulStone = stone;
        BagUIManager.SharedInstance.SoulStoneItemSelectEvent += OnStoneItemSelect;
        RefreshUI();
    }

    private void RefreshUI()
    {
        number.text = User.Me.GetSoulStoneNumberByHeroID(ThisSoulStone.SoulStoneID).ToString();
        icon.spriteName = HeroUIUtil.GetHeadSpriteName(ThisSoulStone.SoulStoneID);
        // The button's normal sprite is set as well, so hover and press state changes restore this
        // head rather than the template's sprite.
        iconButton.normalSprite = HeroUIUtil.GetHeadSpriteName(ThisSoulStone.SoulStoneID);
    }
}
