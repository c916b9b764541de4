// The start: does the engine's part. It loads the title scene, builds each scene that the
// program loads (Scenes), runs the frame loop in real time, and reads typed lines that stand for
// the scenes' buttons, fields and keys:
//   call <Component>[@<object>][#<n>] <Method> [argument]
//                           a public method of a scene component; @<object> names the object
//                           where several carry the component, #<n> takes the n-th of them (the
//                           shown ones first, in scene order). The argument is a number, word or
//                           text, or @<object>: that scene object, or its component that the
//                           method takes
//   type <object> [text]    fill the input field on that object, as typing and leaving it
//   show <object>           print the text in that object's input field, or else the texts
//                           shown on it and its children, and whether it is hidden
//   point <click|down|up|enter|exit> <object>   the mouse on that object (its pointer handlers)
//   key <KeyCode>[+<KeyCode>...]   keys pressed together
//   file <path>             the answer of the next file dialog
//   wait <frames>           let frames pass before the next line
//   quit                    quit through the program's quit hook
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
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
            Application.quitting += quitting;
            Scenes.Attach();
            Engine.Start(typeof(GeneralGameData).Assembly);
            SceneManager.LoadScene(0);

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
                    case "point":
                        GameObject pointed = Named(line.Trim().Split(' ', 3)[2]);
                        foreach (Component c in pointed.GetComponents<Component>())
                            c.GetType().GetInterface("IPointer" + words[1] + "Handler", true)?.GetMethods()[0].Invoke(c, new object[] { new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) });
                        break;
                    case "key": Input.Press(words[1].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray()); break;
                    case "show":
                        Console.WriteLine(words[1] + ": " + Shown(Named(words[1])));
                        break;
                    case "type":
                        string text = line.Trim().Split(' ', 3).ElementAtOrDefault(2) ?? "";
                        GameObject fieldObject = Named(words[1]);
                        if (fieldObject.GetComponent<TMP_InputField>() is TMP_InputField field) { field.text = text; field.onEndEdit.Invoke(text); }
                        else { var plain = fieldObject.GetComponent<UnityEngine.UI.InputField>(); plain.text = text; plain.onEndEdit.Invoke(text); }
                        break;
                    case "call":
                        string[] nth = words[1].Split('#'), target = nth[0].Split('@');
                        MonoBehaviour component = Components<MonoBehaviour>().Distinct().Where(c => c.GetType().Name == target[0] && (target.Length == 1 || c.name == target[1])).ElementAt(nth.Length > 1 ? int.Parse(nth[1]) - 1 : 0);
                        int given = words.Length > 3 ? 1 : 0;
                        MethodInfo method = component.GetType().GetMethods().First(m => m.Name == words[2] && m.GetParameters().Length >= given && m.GetParameters().Count(p => !p.IsOptional) <= given);
                        method.Invoke(component, method.GetParameters().Select((p, i) => i < given ? Argument(words[3], p.ParameterType) : p.DefaultValue).ToArray());
                        break;
                    default: Console.WriteLine("Commands: call <Component>[@<object>][#<n>] <Method> [argument], type <object> [text], show <object>, point <click|down|up|enter|exit> <object>, key <KeyCode>[+...], file <path>, wait <frames>, quit"); break;
                }
            }
            catch (Exception e) { Console.WriteLine("Cannot do '" + line + "': " + (e.InnerException ?? e).Message); }
            return 0;
        }

        // The scene's components of a kind, the active ones first.
        static IEnumerable<T> Components<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Concat(Scenes.Root.GetComponentsInChildren<T>(true));
        }

        // The text of the object's input field, or else the non-empty texts shown on the object and
        // its children, in order; "(hidden)" when the object is not shown.
        public static string Shown(GameObject shown)
        {
            string text = shown.GetComponent<TMP_InputField>()?.text ?? string.Join(" | ", shown.GetComponentsInChildren<Component>(!shown.activeInHierarchy).Select(c => (c as TMP_Text)?.text ?? (c as UnityEngine.UI.Text)?.text).Where(t => !string.IsNullOrEmpty(t)));
            return text + (shown.activeInHierarchy ? "" : " (hidden)");
        }

        static GameObject Named(string name) { return Components<Transform>().First(t => t.name == name).gameObject; }

        static object Argument(string word, Type type)
        {
            if (word.StartsWith("@")) return type == typeof(GameObject) ? Named(word.Substring(1)) : Named(word.Substring(1)).GetComponent(type);
            return type.IsEnum ? Enum.Parse(type, word, true) : Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }
    }
}
