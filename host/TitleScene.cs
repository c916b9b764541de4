// The title screen: the main menu, accounts (sign-in and registration panels), the update check,
// room codes and the program's start-up services.
using System.Linq;
using TMPro;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Title()
        {
            GameObject canvas = Root;
            canvas.AddComponent<MainCanvasScript>();
            canvas.AddComponent<Backend.ObjectStateManagerBackend>();
            ErrorLog errorLog = Errors();

            var loading = Add<LoadingScript>();
            Set(loading, "_loadingIcon", Add<UnityEngine.UI.Image>(loading.gameObject));
            Set(loading, "_content", Go("Content", loading.gameObject));

            var menu = Add<MainMenuButtons>();
            GameObject overwrite = Go("OverwriteConfirmationScript");
            overwrite.SetActive(false);
            menu.overwriteConfirmation = overwrite.AddComponent<OverwriteConfirmationScript>();
            menu.overwriteConfirmation.textObject = Add<TextMeshProUGUI>(overwrite);

            var auth = Add<UserAuthentication>();
            auth.messageLog = errorLog;
            auth.authenticationMessage = Add<TextMeshProUGUI>(auth.gameObject, "AuthenticationMessage");
            auth.organizationText = Add<TextMeshProUGUI>(auth.gameObject, "Organization");
            auth.resetPasswordTextBox = Add<TMP_InputField>(auth.gameObject, "ResetPasswordEmail");
            foreach (string field in new[] { "authenticateContinueButton", "authenticateBackButtonToNew", "authenticateBackButtonToExisting", "registerButton", "logOutButton", "manageCodesButton", "thirdSCreenText", "_demoModeTips" })
                Set(auth, field, Go(field, auth.gameObject));
            var signIn = Add<SignInPanel>();
            signIn.emailBox = Add<TMP_InputField>(signIn.gameObject, "SignInEmail");
            signIn.passwordBox = Add<TMP_InputField>(signIn.gameObject, "SignInPassword");
            var register = Add<NewUserSerialPanel>();
            register.serialEntryBox1 = Add<TMP_InputField>(register.gameObject, "Serial1").gameObject;
            register.serialEntryBox2 = Add<TMP_InputField>(register.gameObject, "Serial2").gameObject;
            register.emailBox = Add<TMP_InputField>(register.gameObject, "RegisterEmail");
            register.emailEntryBox = register.emailBox.gameObject;
            register.passwordBox = Add<TMP_InputField>(register.gameObject, "RegisterPassword");
            register.passwordConfirmBox = Add<TMP_InputField>(register.gameObject, "RegisterConfirmation");

            var version = Add<VersionChecker>();
            version.versionPanel = Go("Version Panel", version.gameObject);
            version.versionPanel.SetActive(false);
            version.titleVersionText = Add<TextMeshProUGUI>(version.gameObject);
            version.versionDownloadURL = "https://updates.example/";
            Set(version, "_buildDate", Add<TextMeshProUGUI>(version.gameObject));

            Add<CreateExampleGameFiles>();
            Add<SaveFileLauncher>();
            Add<ResetGameData>();
            Add<ResetPrefs>();
            Add<QuitGame>();
            Add<QuickstartGuideScript>().quickStartPDF = "Quickstart Guide.pdf";
            Wire(Add<MenuController>(null, "APIDebug"));

            RoomCodes(Web(errorLog), false);
        }
    }
}
