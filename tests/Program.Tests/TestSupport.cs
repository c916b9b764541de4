// Helpers the tests share: a fresh folder per test with the engine's paths pointed into it, a
// scene root to build a screen's objects under, the quiz server stand-in started once on a free
// loopback port, and a writer of small PDFs whose pages carry Code 128 barcodes drawn as filled
// rectangles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZXing;
using ZXing.Common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        // The scene's objects are built under this inactive root; Start wakes them as a scene load does.
        GameObject m_Root;
        protected GameObject Root
        {
            get
            {
                if (m_Root == null) { m_Root = new GameObject("Scene"); m_Root.SetActive(false); }
                return m_Root;
            }
        }
        protected readonly List<string> Log = new List<string>();

        protected EngineTest()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Dir, "persistent"));
            Application.logMessageReceived += OnLog;
            GeneralGameData.Instance = new GeneralGameData();
            Soundboard.SoundboardManager.Instance.Reset();
        }

        void OnLog(string text, string trace, LogType type) { Log.Add(type == LogType.Log ? text : type + ": " + text); }

        protected GameObject Go(string name = "Object", GameObject parent = null)
        {
            var go = new GameObject(name);
            go.transform.SetParent((parent ?? Root).transform, false);
            return go;
        }

        protected T Add<T>(GameObject parent = null) where T : Component { return Go(typeof(T).Name, parent).AddComponent<T>(); }

        // Several components of a kind, each on its own object with an image beside it.
        protected T[] Many<T>(int count) where T : Component
        {
            return Enumerable.Range(0, count).Select(i => { GameObject go = Go(typeof(T).Name + i); go.AddComponent<Image>(); return go.GetComponent<T>() ?? go.AddComponent<T>(); }).ToArray();
        }

        // A prefab: kept under an inactive holder, so it takes no part in the scene; its copies are active.
        protected GameObject Prefab(string name = "Prefab")
        {
            GameObject holder = Root.transform.Find("Prefabs")?.gameObject ?? Go("Prefabs");
            holder.SetActive(false);
            return Go(name, holder);
        }

        // Gives every empty object reference of the component a new object of its type under it, as
        // the scene's inspector would, and wires those in turn down to the given depth. Arrays are
        // left to the test.
        protected T Wire<T>(T target, int depth = 2) where T : Component
        {
            for (Type t = target.GetType(); t != null && t.Assembly == typeof(GeneralGameData).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || (UnityEngine.Object)(f.GetValue(target) as UnityEngine.Object) != null) continue;
                    if (f.FieldType == typeof(GameObject)) f.SetValue(target, Companions(Go(f.Name, target.gameObject)));
                    else if (f.FieldType == typeof(Texture2D)) f.SetValue(target, new Texture2D(4, 4));
                    else if (f.FieldType == typeof(RectTransform) || f.FieldType == typeof(Transform)) f.SetValue(target, Go(f.Name, target.gameObject).transform);
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                    {
                        GameObject go = Go(f.Name, target.gameObject);
                        if (f.FieldType.Assembly == typeof(GeneralGameData).Assembly) Companions(go);
                        Component c = go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType);
                        f.SetValue(target, c);
                        if (depth > 0) Wire(c, depth - 1);
                    }
                }
            return target;
        }

        // What the scene's objects carry beside their own component: an image, a label and a
        // shown/hidden pair.
        static GameObject Companions(GameObject go)
        {
            go.AddComponent<Image>();
            go.AddComponent<TMPro.TextMeshProUGUI>();
            go.AddComponent<BothActive>();
            return go;
        }

        // Reads a serialized field, private ones included.
        protected static T Field<T>(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(target);
            }
            throw new ArgumentException(field);
        }

        // Sets a serialized field as the inspector would, private ones included.
        protected static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new ArgumentException(field);
        }

        protected ErrorLog Errors()
        {
            GameObject go = Go("ErrorLog");
            go.SetActive(false);
            var log = go.AddComponent<ErrorLog>();
            log.textMessage = Add<TextMeshProUGUI>(go);
            Set(log, "_contentPanel", Go("Content", go));
            go.SetActive(true);
            return log;
        }

        protected AudioManagerScript Audio()
        {
            AudioClip clip = Resources.Load<AudioClip>("Audio Themes/1 Energetic/Timer_loop");
            GameObject go = Go("Audio");
            go.SetActive(false);
            go.AddComponent<AudioSource>();
            var audio = go.AddComponent<AudioManagerScript>();
            audio.audioThemes = new[] { new AudioTheme { correctClips = new[] { clip }, incorrectClips = new[] { clip } }, new AudioTheme { correctClips = new[] { clip }, incorrectClips = new[] { clip } } };
            audio.buzzClip = new[] { clip, clip, clip, clip, clip };
            audio.teamIntroClip = audio.buzzClip;
            audio.teamWinClip = audio.buzzClip;
            go.SetActive(true);
            return audio;
        }

        // An editor scene: the backend with its preview holder (filled by tiles), the replace panel and
        // the import button offering the placeholder PDF.
        protected TBackend Editor<TBackend, TReplace>(GameTypes type, string examplePdf, Func<TReplace, UnityEngine.Events.UnityAction<int>> changeNumber, Action<TBackend> tiles)
            where TBackend : Backend.BackendManager where TReplace : BackendReplacePanel
        {
            Add<Backend.ObjectStateManagerBackend>();
            Errors();
            var backend = Go("Backend").AddComponent<TBackend>();
            backend.targetGameType = type;
            backend.boardSquaresPreviewHolder = Add<GridLayoutGroup>();
            tiles(backend);
            var replace = Wire(Add<TReplace>());
            replace.questionDropDown.onValueChanged.AddListener(changeNumber(replace));
            replace.questionActiveToggle.onValueChanged.AddListener(replace.ToggleQuestionEnabled);
            backend.updateQuestionPanel = replace;
            Wire(backend);
            backend.mainImportButton.examplePDFName = examplePdf;
            Set(backend.mainImportButton, "_minPageCount", 1);
            backend.missingTexture = new Texture2D(4, 4);
            return backend;
        }

        // A show scene's shared parts around a copy of the package: event system, error log, audio and soundboard.
        protected void ShowScene(string package, string copyName)
        {
            string copy = Path.Combine(Dir, copyName);
            File.Copy(package, copy, true);
            PlayerPrefs.SetString("FileName", copy);
            Add<UnityEngine.EventSystems.EventSystem>();
            Errors();
            Audio();
            Wire(Add<Soundboard.SoundboardPlayPanel>());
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

        protected void Start() { Root.SetActive(true); Engine.Frame(); }

        // Loads another scene: the objects built so far are gone and the next ones make the new scene.
        protected static void NextScene(string name = "Next")
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(name);
            Engine.Frame();
        }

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

    // The quiz web API stand-in, started once for the whole run; the program's settings point at it.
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
