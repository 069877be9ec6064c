/*
 * Soul stone icon with a count: SetID picks the hero head sprite for an ID, and SetNum shows "x"
 * and the number, for example "x3".
 */
using UnityEngine;

public class SimpleSoulStoneItem : MonoBehaviour {
    [SerializeField]
    private UILabel numL;
    private UISprite icon;
	// Use this for initialization
	void Awake () {
        icon = GetComponent<UISprite>();
	}
	

    public void SetID(int id)
    {
        icon.spriteName = HeroUIUtil.GetHeadSpriteName(id);
    }

    public void SetNum(int num)
    {
        numL.text = "x"+num;
    }
}
