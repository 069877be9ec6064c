/*
 * Dialog for selling one kind of soul stone. AssignSoulStone stores the stone, resets the count to
 * 1 and fills the labels, which also sets the upper limit to the owned number. The minus and add
 * buttons step the count within that range. Confirm passes the stone ID and count to BagUIManager
 * and hides the dialog, while cancel and close just hide it. AssignSoulStone should run before the
 * buttons are used, since both the stone and the limit come from it.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SoulStoneSellUI : MonoBehaviour
{
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UILabel stoneName;
    [SerializeField]
    private UILabel ownerType;
    [SerializeField]
    private UILabel singlePrice;
    [SerializeField]
    private UILabel ownedNumber;
    [SerializeField]
    private UILabel sellNumber;
    [SerializeField]
    private GameObject minusButton;
    [SerializeField]
    private GameObject addButton;
    [SerializeField]
    private GameObject confirmButton;
    [SerializeField]
    private GameObject cancelButton;
    [SerializeField]
    private GameObject closeButton;

    private int maxNumber = 0;

    public SoulStoneInfo SelectStone { get; private set; }
    public int SelectNumber { get; private set; }

    // Use this for initialization
    private void Start()
    {
        InitializeEvent();
    }

    private void Update()
    {
    }

    private void InitializeEvent()
    {
        UIEventListener.Get(minusButton).onClick += (button) => ChangeNumber(-1);
        UIEventListener.Get(addButton).onClick += (button) => ChangeNumber(1);
        UIEventListener.Get(closeButton).onClick += (button) => gameObject.SetActive(false);
        UIEventListener.Get(cancelButton).onClick += (button) => gameObject.SetActive(false);
        UIEventListener.Get(confirmButton).onClick += (button) =>
        {
            BagUIManager.SharedInstance.OnSoulStoneSell(SelectStone.SoulStoneID, SelectNumber);
            gameObject.SetActive(false);
        };
    }

    public void ChangeNumber(int number)
    {
        // Clamps to 1 first and to maxNumber last: with 3 owned, 3 plus 1 gives 3, and 1 minus 1
        // gives 1; with maxNumber 0 the result is 0.
        SelectNumber += number;
        SelectNumber = SelectNumber < 1 ? 1 : SelectNumber;
        SelectNumber = SelectNumber > maxNumber ? maxNumber : SelectNumber;
        sellNumber.text = SelectNumber.ToString();
    }

    public void AssignSoulStone(SoulStoneInfo stone)
    {
        SelectStone = stone;
        SelectNumber = 1;
        RefreshUI();
    }

    private void RefreshUI()
    {
        icon.spriteName = HeroUIUtil.GetHeadSpriteName(SelectStone.SoulStoneID);
        stoneName.text = SelectStone.SoulStoneName;
        ownerType.text = GetOwnerTypeString();
        singlePrice.text = SelectStone.SellPrice.ToString();
        ownedNumber.text = SelectStone.CurrentNumber.ToString();
        sellNumber.text = SelectNumber.ToString();
        // maxNumber is set here, so ChangeNumber's limit is the stone's count at the moment it was
        // assigned.
        maxNumber = SelectStone.CurrentNumber;
    }

    private string GetOwnerTypeString()
    {
        // The label text follows the owning hero's type; any other type gives an empty label.
        switch (SelectStone.Owner.HeroType)
        {
            case HeroType.Arch:
                return "射手魂石";
            case HeroType.Mage:
                return "法师魂石";
            case HeroType.Priest:
                return "牧师魂石";
            case HeroType.Warrior:
                return "战士魂石";
            default:
                return string.Empty;
        }
    }
}
