/*
 * Username and password login window. Submit checks the password length and calls
 * UserManager.TryLogIn, a failed login shows a warning through LoginFailEvent, and the register
 * button swaps to the register page. When a previous username is stored, Start also shows a
 * one-tap button that logs in with the saved credentials.
 */
using UnityEngine;

public class NormalLoginUI : MonoBehaviour
{
    [SerializeField]
    private UILabel UserNameLabel;
    [SerializeField]
    private UILabel PasswordLabel;
    [SerializeField]
    private GameObject RegisterButton;
    [SerializeField]
    private GameObject CloseButton;
    [SerializeField]
    private GameObject SubmitButton;
    [SerializeField]
    private GameObject RegisterPage;
    [SerializeField]
    private GameObject WarningLabel;
    [SerializeField]
    private GameObject LastLoginButton;

    private void Start()
    {
        UIEventListener.Get(this.RegisterButton).onClick += (GameObject button) =>
        {
            this.gameObject.SetActive(false);
            RegisterPage.SetActive(true);
        };
        UIEventListener.Get(this.CloseButton).onClick += (GameObject button) =>
        {
            this.GetComponent<CommonUIEffect>().CloseWindow();
        };
        UIEventListener.Get(this.SubmitButton).onClick += this.Submit;
        UserManager.SharedInstance.LoginFailEvent += LoginFailWarning;
			// With a stored username, the form rows move down to make room: the username and
			// password rows by 40 units and the submit button by 30.
			if (UserManager.SharedInstance.LastLoginUserName != string.Empty) {
				this.LastLoginButton.transform.parent.gameObject.SetActive(true);
				this.LastLoginButton.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = UserManager.SharedInstance.LastLoginUserName;

				Vector3 userVector = this.UserNameLabel.transform.parent.localPosition;
				this.UserNameLabel.transform.parent.localPosition = new Vector3(userVector.x, userVector.y - 40f, 0f);

				Vector3 passwordVector = this.PasswordLabel.transform.parent.localPosition;
				this.PasswordLabel.transform.parent.localPosition = new Vector3(passwordVector.x, passwordVector.y - 40f, 0f);

                this.SubmitButton.transform.localPosition = new Vector3(this.SubmitButton.transform.localPosition.x, this.SubmitButton.transform.localPosition.y - 30f, 0f);
				UIEventListener.Get (this.LastLoginButton).onClick += (GameObject button) => {
					string username = UserManager.SharedInstance.LastLoginUserName;
					string password = UserManager.SharedInstance.LastLoginPassword;
					UserManager.SharedInstance.TryLogIn(username, password);
				};
			}
    }

    private void Update()
    {
    
    }

    private void OnDestroy()
    {
        // Detaches from UserManager's event so that a later login failure does not call into this
        // destroyed window.
        UserManager.SharedInstance.LoginFailEvent -= LoginFailWarning;
    }

    private void LoginFailWarning()
    {
            this.WarningLabel.SetActive(true);
            this.WarningLabel.GetComponent<UILabel>().text = "用户名或密码错误";
    }

    private void Submit(GameObject button)
    {
        // Lengths up to 6 are rejected: a 6-character password shows the warning, while a
        // 7-character one is submitted. The check reads the label text, but the password sent
        // comes from the parent UIInput's value.
        if (this.PasswordLabel.text.Length <= 6)
        {
            this.WarningLabel.SetActive(true);
            this.WarningLabel.GetComponent<UILabel>().text = "密码必须大于6位";
        }
        else
        {
            string userName = this.UserNameLabel.text;
            string password = this.PasswordLabel.transform.parent.GetComponent<UIInput>().value.ToString();
            UserManager.SharedInstance.TryLogIn(userName, password);
        }

    }
}
