/*
 * Pressing this control sorts the fight list by hero power, highest first, while the card at index
 * 0 stays in place. It then renumbers every card's positionID to its new index and animates all
 * cards to their slots.
 */
using UnityEngine;
public class reorder : MonoBehaviour 
{
    int lenth;

    GameObject Game;

    GameObject temp;

    
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            Game = GameObject.Find("Game");
            Order(); 
            // Renumbering keeps positionID equal to the list index, which SwapModel and the slot
            // positions depend on.
            for (int i = 0; i < Game.GetComponent<heroposition>().herolist.Count; i++)
            {
                Game.GetComponent<heroposition>().herolist[i].GetComponent<moveto1>().positionID = i;
            }
            Game.GetComponent<heroposition>().Reposition();
        }
    }

    //冒泡排序战力从大到小
     void Order()
    {
        bool isChange = true;
        do
        {
            isChange = false;
            // Starts at 1, so the first card never takes part; passes repeat until one makes no
            // swap.
            for (int i = 1; i < Game.GetComponent<heroposition>().herolist.Count - 1; i++)
            {
                if (Game.GetComponent<heroposition>().herolist[i].GetComponent<UIcontrol>().ThisHeroInfo.CurrentPower
                    < Game.GetComponent<heroposition>().herolist[i + 1].GetComponent<UIcontrol>().ThisHeroInfo.CurrentPower)
                {
                    temp = Game.GetComponent<heroposition>().herolist[i];
                    Game.GetComponent<heroposition>().herolist[i] = Game.GetComponent<heroposition>().herolist[i + 1];
                    Game.GetComponent<heroposition>().herolist[i + 1] = temp;
                    isChange = true;
                }
            }
        } while (isChange);
    }
}
