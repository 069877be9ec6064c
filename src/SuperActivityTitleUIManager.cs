/*
 * Drives an activity title tab: RefreshTitle writes one title to every label, sets every red-dot
 * object to the availability flag and shows or hides the title object.
 */
using UnityEngine;

public class SuperActivityTitleUIManager : MonoBehaviour
{
    [SerializeField]
    private UILabel[] Title;
    [SerializeField]
    private GameObject ActivityTitle;
    [SerializeField]
    private GameObject[] reddot;

	void Start ()
    {

	}

    void Update()
    {

    }

    public void SetTitle(string title)
    {
        foreach(UILabel l in Title)
        {
            l.text = title;
        }
    }

    /// <summary>
    /// Every dot takes the same state, and an empty array changes nothing.
    /// </summary>
    public void SetRedDot(bool isavailable)
    {
        foreach(GameObject g in reddot)
        {
            g.gameObject.SetActive(isavailable);
        }
    }

    public void SetTitleAvailable(bool isbool)
    {
        ActivityTitle.gameObject.SetActive(isbool);
    }

    public void RefreshTitle(string title,bool isavailable,bool isbool)
    {
        SetTitle(title);
        SetRedDot(isavailable);
        SetTitleAvailable(isbool);
    }
}
