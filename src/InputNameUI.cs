/*
 * Nickname entry panel that replays its TweenPosition from the start each time it is enabled. It
 * sends a non-empty name to UserManager and hides itself only from the ChangeDisplayName callback.
 */
using System;
using UnityEngine;

public class InputNameUI : MonoBehaviour
{
    [SerializeField]
    private UILabel inputNameLabel;
    [SerializeField]
    private GameObject submitButton;

    private void Start()
    {
        UIEventListener.Get(this.submitButton).onClick += this.OnSubmit;
    }

    private void Update()
    {
    
    }

    private void OnEnable()
    {
        TweenPosition tp = this.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.Play();
    }

    private void OnSubmit(GameObject button)
    {
        // An empty label shows a message box instead, so nothing is sent to UserManager.
        if (this.inputNameLabel.text.Length > 0)
        {
            Action callback = () =>
            {
                this.gameObject.SetActive(false);
            };
            UserManager.SharedInstance.ChangeDisplayName(this.inputNameLabel.text, callback);
        }
        else
        {
            MessageBox.SharedInstance.ShowNormalMessage("昵称不能为空");
        }
    }
}
