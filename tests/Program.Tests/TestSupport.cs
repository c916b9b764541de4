// Helpers the tests share: a fresh folder per test with the engine's paths pointed into it, the
// start's scene builders (scenes are loaded as the program loads them; a test's own objects go
// under a root of their own), the quiz server stand-in started once on a free loopback port, and
// a writer of small PDFs whose pages carry Code 128 barcodes drawn as filled rectangles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Host;
using UnityEngine;
using Xunit;
using ZXing;
using ZXing.Common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        // A test's own objects are built under this inactive root; Start wakes them as a scene load does.
        protected static GameObject Root
        {
            get
            {
                if (Scenes.Root == null) { Scenes.Root = new GameObject("Scene"); Scenes.Root.SetActive(false); }
                return Scenes.Root;
            }
        }
        protected readonly List<string> Log = new List<string>();

        // The program's start-up methods run once, as the player runs them.
        static EngineTest() { Engine.Start(typeof(GeneralGameData).Assembly); }

        protected EngineTest()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Dir, "persistent"));
            Application.logMessageReceived += OnLog;
            GeneralGameData.Instance = new GeneralGameData();
            Soundboard.SoundboardManager.Instance.Reset();
            _ = QuizServerHost.Url;
            Scenes.Attach();
        }

        void OnLog(string text, string trace, LogType type) { Log.Add(type == LogType.Log ? text : type + ": " + text); }

        protected static GameObject Go(string name = "Object", GameObject parent = null) { return Scenes.Go(name, parent ?? Root); }
        protected static T Add<T>(GameObject parent = null) where T : Component { return Scenes.Add<T>(parent ?? Root); }
        protected static T[] Many<T>(int count) where T : Component { return Scenes.Many<T>(count, null, Root); }
        protected static T Wire<T>(T target) where T : Component { return Scenes.Wire(target); }
        protected static T Field<T>(object target, string field) { return Scenes.Field<T>(target, field); }
        protected static void Set(object target, string field, object value) { Scenes.Set(target, field, value); }

        // Loads a scene as the program does (the start builds it) and returns its first component of the kind.
        protected static T Load<T>(string scene) where T : Component
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Engine.Frame();
            return Scenes.Root.GetComponentInChildren<T>(true);
        }

        // Loads a show scene around a copy of the package.
        protected T Show<T>(string scene, string package, string copyName) where T : Component
        {
            string copy = Path.Combine(Dir, copyName);
            File.Copy(package, copy, true);
            PlayerPrefs.SetString("FileName", copy);
            return Load<T>(scene);
        }

        // Opens the show's room on the quiz stand-in and waits for its teams; returns the access code.
        protected static string OpenRoom(GeneralGameplayManager game, int teams)
        {
            game.webMethods.CreateRoom();
            Run(() => game.webMethods.connectedToRoom);
            Run(() => game.gameRoom.teams.Length == teams);
            return game.gameRoom.access_code;
        }

        // A player's browser joins the room; returns the player's id.
        protected static int Join(string code, string name, string team)
        {
            return JsonUtility.FromJson<ActionQuiz.ResponseObjects.Player>(QuizServerHost.Post($"rooms/{code}/players.json", "{\"player\":{\"name\":\"" + name + "\",\"team_name\":\"" + team + "\"}}")).id;
        }

        protected static void Start() { Root.SetActive(true); Engine.Frame(); }

        // Presses the scene's button of that name, as the host does, and lets a frame pass.
        protected static void Click(string button) { GameObject.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); Engine.Frame(); }

        // Runs frames until the condition holds; fails after maxFrames.
        protected static void Run(Func<bool> until, int maxFrames = 400)
        {
            for (int i = 0; i < maxFrames && !until(); i++) Engine.Frame();
            Assert.True(until(), "the condition did not come true within " + maxFrames + " frames");
        }

        public virtual void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            UnityEngine.SceneManagement.SceneManager.LoadScene("");
            Engine.Frame();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    // The quiz web API stand-in, started once for the whole run before any scene; the program's
    // settings point at it.
    public static class QuizServerHost
    {
        static QuizServer.QuizStore s_Store;
        static string s_Url;
        static readonly HttpClient s_Client = new HttpClient();

        public static QuizServer.QuizStore Store { get { Start(); return s_Store; } }
        public static string Url { get { Start(); return s_Url; } }

        static void Start()
        {
            if (s_Store != null) return;
            var app = QuizServer.Server.Create(new[] { "--port", "0" }, out s_Store);
            app.StartAsync().Wait();
            s_Url = app.Urls.First() + "/";
            Environment.SetEnvironmentVariable("QUIZ_API_URL", s_Url);
            Environment.SetEnvironmentVariable("QUIZ_UPDATE_URL", s_Url + "appversion.json");
        }

        // What a player's browser sends: the reply's JSON.
        public static string Post(string path, string json)
        {
            HttpResponseMessage response = s_Client.PostAsync(Url + path, new StringContent(json, Encoding.UTF8, "application/json")).Result;
            return response.Content.ReadAsStringAsync().Result;
        }
    }

    public static class TestFiles
    {
        // A silent 16-bit mono WAV of the given length.
        public static string Wav(string path, float seconds)
        {
            int rate = 8000, bytes = (int)(rate * seconds) * 2;
            using var w = new BinaryWriter(File.Create(path));
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + bytes); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(bytes); w.Write(new byte[bytes]);
            return path;
        }

        public static string Png(string path)
        {
            File.WriteAllBytes(path, new Texture2D(4, 4).EncodeToPNG());
            return path;
        }

        // A package whose data file holds a list of strings instead of the program's data.
        public static string ForeignPackage(string path, string dataFile)
        {
            string folder = path + " files";
            Directory.CreateDirectory(folder);
            using (FileStream file = File.Create(Path.Combine(folder, dataFile)))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new System.Collections.ArrayList { "Trivia Night" });
            ZipScript.CompressDirectory(folder, path);
            return path;
        }
    }

    public static class TestPdf
    {
        // One 960 x 540 point page per entry; a page whose entry is null has no barcode.
        public static void Write(string path, params string[] barcodes) { Write(path, barcodes, new string[barcodes.Length]); }

        // The same, with more drawing operators (PDF content) on each page.
        public static void Write(string path, string[] barcodes, string[] drawings)
        {
            int page = 0;
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null };
            var kids = new List<string>();
            foreach (string code in barcodes)
            {
                var content = new StringBuilder("1 1 1 rg 0 0 960 540 re f " + drawings[page++] + " 0 0 0 rg\n");
                if (code != null)
                {
                    BitMatrix matrix = new MultiFormatWriter().encode(code, BarcodeFormat.CODE_128, 0, 0);
                    float module = Math.Min(3f, 600f / matrix.Width);
                    for (int x = 0, end; x < matrix.Width; x = end + 1)
                    {
                        for (end = x; end < matrix.Width && matrix[end, 0] == matrix[x, 0]; end++) { }
                        if (matrix[x, 0]) content.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##} 40 {1:0.##} 80 re f\n", 60 + x * module, (end - x) * module);
                        end--;
                    }
                }
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "endstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 960 540] /Contents " + (objects.Count) + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
        }
    }
}

namespace Program.Tests
{
    // A game manager with no game: for services that reach GeneralGameplayManager.Instance.
    public class StubGameplayManager : GeneralGameplayManager
    {
        public ActionQuiz.ResponseObjects.Answers answers;
        public override void SkipToQuestion(int questionIndex, int slideIndex = -1) { }
        public override bool CheckQuestionAvailable(int index) { return true; }
        public override QuestionData GetNextQuestion() { return null; }
        protected override void Initialize(bool continuedBoard = false) { _instance = this; }
        public override void SetPlayerAnswers(ActionQuiz.ResponseObjects.Answers playerAnswers) { answers = playerAnswers; }
        public override void RingInTeam(TeamClass thisTeam, bool fromControl = false) { }
        public override void RingInTeamAfterWait(TeamClass thisTeam) { }
        public override void SetOverlays() { }
        public override void FailedRing(TeamClass thisTeam) { }
        public override void RingInTeam(PlayerClass thisPlayer) { }
        public override void TimeOver() { }
        public override void EndCurrentGame() { }
    }
}
