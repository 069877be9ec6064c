/*
 * Animates a popup window open and closed with its TweenScale. Enabling shows the child named mask
 * and plays the tween forward. CloseWindow hides the mask and plays the tween in reverse. The
 * tween's finish callback then deactivates the object, and OnDisable rewinds the tween for the
 * next opening.
 */
using UnityEngine;
public class CommonUIEffect : MonoBehaviour
{
    Camera UICamera;
    void Start()
    {
        UICamera = GameObject.Find("UICamera").GetComponent<Camera>();

        this.GetComponent<TweenScale>().AddOnFinished(() =>
        {
            // The window is hidden only when the tween ends with an x scale of 0.4 or less;
            // finishing above that leaves it shown.
            if (transform.localScale.x <= 0.4f)
            {
                gameObject.SetActive(false);
                transform.FindChild("mask").gameObject.SetActive(false);
            }
        });
    }
    void Update()
    {
        if (Input.touchCount > 0)
        {
            // Only the start of the first touch counts; a hit within 50 units on an object named
            // mask closes the window.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = UICamera.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 50) && hit.collider.gameObject.name == "mask")
                {
                    CloseWindow();
                }

            }
        }
    }

    void OnEnable()
    {
        transform.FindChild("mask").gameObject.SetActive(true);
        this.GetComponent<TweenScale>().PlayForward();
    }

    void OnDisable()
    {
        this.GetComponent<TweenScale>().PlayForward();
        this.GetComponent<TweenScale>().ResetToBeginning();

    }

    public void CloseWindow()
    {
        transform.FindChild("mask").gameObject.SetActive(false);
        this.GetComponent<TweenScale>().PlayReverse();
    }
}
