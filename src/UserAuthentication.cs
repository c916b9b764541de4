/*
 * Drives the sign-in and registration panel through ApiAccess coroutines. Login state is kept in
 * the PlayerPrefs keys registered, userName, password, organization and license_type. On enable, a
 * saved registration starts a background sign-in that refreshes the organization and license;
 * otherwise demo tips show. Sign-in and sign-up responses set isAuthorized and isExistingUser,
 * then CheckIfAuthorized saves or clears the credentials and picks the message and back button. A
 * Ctrl+Shift+Alt+3 chord toggles a ThreeScreens preference.
 */
using ActionQuiz;
using ActionQuiz.RequestObjects;
using ActionQuiz.ResponseObjects;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;

public class UserAuthentication : MonoBehaviour
{
    public bool isAuthorized;
    public bool isExistingUser;
    public ErrorLog messageLog;
    public TextMeshProUGUI authenticationMessage;
    public GameObject authenticateContinueButton;
    public GameObject authenticateBackButtonToNew;
    public GameObject authenticateBackButtonToExisting;
    public GameObject registerButton;
    public GameObject logOutButton;
    [SerializeField]
    private GameObject _demoModeTips;
    private string userName;
    private string password;
    //variables to make organization name persistant between restarts
    public TextMeshProUGUI organizationText;
    private string loggedOutText = "Demo - Go to IxriZo.example for details";
    private string loginFailureText = "Please check your username or password and try again. \n If the problem persists, please email us at support @ixrizo.example";
    public TMP_InputField resetPasswordTextBox;
    public GameObject manageCodesButton;
    public GameObject thirdSCreenText;

    void OnEnable()
    {
        // registered becomes 1 only through a successful CheckIfAuthorized.
        if (PlayerPrefs.GetInt("registered") == 1)
        {
            userName = PlayerPrefs.GetString("userName");
            password = PlayerPrefs.GetString("password");

            SetButtons(true);
            string orgName = PlayerPrefs.GetString("organization");
            // Without a cached organization, SetOrgName stores both organization and license; with
            // one, the cached name is shown and only the license is refreshed.
            if (string.IsNullOrEmpty(orgName))
            {
                StartCoroutine(ApiAccess.SignIn(userName, password, SetOrgName));
            }
            else
            {
                organizationText.text = "Licensed to " + orgName;
                StartCoroutine(ApiAccess.SignIn(userName, password, SetLicense));
            }
        }
        else
        {
            _demoModeTips.SetActive(true);
        }
    }
    /// <summary>
    /// true shows the manage and logout buttons and hides register and demo tips; false also resets
    /// the organization label.
    /// </summary>
    public void SetButtons(bool signedIn)
    {
        registerButton.SetActive(!signedIn);
        manageCodesButton.SetActive(signedIn);
        logOutButton.SetActive(signedIn);
        _demoModeTips.SetActive(!signedIn);
        if (!signedIn)
        {
            organizationText.text = loggedOutText;
        }
    }

    public void SetOrgName(SignInResponse response)
    {
        // Info and Errors are checked separately, so a response carrying both updates the
        // organization and also shows the failure.
        if (response.Info != null)
        {
            string newOrg = response.Info.organization.name;
            PlayerPrefs.SetString("organization", newOrg);
            organizationText.text = "Licensed to " + newOrg;
            SetLicense(response);
        }
        if (!string.IsNullOrEmpty(response.Errors))
        {//invalid sign up code
            messageLog.DisplayMessage(loginFailureText, true);
            // Only the buttons change here; the saved registered flag and credentials are left as
            // they are.
            SetButtons(false);
        }
    }

    public void SetLicense(SignInResponse response)
    {
        if (response.Info != null)
        {
            string licenseType = response.Info.organization.license_type;
            PlayerPrefs.SetString("license_type", licenseType);
            Debug.Log(PlayerPrefs.GetString("license_type"));
        }
        if (!string.IsNullOrEmpty(response.Errors))
        {//invalid sign up code
            messageLog.DisplayMessage(loginFailureText, true);
            SetButtons(false);
        }
    }

    public void SetExistingUser(bool value)
    {
        isExistingUser = value;
    }

    public void ResetPasswordButton()
    {
        // The callback shows the success text whatever the response contains.
        StartCoroutine(ApiAccess.PasswordReset(resetPasswordTextBox.text, ShowResetResponseMessage));

        authenticationMessage.text = "Sending request.";
    }

    public void ShowResetResponseMessage(SignInResponse response)
    {
        authenticationMessage.text = "Please check your email for password reset instructions.";
        authenticateBackButtonToExisting.SetActive(true);
    }

