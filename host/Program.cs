// The start: does the engine's part for the title screen. It creates the title screen's
// components with the references their code uses (and again whenever the title scene is loaded),
// runs the frame loop in real time, and reads typed lines that stand for the scene's buttons and
// keys:
//   call <Component> <Method> [argument]   a public method of a scene component
//   key <KeyCode>[+<KeyCode>...]           keys pressed together
//   file <path>                            the answer of the next file dialog
//   wait <frames>                          let frames pass before the next line
//   quit                                   quit through the program's quit hook
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return Run(Console.In, true);
        }

        // Runs until the program quits; without realTime, frames run as fast as they can and the
        // run also ends when the input does.
        public static int Run(TextReader input, bool realTime)
        {
            bool quit = false, inputEnded = false;
            Action quitting = () => quit = true;
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> loaded = (scene, mode) =>
            {
                if (scene.buildIndex == 0 || scene.name == Utility.titleSceneName) BuildTitle();
                else Debug.Log("Scene " + scene.name + " has no objects in this start.");
            };
            Application.quitting += quitting;
            SceneManager.sceneLoaded += loaded;
            Engine.Start(typeof(GeneralGameData).Assembly);
            BuildTitle();

            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                for (string line; (line = input.ReadLine()) != null;) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            int waitFrames = 0;
            while (!quit)
            {
                if (waitFrames > 0) waitFrames--;
                else if (lines.TryTake(out string line)) waitFrames = Command(line);
                else if (lines.IsCompleted) inputEnded = true;
                if (inputEnded && !realTime) break;
                Engine.Frame();
                if (realTime) Thread.Sleep((int)(Engine.FrameTime * 1000));
            }
            Application.quitting -= quitting;
            SceneManager.sceneLoaded -= loaded;
            return 0;
        }

        static int Command(string line)
        {
            string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words.FirstOrDefault())
                {
                    case null: break;
                    case "quit": Application.Quit(); break;
                    case "wait": return int.Parse(words[1]);
                    case "file": SFB.StandaloneFileBrowser.QueueAnswer(line.Trim().Substring(5)); break;
                    case "key": Input.Press(words[1].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray()); break;
                    case "call":
                        MonoBehaviour target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().First(c => c.GetType().Name == words[1]);
                        MethodInfo method = target.GetType().GetMethods().First(m => m.Name == words[2] && m.GetParameters().Length == (words.Length > 3 ? 1 : 0));
                        object[] arguments = words.Length > 3 ? new[] { Convert.ChangeType(words[3], method.GetParameters()[0].ParameterType) } : null;
                        method.Invoke(target, arguments);
                        break;
                    default: Console.WriteLine("Commands: call <Component> <Method> [argument], key <KeyCode>[+...], file <path>, wait <frames>, quit"); break;
                }
            }
            catch (Exception e) { Console.WriteLine("Cannot do '" + line + "': " + (e.InnerException ?? e).Message); }
            return 0;
        }

        static GameObject Object(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static T Text<T>(GameObject parent) where T : Component { return Object(typeof(T).Name, parent).AddComponent<T>(); }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        // The title screen's components, with the references the scene gives them.
        static void BuildTitle()
        {
            var canvas = new GameObject("Title Canvas");
            canvas.SetActive(false);
            canvas.AddComponent<MainCanvasScript>();
            canvas.AddComponent<Backend.ObjectStateManagerBackend>();

            var errorLog = Object("ErrorLog", canvas).AddComponent<ErrorLog>();
            errorLog.textMessage = Text<TextMeshProUGUI>(errorLog.gameObject);
            errorLog.clickInstruction = Text<TextMeshProUGUI>(errorLog.gameObject);
            Set(errorLog, "_contentPanel", Object("Content", errorLog.gameObject));

            var loading = Object("LoadingScript", canvas).AddComponent<LoadingScript>();
            Set(loading, "_loadingIcon", Text<UnityEngine.UI.Image>(loading.gameObject));
            Set(loading, "_content", Object("Content", loading.gameObject));

            var menu = Object("MainMenuButtons", canvas).AddComponent<MainMenuButtons>();
            GameObject overwrite = Object("OverwriteConfirmationScript", canvas);
            overwrite.SetActive(false);
            menu.overwriteConfirmation = overwrite.AddComponent<OverwriteConfirmationScript>();
            menu.overwriteConfirmation.textObject = Text<TextMeshProUGUI>(overwrite);

            var auth = Object("UserAuthentication", canvas).AddComponent<UserAuthentication>();
            auth.messageLog = errorLog;
            auth.authenticationMessage = Text<TextMeshProUGUI>(auth.gameObject);
            auth.organizationText = Text<TextMeshProUGUI>(auth.gameObject);
            auth.resetPasswordTextBox = Text<TMP_InputField>(auth.gameObject);
            foreach (string field in new[] { "authenticateContinueButton", "authenticateBackButtonToNew", "authenticateBackButtonToExisting", "registerButton", "logOutButton", "manageCodesButton", "thirdSCreenText", "_demoModeTips" })
                Set(auth, field, Object(field, auth.gameObject));
            var signIn = Object("SignInPanel", canvas).AddComponent<SignInPanel>();
            signIn.emailBox = Text<TMP_InputField>(signIn.gameObject);
            signIn.passwordBox = Text<TMP_InputField>(signIn.gameObject);

            var version = Object("VersionChecker", canvas).AddComponent<VersionChecker>();
            version.versionPanel = Object("Version Panel", version.gameObject);
            version.versionPanel.SetActive(false);
            version.titleVersionText = Text<TextMeshProUGUI>(version.gameObject);
            version.versionDownloadURL = "https://updates.example/";
            Set(version, "_buildDate", Text<TextMeshProUGUI>(version.gameObject));

            Object("CreateExampleGameFiles", canvas).AddComponent<CreateExampleGameFiles>();
            Object("SaveFileLauncher", canvas).AddComponent<SaveFileLauncher>();
            Object("ResetGameData", canvas).AddComponent<ResetGameData>();
            Object("ResetPrefs", canvas).AddComponent<ResetPrefs>();
            Object("QuitGame", canvas).AddComponent<QuitGame>();

            var codes = Object("PersistentCodeManager", canvas).AddComponent<PersistentCodeManager>();
            codes.webManager = Object("WebIntegration", canvas).AddComponent<WebIntegration>();
            codes.webManager._messageLog = errorLog;
            codes.qrCodeScript = Object("QRCodeTitleScreen", canvas).AddComponent<QRCodeTitleScreen>();
            codes.qrCodeScript.qrCodeImage = Text<UnityEngine.UI.Image>(codes.qrCodeScript.gameObject);
            codes.deletePanel = Object("Delete Panel", codes.gameObject);
            codes.waitingImage = Object("Waiting", codes.gameObject);
            codes.deleteCodeLabel = Text<TextMeshProUGUI>(codes.gameObject);
            codes.roomCodeButtons = Enumerable.Range(0, 3).Select(i =>
            {
                var button = Object("PersistentCodeButton", codes.gameObject).AddComponent<PersistentCodeButton>();
                button.buttonIndex = i;
                button.label = Text<TextMeshProUGUI>(button.gameObject);
                button.deleteButton = Object("Delete", button.gameObject);
                return button;
            }).ToArray();

            canvas.SetActive(true);
        }
    }
}
