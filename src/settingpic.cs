/*
 * Toggles a button between "UI_m_1_1" and "UI_m_1_2" on each click, also setting normalSprite so
 * UIButton keeps the new look; other sprite names stay unchanged.
 */
using UnityEngine;

public class settingpic : MonoBehaviour {

    private bool isChanged;

	void Start () {
	
	}
	
	void Update () {
	
	}
    void OnClick()
    {
        //防止狂点变成默认状态
        if(this.GetComponent<UIButton>().normalSprite=="UI_m_1_1")
        {
            this.GetComponent<UISprite>().spriteName = "UI_m_1_2";
            this.GetComponent<UIButton>().normalSprite = "UI_m_1_2";
            // Returning after the first swap stops the second check from swapping straight back.
            return;
        }
        if(this.GetComponent<UIButton>().normalSprite == "UI_m_1_2")
        {
            this.GetComponent<UISprite>().spriteName = "UI_m_1_1";
            this.GetComponent<UIButton>().normalSprite = "UI_m_1_1";
            return;
        }
    }
}
