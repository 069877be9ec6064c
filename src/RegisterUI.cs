/*
 * Registration form that checks the user name, the password length and the password match. Only
 * when all pass does it call UserManager.CustomRegister. The close button closes the window
 * through CommonUIEffect.
 */
using UnityEngine;

public class RegisterUI : MonoBehaviour
{
    
    [SerializeField]
    UILabel UserNameLabel;

    [SerializeField]
    UIInput PasswordLabel;

    [SerializeField]
    UIInput ConfirmPasswordLabel;

    [SerializeField]
    GameObject SubmitButton;

    [SerializeField]
    GameObject CloseButton;

    [SerializeField]
    GameObject WarningLabel;

    [SerializeField]
    GameObject NormalLoginPage;

    void Start()
    {
        UIEventListener.Get(CloseButton).onClick += delegate (GameObject button)
        {
            GetComponent<CommonUIEffect>().CloseWindow();
        };

        UIEventListener.Get(SubmitButton).onClick += Submit;
    }

    void Update()
    {
       
    }


    /// <summary>
    /// Turns on the warning label and sets its text; nothing here hides it again.
    /// </summary>
    void ShowWarningLabel(string text)
    {
        WarningLabel.SetActive(true);
        WarningLabel.GetComponent<UILabel>().text = text;
    }

    void Submit(GameObject button)
    {
        // Checks run in order and only the first failure is shown. A password of length 6 or less
        // fails, so "abcdef" is rejected and "abcdefg" passes.
        if (UserNameLabel.text == string.Empty)
        {
            ShowWarningLabel("请输入用户名");
        }
        else if (PasswordLabel.value.Length <= 6)
        {
            ShowWarningLabel("密码必须大于6位");
        }
        else if(PasswordLabel.value != ConfirmPasswordLabel.value)
        {
            ShowWarningLabel("两次输入的密码不一致！");
        }
        else
        {
            // Reached only when the name is set, the password has 7 or more characters and both
            // entries match.
            UserManager.SharedInstance.CustomRegister(UserNameLabel.text,PasswordLabel.value);
        }
    }

	
}
