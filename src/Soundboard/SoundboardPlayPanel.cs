/*
 * Play-scene soundboard panel that owns one AudioSource for playing clips and pushes or pops the
 * Soundboard state when opened or closed. Initialize runs once: it registers the static instance,
 * records the source's starting volume as the restore level, and initializes each button. Update
 * handles keys: holding RightShift lets the buttons poll input, with Z stopping the sound and S
 * opening the panel, and Escape fades the sound out over one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Soundboard
{
    public class SoundboardPlayPanel : MonoBehaviour
    {
        public SoundboardPlayButton[] buttons;
        string _defaultName = "SoundBoard";
        string _soundboardExtension = "sbf";

        private bool initialized = false;
        public bool hidden = true;
        public GameObject container;

        [SerializeField]
        private AudioSource _audioSource;
        /// <summary>
        /// Restore level captured in Initialize; every play and the end of every fade put the
        /// volume back to it.
        /// </summary>
        private float _volume = 1;

        /// <summary>
        /// Set by Initialize, so the last panel initialized is the one Instance returns.
        /// </summary>
        protected static SoundboardPlayPanel _instance;
        public void Start()
        {
            if (!initialized)
            {
                Initialize();

            }
        }

        public void Initialize()
        {
            if (initialized)
            {
                return;
            }
            _instance = this;
            _volume = _audioSource.volume;

            foreach (SoundboardPlayButton button in buttons)
            {
                button.Initialize();
            }
            initialized = true;

            hidden = true;
        }

        public void Awake()
        {
           
            RefreshNames();
        }

        public static SoundboardPlayPanel Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        //Gets the soundboard file and loads its sounds
        public void ImportButton()
        {
            string panelTitle = "Select sound board file";
            string dir = SavedPathsHandler.GetProjectFolder();
            string path = "";

            // Single-file dialog filtered to the soundboard extension; cancelling leaves the path
            // empty and returns early. Otherwise the file is imported, labels are refreshed, and
            // sound files are built for this panel.
            string[] paths = SFB.StandaloneFileBrowser.OpenFilePanel(panelTitle, dir, _soundboardExtension, false);
            if (paths.Length > 0)
            {
                path = paths[0];
            }
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            SoundboardManager.Instance.Import(path);
            RefreshNames();
            SoundboardManager.Instance.MakeSoundFiles(this);
        }



        public void RefreshNames()
        {
            foreach (SoundboardPlayButton button in buttons)
            {
                button.SetLabel();
            }
        }

        public void ClosePanel()
        {
            AudioManagerScript.Instance.StopClip();
            hidden = true;
            Play.StateManager.PopState(Play.State.Soundboard);
        }

        public void OpenPanel()
        {
            hidden = false;
            Play.StateManager.PushState(Play.State.Soundboard);
        }

        // Update is called once per frame
        public void Update()
        {
            if (Input.GetKey(KeyCode.RightShift))
            {
                foreach (SoundboardPlayButton button in buttons)
                {
                    button.Update();
                }
                // Z is checked first, so holding both Z and S only stops the sound.
                if (Input.GetKey(KeyCode.Z))
                {
                    StopClip();
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    OpenPanel();
                }
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                StartCoroutine(StartFade(1, 0));
            }
        }


        /// <summary>
        /// Lerps from the current volume to the target using frame time. With duration 1 and start
        /// 0.8, the volume is about 0.4 after half a second, and Mathf.Lerp clamps the final
        /// overshoot. Afterwards it stops, restores the saved volume and clears looping; a zero
        /// duration stops at once.
        /// </summary>
        public IEnumerator StartFade(float duration, float targetVolume)
        {
            float currentTime = 0;
            float start = _audioSource.volume;

            while (currentTime < duration)
            {
                currentTime += Time.deltaTime;
                _audioSource.volume = Mathf.Lerp(start, targetVolume, currentTime / duration);
                yield return null;
            }
            _audioSource.Stop();
            _audioSource.volume = _volume;
            _audioSource.loop = false;
            yield break;
        }

        public void StopClip()
        {
            _audioSource.Stop();
        }


        public void PlayClip(AudioClip clip)
        {
            // Stops any running fade so it cannot lower the volume of, or stop, the new clip.
            StopAllCoroutines();
            _audioSource.loop = false;
            PlayClipPitched(clip, 1);
        }

        public void PlayClipLooped(AudioClip clip)
        {
            StopAllCoroutines();
            _audioSource.loop = true;
            PlayClipPitched(clip, 1);
        }

        /// <summary>
        /// Resets volume to the saved level and restarts the source with the new clip; unlike the
        /// two calls above, it leaves a running fade going.
        /// </summary>
        public void PlayClipPitched(AudioClip clip, float pitch)
        {
            _audioSource.pitch = pitch;
            _audioSource.volume = _volume;
            _audioSource.Stop();
            _audioSource.clip = clip;
            _audioSource.Play();
        }

        public bool IsPlaying()
        {
            return _audioSource.isPlaying;
        }
    }
}
