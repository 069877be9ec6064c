/*
 * Checks the app version against the "version" field of the "gameVersion" object in the
 * "gameGeneralData" cloud bucket. While the check runs, a label and a mask are shown. If the
 * leading version numbers match, LoginUIManager is enabled; if not, the version page opens, and
 * its confirm button quits the app. HideMask turns the label and mask off.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;

public class VersionControl : MonoBehaviour
{

    [SerializeField]
    UILabel newVersionLabel;
    [SerializeField]
    UILabel localVersionLabel;

    [SerializeField]
    GameObject confirmButton;
    [SerializeField]
    GameObject versionPage;
    [SerializeField]
    GameObject loginUIManager;
    [SerializeField]
    GameObject checkVersionLabel;
    [SerializeField]
    GameObject mask;

    // Use this for initialization  
    void Start()
    {
        GetServerVersion();
        // Plain assignment, so this replaces any click handler already on the button.
        UIEventListener.Get(confirmButton).onClick = delegate (GameObject button)
        {
            Application.Quit();
        };
    }

    // Update is called once per frame  
    void Update()
    {

    }

    public void GetServerVersion()
    {
        checkVersionLabel.SetActive(true);

        mask.SetActive(true);

        KiiObject gameVersion = Kii.Bucket("gameGeneralData").NewKiiObject("gameVersion");

        // The result arrives in this callback, so the login or version page decision is made only
        // after the server replies.
        gameVersion.Refresh(delegate (KiiObject refreshedObj, System.Exception e)
        {
            // On failure it logs the error and shows a network message; the mask stays and login
            // is not enabled.
            if (e != null)
            {
                string abc = "loadinfo failed : " + e.ToString();

                Debuger.Log(abc);
                MessageBox.SharedInstance.ShowNormalMessage("验证服务器版本失败，请检查网络！");

                return;
            }



            // Versions are split on '.', and each needs at least one dot, or the [1] index throws.
            // For example "2.3.1" gives 2 and 3.
            string serverVersion = refreshedObj.GetString("version");

            string localVersion = GeneralSettings.VersionID;

            //整包更新只验证第一位数字
            int serverBigVersion = FileHelper.ParseInt(serverVersion.Split('.')[0]);
            int localBigVersion = FileHelper.ParseInt(localVersion.Split('.')[0]);

       

            int serverSmallVersion = FileHelper.ParseInt(serverVersion.Split('.')[1]);
            int localSmallVersion = FileHelper.ParseInt(localVersion.Split('.')[1]);

            newVersionLabel.text = serverVersion;
            localVersionLabel.text = localVersion;
            
            // Only the first number is compared, so server 2.5 against local 2.3 still goes on to
            // login.
            if (serverBigVersion == localBigVersion)
            {
                loginUIManager.GetComponent<LoginUIManager>().enabled = true;
            }
            else
            {
                versionPage.SetActive(true);
            }

        });
    }


    public void HideMask()
    {
        // Hides both the checking label and the mask shown at the start of GetServerVersion.
        checkVersionLabel.SetActive(false);
        mask.SetActive(false);
    }
}
