using UnityEngine;

/// <summary>
/// Switches the control-mode sprite between "UI_m_2_1" and "UI_m_2_2" once per press.
/// </summary>
public class settingpic2 : MonoBehaviour {

    //define the bool value to solve the problem that any time the button is touching it will change
    //I think it always detect the press event
    bool isChanged = false;
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	}
    //press or release
    void OnPress(bool isdown)
    {
        //touching once will be changed, keeping touching will not work
        if (isdown == true && isChanged == false)
        {
            //new style for joystick and joybutton
            if (this.GetComponent<UIButton>().normalSprite == "UI_m_2_1")
            {
                this.GetComponent<UISprite>().spriteName = "UI_m_2_2";
                this.GetComponent<UIButton>().normalSprite = "UI_m_2_2";
                // Set so that repeated press-down events during one touch do not flip the sprite
                // back.
                isChanged = true;
                return;
            }
            //old style
            if (this.GetComponent<UIButton>().normalSprite == "UI_m_2_2")
            {
                this.GetComponent<UISprite>().spriteName = "UI_m_2_1";
                this.GetComponent<UIButton>().normalSprite = "UI_m_2_1";
                isChanged = true;
                return;
            }
        }
        //not touch, so that it can be changed again after leaving
        if(isdown==false)
        {
            // Releasing clears the latch, so the next touch can flip it again.
            isChanged = false;
            return;
        }

    }
}
