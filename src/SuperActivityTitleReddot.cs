/*
 * Shows or hides every object in Reddots together as one availability indicator.
 */
using UnityEngine;

public class SuperActivityTitleReddot : MonoBehaviour
{
    public GameObject[] Reddots;

	void Start ()
    {

	}

    void Update()
    {

    }

    public void SetRedDots(bool isavailable)
    {
        foreach (GameObject g in Reddots)
        {
            g.gameObject.SetActive(isavailable);
        }
    }
}
