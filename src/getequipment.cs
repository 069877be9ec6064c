/*
 * Fills one equipment reward slot. getequip stores the EquipmentInfo, picks the grade frame sprite
 * from its grade, uses the equipment ID as the icon name just as
 * EquipmentUIUtil.GetEquipmentSpriteName does, and sets the name label. UsedforRegister strips the
 * slot down to a silent icon with no name or effect, and Playsound plays the clip on request.
 */
using UnityEngine;

public class getequipment : MonoBehaviour {
    [SerializeField]
    private UISprite equipGrade;
    [SerializeField]
    private UISprite equipicon;
    [SerializeField]
    private UILabel equipmentName;
    [SerializeField]
     private GameObject effect;
    [SerializeField]
    private AudioSource soundeffect;
    private EquipmentInfo thisequipmentinfo;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
       
	}
    public void getequip(EquipmentInfo equipment)
    {
        thisequipmentinfo = equipment;
        // A grade without a case keeps the frame's previous sprite.
        switch(thisequipmentinfo.EquipGrade)
        {
            case Grade.D:
                equipGrade.GetComponent<UISprite>().spriteName = "UI_d_6_1";
                break;
            case Grade.C:
                equipGrade.GetComponent<UISprite>().spriteName = "UI_d_6_2";
                break;
            case Grade.B:
                equipGrade.GetComponent<UISprite>().spriteName = "UI_d_6_3";
                break;
            case Grade.A:
                equipGrade.GetComponent<UISprite>().spriteName = "UI_d_6_4";
                break;
            case Grade.S:
                equipGrade.GetComponent<UISprite>().spriteName = "UI_d_6_5";
                break;
        }
        equipicon.spriteName = thisequipmentinfo.EquipmentID.ToString();
        equipmentName.GetComponent<UILabel>().text = thisequipmentinfo.EquipentName;
    }

    public void UsedforRegister()
    {
        // Unity does not play a disabled AudioSource, so later Playsound calls stay silent.
        soundeffect.enabled = false;
        equipmentName.gameObject.SetActive(false);
        effect.gameObject.SetActive(false);
    }
    public void Playsound()
    {
        soundeffect.Play();
    }
}
