/*
 * Drives the program end to end: scripted runs through Host.Program.Run, the title menu's new-game
 * flow, saving and loading a game package, the quickstart guide, and the show's edit, save, title
 * and quit buttons. The tests share PlayerPrefs, the GeneralGameData.Instance singleton and the
 * soundboard manager, so values set in one step are read by later ones. File dialogs are answered
 * ahead of time with StandaloneFileBrowser.QueueAnswer. Engine.Frame and Run advance frames until
 * scene loads and coroutines have finished.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    // The start, the title menu, game packages and the navigation from a show.
    public class CoreTests : EngineTest
    {
        [Fact]
        public void HostStartsTheTitleAndOpensANewGamesEditor()
        {
            // The host store offers a newer version; the script skips it, names a package, asks
            // the title menu for a new game of type 1 and quits. Afterwards the skipped version is
            // expected in the latestversion pref.
            QuizServerHost.Store.LatestVersion = "1.1.00";
            string game = Path.Combine(Dir, "Quiz-cat.gsp");
            string input = "wait 5\ncall VersionChecker SkipVersion\nfile " + game + "\ncall MainMenuButtons NewGame 1\nwait 2\nquit\n";

            Assert.Equal(0, Host.Program.Run(new StringReader(input), false));
            // Put back to 1.0.00 before the asserts, so the shared store keeps that value for
            // other tests even if an assertion below fails.
            QuizServerHost.Store.LatestVersion = "1.0.00";
            Assert.Equal("1.1.00", PlayerPrefs.GetString("latestversion"));
            Assert.Contains("Loading scene CategoriesBackend", Log);
            Assert.Equal(game, PlayerPrefs.GetString("FileName"));
            // No log line may start with Error or Exception, so any failure logged during the run
            // fails the test.
            Assert.DoesNotContain(Log, l => l.StartsWith("Error") || l.StartsWith("Exception"));
        }

        [Fact]
        public void TypedLinesFillFieldsAndHandOverSceneObjects()
        {
            // Fills both serial halves and registration fields whose password and confirmation
            // differ. The submit call then receives the scene's NewUserSerialPanel through the @
            // argument.
            string input = "wait 2\ntype Serial1 ABCD\ntype Serial2 EFGH\ntype RegisterEmail host@example.org\ntype RegisterPassword secret\n" +
                "type RegisterConfirmation other\ncall UserAuthentication SubmitRegistration @NewUserSerialPanel\n";
            Host.Program.Run(new StringReader(input), false);
            // The panel joins the two halves with a dash, ABCD + EFGH giving ABCD-EFGH. The
            // message expected afterwards is the serial number one.
            Assert.Equal("ABCD-EFGH", Object.FindObjectOfType<NewUserSerialPanel>().GetSerialKey());
            Assert.StartsWith("Please check your serial number", Object.FindObjectOfType<UserAuthentication>().authenticationMessage.text);
        }

        [Fact]
        public void NewGameAsksBeforeReplacingAPackage()
        {
            var menu = Load<MainMenuButtons>(Utility.titleSceneName);
            GameObject panel = menu.overwriteConfirmation.gameObject;
            // An existing package at the chosen path makes NewGame ask first. After one frame the
            // confirmation panel is up and the AllPlay backend is not yet the active scene.
            string existing = TestFiles.Png(Path.Combine(Dir, "Old Game-ap.gsp"));

            SFB.StandaloneFileBrowser.QueueAnswer(existing);
            menu.NewGame((int)GameTypes.AllPlay);
            Engine.Frame();
            Assert.True(panel.activeSelf);
            Assert.NotEqual(Utility.allPlayBackendSceneName, SceneManager.GetActiveScene().name);

            // Confirming loads the AllPlay backend, stores the chosen path as FileName and sets
            // EditingInProgressGame to 0.
            menu.overwriteConfirmation.ConfirmOverwrite();
            Engine.Frame();
            Assert.Equal(Utility.allPlayBackendSceneName, SceneManager.GetActiveScene().name);
            Assert.Equal(existing, PlayerPrefs.GetString("FileName"));
            Assert.Equal(0, PlayerPrefs.GetInt("EditingInProgressGame"));
        }

        /// <summary>
        /// Fills a fresh GeneralGameData with a Jeopardy game whose PDF, title image, team image 1,
        /// team callout 0 and soundboard slot 2 all point at files made in Dir, then saves it to
        /// package. The soundboard is reset before slot 2 is assigned.
        /// </summary>
        GeneralGameData SavedGame(MonoBehaviour mono, string package)
        {
            var data = GeneralGameData.Instance = new GeneralGameData();
            data.GameType = GameTypes.Jeopardy;
            data.gameName = "Trivia Night";
            TestPdf.Write(Path.Combine(Dir, "questions.pdf"), "1|1|1");
            data.pdfFilePath = Path.Combine(Dir, "questions.pdf");
            data.TitleImage = TestFiles.Png(Path.Combine(Dir, "title.png"));
            data.TeamImages[1] = TestFiles.Png(Path.Combine(Dir, "logo.png"));
            data.TeamCalloutPaths[0] = TestFiles.Wav(Path.Combine(Dir, "buzz.wav"), 0.5f);
            Soundboard.SoundboardManager.Instance.Reset();
            Soundboard.SoundboardManager.Instance.AssignSound(2, TestFiles.Wav(Path.Combine(Dir, "applause.wav"), 1), "Applause", mono);
            // Save reads currentversion, which throws when empty as checked further down, and
            // writes to the path stored in FileName.
            PlayerPrefs.SetString("currentversion", "1.0.00");
            PlayerPrefs.SetString("FileName", package);
            data.Save();
            return data;
        }

        [Fact]
        public void GamePackageSavesLoadsAndTellsItsType()
        {
            var mono = Add<ResetPrefs>();
            Start();
            string package = Path.Combine(Dir, "Trivia-cat.gsp");
            SavedGame(mono, package);

            string unpacked = Path.Combine(Dir, "unpacked");
            ZipScript.DecompressToDirectory(package, unpacked);
            // The package is a zip holding GameData.gd, the soundboard file and each referenced
            // media file under its own name. Ordinal ordering keeps the comparison independent of
            // the order the directory lists them in.
            Assert.Equal(new[] { "GameData.gd", "autoSoundboard.sbf", "buzz.wav", "logo.png", "questions.pdf", "title.png" },
                Directory.GetFiles(unpacked).Select(Path.GetFileName).OrderBy(f => f, System.StringComparer.Ordinal));

            // A fresh instance and a reset soundboard make sure the values checked below come from
            // the package and not from memory.
            GeneralGameData.Instance = new GeneralGameData();
            Soundboard.SoundboardManager.Instance.Reset();
            Assert.True(GeneralGameData.Instance.Load(package, mono));
            GeneralGameData loaded = GeneralGameData.Instance;
            // Load extracts into TempLoadFolder under the temp data path and points each media
            // path there. Team image 0 was never set and stays null.
            string folder = Path.Combine(Utility.GetTempDataPath(), "TempLoadFolder");
            Assert.Equal("Trivia Night", loaded.gameName);
            Assert.Equal(Path.Combine(folder, "questions.pdf"), loaded.pdfFilePath);
            Assert.Equal(Path.Combine(folder, "title.png"), loaded.TitleImage);
            Assert.Equal(Path.Combine(folder, "logo.png"), loaded.TeamImages[1]);
            Assert.Null(loaded.TeamImages[0]);
            Assert.Equal(Path.Combine(folder, "buzz.wav"), loaded.TeamCalloutPaths[0]);
            Assert.True(File.Exists(loaded.pdfFilePath));
            Assert.Equal(1, loaded.ThisPDF.GetPageCount());
            Assert.Equal("Applause", Soundboard.SoundboardManager.Instance.sounds[2].displayName);

            // CheckGameType compares the package's stored type with this instance's, so changing
            // GameType to Feud turns the result false.
            Assert.True(loaded.CheckGameType(package));
            loaded.GameType = GameTypes.Feud;
            Assert.False(loaded.CheckGameType(package));

            // A foreign package with a GameData.gd entry makes both CheckGameType and Load throw
            // SerializationException. The title image file still exists after the failed check.
            string foreign = TestFiles.ForeignPackage(Path.Combine(Dir, "Foreign-cat.gsp"), "GameData.gd");
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => loaded.CheckGameType(foreign));
            Assert.True(File.Exists(loaded.TitleImage));
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => loaded.Load(foreign, mono));
            // After a reload, Save throws an ArgumentException while currentversion is empty. Once
            // it is restored, Save recreates the deleted package.
            Assert.True(GeneralGameData.Instance.Load(package, mono));
            PlayerPrefs.SetString("currentversion", "");
            Assert.ThrowsAny<System.ArgumentException>(GeneralGameData.Instance.Save);
            PlayerPrefs.SetString("currentversion", "1.0.00");
            File.Delete(package);
            GeneralGameData.Instance.Save();
            Assert.True(File.Exists(package));
        }

        [Fact]
        public void QuickstartGuideIsHandedToTheSystem()
        {
            var guide = Load<QuickstartGuideScript>(Utility.titleSceneName);
            string path = Path.Combine(Application.streamingAssetsPath, guide.quickStartPDF);
            Assert.Equal(1, new Paroxe.PdfRenderer.PDFDocument(path).GetPageCount());
            // The guide PDF in streaming assets has one page. LaunchGuide hands its path to the
            // system, and here that launch fails with a Win32Exception whose message contains the
            // path.
            Assert.Contains(path, Assert.Throws<System.ComponentModel.Win32Exception>(guide.LaunchGuide).Message);
        }

        [Fact]
        public void ShowAndEditorButtonsNavigateSaveAndAskBeforeQuitting()
        {
            string package = Path.Combine(Dir, "Trivia-cat.gsp"), other = Path.Combine(Dir, "Other-cat.gsp");
            PlayerPrefs.SetString("currentversion", "1.0.00");
            // Starts the Categories show from the tutorial package saved under the name
            // Trivia-cat.gsp. The GameName label shows that name without its extension.
            Show<Categories.JeoGameManager>(Utility.categoriesPlaySceneName, Path.Combine(Application.streamingAssetsPath, "ExampleGames", "Categories Tutorial Game-cat.gsp"), "Trivia-cat.gsp");
            Engine.Frame(2);
            Assert.Equal("Trivia-cat", GameObject.Find("GameName").GetComponent<TextMeshProUGUI>().text);
            bool quitting = false;
            System.Action onQuit = () => quitting = true;
            Application.quitting += onQuit;
            // Application.Quit must not quit straight away: the quitting event stays unfired and a
            // QuitConfirmation object appears, which CancelQuit removes.
            Application.Quit();
            Assert.False(quitting);
            Assert.NotNull(GameObject.Find("QuitConfirmation"));
            Object.FindObjectOfType<QuitGame>().CancelQuit();
            Assert.Null(GameObject.Find("QuitConfirmation"));

            // EditCurrentGame opens the Categories backend with the show's package as SavePath and
            // its first category, Animals, in the editor.
            Object.FindObjectOfType<QuitGame>().EditCurrentGame();
            Engine.Frame(2);
            Assert.Equal(Utility.categoriesBackendSceneName, SceneManager.GetActiveScene().name);
            var backend = Object.FindObjectOfType<Categories.JeoBackendManager>();
            Assert.Equal("Animals", backend.categories.categories[0].textField.text);
            Assert.Equal(package, GeneralGameData.Instance.SavePath);
            backend.categories.categories[0].SetCategory("Birds");
            // Save As onto an existing file asks first. The file keeps its old text until
            // ConfirmOverwrite writes the game there and makes it the FileName.
            File.WriteAllText(other, "old");
            SFB.StandaloneFileBrowser.QueueAnswer(other);
            backend.SaveAsButton();
            Engine.Frame();
            var confirm = Object.FindObjectOfType<OverwriteConfirmationScript>();
            Assert.Equal("File Other-cat.gsp already exists at " + Dir + ". Overwrite file?", confirm.textObject.text);
            Assert.Equal("old", File.ReadAllText(other));
            confirm.ConfirmOverwrite();
            Assert.NotEqual("old", File.ReadAllText(other));
            Assert.Equal(other, PlayerPrefs.GetString("FileName"));

            // PlayGame reopens the play scene from the edited data, so the renamed first category
            // reads Birds.
            backend.PlayGame();
            Run(() => SceneManager.GetActiveScene().name == Utility.categoriesPlaySceneName && Categories.JeoGameData.Instance != null);
            Assert.Equal("Birds", Categories.JeoGameData.Instance.categoryNames[0]);
            // The package is deleted first, so its existence afterwards shows that
            // SaveReturnToTitle saved it.
            File.Delete(other);
            Object.FindObjectOfType<QuitGame>().SaveReturnToTitle();
            Engine.Frame();
            Assert.Equal(Utility.titleSceneName, SceneManager.GetActiveScene().name);
            Assert.True(File.Exists(other));

            var quit = Object.FindObjectOfType<QuitGame>();
            // GoToTitle sets ContinueBoard to 0 and resets the game type to Null. SaveQuit then
            // saves a Jeopardy game to FileName again and raises the quitting event.
            quit.GoToTitle();
            Assert.Equal(0, PlayerPrefs.GetInt("ContinueBoard"));
            Assert.Equal(GameTypes.Null, GeneralGameData.Instance.GameType);
            File.Delete(other);
            GeneralGameData.Instance = new GeneralGameData { GameType = GameTypes.Jeopardy };
            quit.SaveQuit();
            // The handler is removed before the asserts so it does not stay attached to the static
            // quitting event.
            Application.quitting -= onQuit;
            Assert.True(quitting);
            Assert.True(File.Exists(other));
        }
    }
}
