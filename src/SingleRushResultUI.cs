/*
 * Shows one rush result card and grants its rewards at the same time. AssignRushResult lays out
 * dropped equipment and then soul stones in a single row and adds each to the player. It then
 * credits gold and exp, logs the gold and saves. PerformTweenPosition slides the card into place.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleRushResultUI : MonoBehaviour {

	[SerializeField]
	private GameObject equipPrefab;
	[SerializeField]
	private GameObject stonePrefab;


	[SerializeField]
	private UILabel goldValue;
	[SerializeField]
	private UILabel expValue;
	[SerializeField]
	private UILabel titleName;

    [SerializeField]
    private GameObject noDropLabe;
	// Use this for initialization
	void Start () {
	
	}

    private Vector3 thisPosition;

	// Update is called once per frame
	void Update () {
	
	}

    public void PerformTweenPosition(Vector3 to)
    {
        // Starts 150 units below the target and rises to it in 0.45 seconds with no delay.
        GetComponent<TweenPosition>().from = to + new Vector3(0, -150, 0);
        GetComponent<TweenPosition>().to = to;
        GetComponent<TweenPosition>().delay = 0f;
        GetComponent<TweenPosition>().duration = 0.45f;
        GetComponent<TweenPosition>().PlayForward();
    }


    private float startX = -331;
    private float deltaX = 147;

    private float startY = 248;

    public void AssignRushResult(List<EquipmentInfo> equipList, List<SoulStoneInfo> stoneList, double gold, int exp, int rushTimeID)
    {
        if (equipList.Count == 0 && stoneList.Count == 0)
        {
            noDropLabe.SetActive(true);
        }
        else
        { noDropLabe.SetActive(false); }
        // One counter spans both loops, so stones continue the row after the equipment. With two
        // items and one stone, x is -331, -184 and -37, all at y 248.
        int i = 0;
        foreach (EquipmentInfo equip in equipList)
        {
            GameObject obj = Instantiate(equipPrefab) as GameObject;
            obj.transform.SetParent(transform);
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.localPosition = new Vector3(startX + deltaX * i, startY, 0);
            obj.GetComponent<DropEquipUI>().AssignEquipInfo(equip);
            i++;
            User.Me.AddNewEquipment(equip);
        }

        foreach (SoulStoneInfo soulStone in stoneList)
        {
            GameObject obj = Instantiate(stonePrefab) as GameObject;
            obj.transform.SetParent(transform);
            obj.transform.localScale = new Vector3(1, 1, 1);
           
            obj.transform.localPosition = new Vector3(startX + deltaX * i, startY, 0);

            obj.transform.FindChild("icon").gameObject.GetComponent<UISprite>().spriteName = HeroUIUtil.GetHeadSpriteName(soulStone.SoulStoneID);

            i++;

            // Each listed stone adds exactly one, so repeated entries in stoneList add several.
            User.Me.AddSoulStone(soulStone.SoulStoneID, 1);
        }

        goldValue.text = gold.ToString();
        expValue.text = exp.ToString();

        titleName.text = "第" + rushTimeID.ToString() + "次扫荡结果";

        User.Me.AddExp(exp);
        User.Me.AddGold(gold);
        DataAnalysisManager.SharedInstance.OnReward(gold, "扫荡");
        // All grants and the save happen inside this call, so calling it twice for the same result
        // grants everything twice.
        ServerDataManager.SharedInstance.SaveGameData();
    }
}
