// Stand-in for the StandaloneFileBrowser plug-in (namespace SFB). There is no dialog here: each
// panel answers with the paths that the host or a test queued for the next dialog, or with none
// (cancel) when nothing was queued.
using System.Collections.Generic;

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;
        public ExtensionFilter(string filterName, params string[] filterExtensions) { Name = filterName; Extensions = filterExtensions; }
    }

    public static class StandaloneFileBrowser
    {
        static readonly Queue<string[]> s_Answers = new Queue<string[]>();

        // Queues the answer of the next dialog: the chosen paths (none for cancel).
        public static void QueueAnswer(params string[] paths) { s_Answers.Enqueue(paths); }

        static string[] Next() { return s_Answers.Count > 0 ? s_Answers.Dequeue() : new string[0]; }

        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect) { return Next(); }
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect) { return Next(); }
        public static string[] OpenFolderPanel(string title, string directory, bool multiselect) { return Next(); }
        public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
        {
            string[] answer = Next();
            return answer.Length > 0 ? answer[0] : "";
        }
        public static string SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions) { return SaveFilePanel(title, directory, defaultName, ""); }
    }
}
