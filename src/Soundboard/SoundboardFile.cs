/*
 * Serializable record of one soundboard slot: the audio file path, the display name, the loop flag
 * and the slot index. The AudioClip itself is loaded separately by the SetAudioClip coroutine. The
 * constructor starts that coroutine on a supplied MonoBehaviour, so thisClip stays null until the
 * request finishes. After deserialization, SetAudioClip has to be started again to fill the clip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Soundboard {

    [System.Serializable]
    public class SoundboardFile
    {
        protected string _filePath;
        protected string _displayName;
        protected AudioType _audioType;
        protected bool _looped;
        protected int _index;
        /// <summary>
        /// The clip is excluded from binary serialization, so an imported file carries only its
        /// path and must reload the audio.
        /// </summary>
        [System.NonSerialized]
        public AudioClip thisClip;

        public string filePath { get => _filePath; set => _filePath = value; }
        public string displayName { get => _displayName; set => _displayName = value; }
        public AudioType audioType { get => _audioType; set => _audioType = value; }
        public bool looped { get => _looped; set => _looped = value; }
        public int index { get => _index; set => _index = value; }

        public SoundboardFile(string path, string name, int thisIndex, string fileType, MonoBehaviour mono, bool loop = false) {
            filePath = path;
            displayName = name;
            index = thisIndex;
            looped = loop;
            mono.StartCoroutine(SetAudioClip());
        }

        public IEnumerator SetAudioClip() {
            var uri = new System.Uri(filePath);
            using UnityWebRequest wr = UnityWebRequestMultimedia.GetAudioClip(uri, AudioType.UNKNOWN);
            yield return wr.SendWebRequest();

            // On failure the error is only logged, and thisClip keeps its previous value, which is
            // null for a new file.
            if (wr.isNetworkError || wr.isHttpError) {
                Debug.Log(wr.error);
            } else
                thisClip = DownloadHandlerAudioClip.GetContent(wr);
        }
    }
}
