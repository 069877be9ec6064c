/*
 * Shows ActivityManager's current announcement in a panel that rescales and reloads its text each
 * time it is enabled, and hides itself when the close button is clicked.
 */
using UnityEngine;

public class BulletinUIManager : MonoBehaviour
{
    [SerializeField]
    private UILabel Bulletin;
    [SerializeField]
    private GameObject CloseButton;
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(CloseButton).onClick += delegate(GameObject go)
        {
            // The panel is only deactivated, not destroyed, so opening it again runs OnEnable and
            // reloads the latest announcement.
            gameObject.SetActive(false);
        };
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable()
    {
        UIScale();
        ShowText();
    }
    public void ShowText()
    {
        Bulletin.text = ActivityManager.SharedInstance.CurrentAnnouncement;
    }
    private void UIScale()
    {
        // One factor is applied to all three axes so the panel keeps its proportions.
        float DpAdjustValue = UIHelper.GetAdjustValue(1.0f, 0.8f);
        transform.localScale = new Vector3(DpAdjustValue, DpAdjustValue, DpAdjustValue);
    }
}
