/*
 * Process-wide soundboard state: a list of 15 slots holding SoundboardFile entries or null, backed
 * by a hidden temp folder into which the audio files are copied. Export binary-serializes the
 * manager into that folder and zips the folder to the chosen path. Import wipes the folder, unzips
 * an archive into it, deserializes the manager and installs it as Instance. After loading,
 * FixSoundPaths re-bases the stored paths onto the temp folder, and MakeSoundFiles reloads the
 * clips through coroutines on a MonoBehaviour supplied by the UI.
 */
using System.Collections.Generic;
using UnityEngine;
using SFB;
using System.IO;
using System;
using System.Linq;

namespace Soundboard
{

    [System.Serializable]
    public class SoundboardManager
    {
        [System.NonSerialized]
        protected bool _isSaving;
        [System.NonSerialized]
        protected bool _isLoading;
        protected string _folderPath;
        protected string _defaultExportPath;

        protected static SoundboardManager _instance;
        protected List<SoundboardFile> _sounds;
        protected string _exportPath;

        /// <summary>
        /// The instance is created on first access. Its constructor recreates the temp folder,
        /// which deletes any files already copied there.
        /// </summary>
        public static SoundboardManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SoundboardManager();
                }
                return _instance;
            }
            // Assigning a new instance clears that instance's loading flag, so a freshly
            // deserialized manager can import again.
            set
            {
                _instance = value;

                Instance._isLoading = false;
            }
        }

        /// <summary>
        /// This replaces the static instance, not this object, so callers must go through Instance
        /// afterwards to see the empty board.
        /// </summary>
        public void Reset() {
            _instance = new SoundboardManager();
        }

        public SoundboardManager() {
            // The list starts with 15 null entries. Every index-based caller relies on slots 0 to
            // 14 existing, and null means an empty slot.
            sounds = new List<SoundboardFile>(new SoundboardFile[15]);
            CreateFolder();
        }

        public List<SoundboardFile> sounds { get => _sounds; set => _sounds = value; }

        public void ReorderClips() {
            // Nulls sort to the end and the other entries sort by their stored index. For example,
            // entries with indices 3, null and 1 become 1, 3, null.
            sounds = sounds.OrderBy(x => x == null ? int.MaxValue : x.index).ToList();
        }

        /// <summary>
        /// A move succeeds only into a different, empty slot. The SoundboardFile keeps its old
        /// index field, because only its list position changes.
        /// </summary>
        public bool MoveClip(int clipIndex, int destinationIndex) {
            if (clipIndex == destinationIndex)
                return false;

            if (sounds[destinationIndex] != null)
                return false;

            var sound = sounds[clipIndex];
            sounds[destinationIndex] = sound;
            sounds[clipIndex] = null;

            return true;
        }

        //import/export
        private void CreateFolder() {
            // Any existing folder is removed recursively, so files from a previous session or
            // board do not carry over.
            _folderPath = Path.Combine(Utility.GetTempDataPath(), string.Concat("SoundboardFolder", Path.DirectorySeparatorChar));
            if (Directory.Exists(_folderPath)) {
                Directory.Delete(_folderPath, true);
                Debug.Log("Deleted old directory.");
            }
            Directory.CreateDirectory(_folderPath).Attributes = FileAttributes.Hidden;
            Debug.Log("The directory was created successfully at {0}." + Directory.GetCreationTime(_folderPath).ToString());
        }

        /// <summary>
        /// The file is deleted only when this slot is its last user. If slots 2 and 5 share
        /// "a.wav", clearing slot 2 keeps the file for slot 5, and the slot entry is nulled either
        /// way.
        /// </summary>
        public void DeleteAtIndex(int thisIndex) {
            string thisFile = sounds[thisIndex].filePath;
            if (File.Exists(thisFile)) {
                if (sounds.Count(s => s != null && s.filePath == thisFile) == 1) {
                    File.Delete(sounds[thisIndex].filePath);
                }
            }
            sounds[thisIndex] = null;
        }

        public void AssignSound(int thisIndex, string filePath, string soundName, MonoBehaviour mono) {
            string dest = Path.Combine(_folderPath, Path.GetFileName(filePath));
            // The loop appends " n" while a different file already sits at dest. For example, if a
            // different "kick.wav" exists, it tries "kick 1.wav", then "kick 2.wav", and stops at
            // a free name or an identical copy.
            for (int n = 1; File.Exists(dest) && File.Exists(filePath) && !File.ReadAllBytes(dest).SequenceEqual(File.ReadAllBytes(filePath)); n++)
                dest = Path.Combine(_folderPath, Path.GetFileNameWithoutExtension(filePath) + " " + n + Path.GetExtension(filePath));
            // An identical file already at dest is reused rather than copied again. If the source
            // file is missing, nothing is copied and the slot still points at dest.
            if (File.Exists(dest)) {
                Debug.Log("Minor Warning, file at " + dest + " already exists.");
            } else if (File.Exists(filePath)) {
                File.Copy(filePath, dest);
            }

            // The new entry is stored on Instance. Its clip loads asynchronously through a
            // coroutine on mono.
            Instance.sounds[thisIndex] = new SoundboardFile(dest, soundName, thisIndex, Path.GetExtension(dest), mono);
        }

        public void Export(string exportPath) {
            _exportPath = exportPath;
            // The manager is serialized into the temp folder next to the copied audio. OnSave,
            // passed as the callback, then zips the whole folder to _exportPath.
            SerializeSaveLoad.Save(Path.Combine(_folderPath, "soundboardManager"), this, OnSave);
        }

        public string AutoExport() {
            // The fixed fallback location is recomputed on each call, and the archive is written
            // through the normal Export path.
            _defaultExportPath = Path.Combine(Utility.BRITETIXGamesFolder(), "autoSoundboard.sbf");
            Export(_defaultExportPath);
            return _defaultExportPath;
        }

        public bool Import(string path) {
            // The guard stops overlapping imports on this object. The flag is cleared on this
            // object only when no data file is found or deserialization throws.
            if (_isLoading)
                return false;
            _isLoading = true;

            //1. Set folder path
            _folderPath = Path.Combine(Utility.GetTempDataPath(), string.Concat("SoundboardFolder", Path.DirectorySeparatorChar));
            if (Directory.Exists(_folderPath)) {
                Directory.Delete(_folderPath, true);
            }
            Directory.CreateDirectory(_folderPath).Attributes = FileAttributes.Hidden;

            //2. Unzip file
            ZipScript.DecompressToDirectory(path, _folderPath, (fileName) =>
            {
                Debug.Log("Decompressing {0}..." + fileName);
            });

            //3. Load .gd file
            string loadPath = SerializeSaveLoad.FixLoadPath(_folderPath, path);
            loadPath = Path.ChangeExtension(loadPath, "gd");

            // The last .gd file whose name is not in the excluded list overrides the loadPath
            // computed above. When no such file exists, the computed path is used.
            var allDataFiles = Directory.GetFiles(_folderPath, "*.gd");
            var excludedFileNames = Utility.ExcludedFileNames();
            for (int i = 0; i < allDataFiles.Length; i++) {
                string thisFileName = Path.GetFileNameWithoutExtension(allDataFiles[i]);
                if (allDataFiles[i] != null && !Array.Exists(excludedFileNames, element => element == thisFileName)) {
                    loadPath = allDataFiles[i];
                }
            }

            if (File.Exists(loadPath)) {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
                            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter { Binder = new GameFileBinder() };
                using FileStream file = File.Open(loadPath, FileMode.Open);

                // When deserialization fails, the loading flag is reset before the exception is
                // rethrown, so a later import is not blocked.
                try {
                    OnLoad(bf.Deserialize(file));
                } catch {
                    _isLoading = false;
                    throw;
                }
                file.Close();
            } else {
                Debug.Log("No .gd file");
                _isLoading = false;
            }

            // This is stored on this object. When a load succeeded, Instance is already a
            // different object, which does not receive the path.
            _exportPath = path;
            return true;
        }

        /// <summary>
        /// A load is started only for an existing file and when no load is in progress. The return
        /// value reports whether this object is still marked as loading.
        /// </summary>
        public bool CheckImport(string path) {
            if (File.Exists(path) && !_isLoading) {
                _isLoading = true;
                SerializeSaveLoad.Load(path, OnLoad);
            }
            return _isLoading;
        }

        public void OnSave() {
            ZipScript.CompressDirectory(_folderPath, _exportPath, (fileName) =>
                {
                    Debug.Log("Compressing {0}..." + fileName);
                });
        }

        public void OnLoad(object loadedObject)
        {
            // Installing the loaded object as Instance clears its loading flag. FixSoundPaths then
            // runs on this object, whose own list is the old one.
            Instance = (SoundboardManager)loadedObject;
            FixSoundPaths();
        }

        public void FixSoundPaths() {
            // Saved paths point to the exporting machine's temp folder. FixLoadPath re-bases each
            // one onto this machine's folder, where Import unpacked the files.
            _folderPath = Path.Combine(Utility.GetTempDataPath(), string.Concat("SoundboardFolder", Path.DirectorySeparatorChar));
            foreach (var sound in sounds) {
                if (sound != null)
                    sound.filePath = SerializeSaveLoad.FixLoadPath(_folderPath, sound.filePath);
            }
        }
        /// <summary>
        /// Paths are re-based before any clip loads, because SetAudioClip reads filePath. Empty
        /// slots are skipped.
        /// </summary>
        public void MakeSoundFiles(MonoBehaviour mono) {
            FixSoundPaths();
            foreach (var sound in sounds) {
                if(sound != null)
                    mono.StartCoroutine(sound.SetAudioClip());
            }
        }

        public string GetExportPath() {
            return _exportPath;
        }
    }
}