    public void SubmitRegistration(NewUserSerialPanel serialPanel)
    {
        messageLog.DisplayMessage("Submitting Authentication",false);
        userName = serialPanel.emailBox.text;
        password = serialPanel.passwordBox.text;
        // A password mismatch fails locally without a network call, using whatever isExistingUser
        // currently holds.
        if (password != serialPanel.passwordConfirmBox.text)
        {
            isAuthorized = false;
            CheckIfAuthorized();
        }
        else
        {
            StartCoroutine(ApiAccess.SignUp(userName, password, serialPanel.passwordConfirmBox.text, serialPanel.GetSerialKey(), RegistrationResponse));
        }
    }

    private void RegistrationResponse(SignInResponse response)
    {
        // Set before CheckIfAuthorized so a failure shows the serial-number message and the
        // new-user back button.
        isExistingUser = false;
        if (string.IsNullOrEmpty(response.Errors))
        {
            //successful
            isAuthorized = true;
            PlayerPrefs.SetString("organization", response.Info.organization.name);
            SetOrgName(response);
            PlayerPrefs.SetString("license_type", response.Info.organization.license_type);

            // A follow-up sign-in refreshes the license through SetLicense.
            StartCoroutine(ApiAccess.SignIn(userName, password, SetLicense));
        }
        else
        {
            //unsuccessful
            isAuthorized = false;
        }

        CheckIfAuthorized();
    }

    public void SubmitSignIn(SignInPanel signInPanel)
    {
        messageLog.DisplayMessage("Submitting Authentication", false);
        userName = signInPanel.emailBox.text;
        password = signInPanel.passwordBox.text;
        // Signs out first; the SignIn callback ignores its string and uses the userName and
        // password captured above.
        StartCoroutine(ApiAccess.SignOut(SignIn));
    }

    public void SignIn(string text)
    {
        StartCoroutine(ApiAccess.SignIn(userName, password, ExistingUserSignInResponse));
    }

    public void ExistingUserSignInResponse(SignInResponse response)
    {
        // Marks the existing-user path so CheckIfAuthorized shows the login message and the
        // existing-user back button.
        isExistingUser = true;
        if (string.IsNullOrEmpty(response.Errors))
        {
            //successful
            isAuthorized = true;
            PlayerPrefs.SetString("organization", response.Info.organization.name);
            SetOrgName(response);
            PlayerPrefs.SetString("license_type", response.Info.organization.license_type);
        }
        else
        {
            //unsuccessful
            isAuthorized = false;
        }

        CheckIfAuthorized();
    }

    public void UseLastLogin()
    {
        // Reuses the credentials saved by the last successful CheckIfAuthorized.
        userName = PlayerPrefs.GetString("userName");
        password = PlayerPrefs.GetString("password");
        StartCoroutine(ApiAccess.SignIn(userName, password, ExistingUserSignInResponse));
    }

    public void CheckIfAuthorized()
    {
        messageLog.DisplayMessage("Server Contacted. Click to close message.", true);
        authenticateBackButtonToNew.SetActive(false);
        authenticateBackButtonToExisting.SetActive(false);
        if (isAuthorized == true)
        {
            // Credentials are written to PlayerPrefs only after a successful response.
            PlayerPrefs.SetString("userName", userName);
            PlayerPrefs.SetString("password", password);
            PlayerPrefs.SetInt("registered", 1);
            SetButtons(true);
            if (isExistingUser == true)
            {
                authenticationMessage.text = "Welcome back!";
                authenticateContinueButton.SetActive(true);
            }
            else
            {
                authenticationMessage.text = "Welcome to GameShow Pro";
                authenticateContinueButton.SetActive(true);
            }
        }
        else
        {
            // Failure clears the saved login, so the next OnEnable shows demo mode.
            PlayerPrefs.SetInt("registered", 0);
            PlayerPrefs.SetString("userName", null);
            PlayerPrefs.SetString("password", null);
            SetButtons(false);
            if (isExistingUser == true)
            {
                authenticationMessage.text = loginFailureText;
                authenticateBackButtonToExisting.SetActive(true);
            }
            else
            {
                authenticationMessage.text = "Please check your serial number and try again. \n If the problem persists, please email us at support@ixrizo.example";
                authenticateBackButtonToNew.SetActive(true);
            }
        }

    }

    private void Start()
    {
        // Resets three-screen mode each time this component starts.
        PlayerPrefs.SetInt("ThreeScreens", 0);
        thirdSCreenText.SetActive(false);
    }

    private void Update()
    {
        // The three modifiers must be held while 3 is newly pressed, so the setting toggles once
        // per press.
        if(Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha3))
        {
            if(PlayerPrefs.GetInt("ThreeScreens") == 0)
            {
                PlayerPrefs.SetInt("ThreeScreens", 1);
                thirdSCreenText.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetInt("ThreeScreens", 0);
                thirdSCreenText.SetActive(false);
            }
        }
    }
}
