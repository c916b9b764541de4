/*
 * On the first Start in a run, copies bundled example games, a video, a soundboard and a
 * PowerPoint script from the streaming assets folder into user folders. CheckFile copies a file
 * that is missing at the destination. When the destination copy differs, CheckFile replaces it,
 * optionally after renaming the old one with an "Old " prefix. FilesAreEqual decides "differs" by
 * comparing lengths, then 8-byte blocks.
 */
using System;
using System.IO;
using UnityEngine;

public class CreateExampleGameFiles : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares it; once true, later Start calls in the same run skip all
    /// copying.
    /// </summary>
    public static bool initialize;
    public readonly string catGameFileName = "Categories Tutorial Game-cat.gsp";
    public readonly string feudGameFileName = "Feud Tutorial Game-cf.gsp";
    public readonly string allPlayGameFileName = "AllPlay Tutorial Game-ap.gsp";
    public readonly string allPlayVideoFileName = "Lunar Salute.mp4";
    public readonly string rwpGameFileName = "Right-Wrong-Pass Tutorial Game-rwp.gsp";
    public readonly string exampleDirName = "ExampleGames";
    public readonly string soundboardFileName = "ExampleSoundboard.sbf";
    public readonly string macPowerPointScript = "GameshowPro.scpt";

    /// <summary>
    /// Block size for FilesAreEqual: each step compares 8 bytes as one Int64.
    /// </summary>
    private const Int32 BYTES_TO_READ = sizeof(Int64);

    public void Start()
    {
        if (!initialize)
        {
            string gspGamesDir = Utility.SampleGamesFolder();
            CheckFile(catGameFileName, gspGamesDir, exampleDirName);
            CheckFile(feudGameFileName, gspGamesDir, exampleDirName);
            CheckFile(allPlayGameFileName, gspGamesDir, exampleDirName);
            CheckFile(allPlayVideoFileName, gspGamesDir, exampleDirName);
            CheckFile(rwpGameFileName, gspGamesDir, exampleDirName);
            CheckFile(soundboardFileName, Utility.GSPGamesFolder(), exampleDirName);

            string dataPath = Application.persistentDataPath;
            // Climbs three parent folders from persistentDataPath; for example /a/b/c/d/e becomes
            // /a/b before the script folder path is appended.
            for (int i = 0; i < 3; i++)
            {
                dataPath = Directory.GetParent(dataPath).FullName;
            }
            dataPath = Path.Combine(dataPath, "Library", "Application Scripts", "com.microsoft.Powerpoint");
            if (!Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath);
            }
            // The script is copied with backupOld false, so a differing copy is overwritten
            // without keeping an "Old " file.
            CheckFile(macPowerPointScript, dataPath, "System Scripts", false);
            initialize = true;
        }
    }

    private void CheckFile(string fileName, string directory, string sourceDirectory, bool backupOld = true)
    {
        string destFilePath = Path.Combine(directory, fileName);
        string sourceFilePath = Path.Combine(Application.streamingAssetsPath, sourceDirectory, fileName);

        // If the bundled source is absent, the destination is left untouched.
        if (!File.Exists(sourceFilePath))
            return;

        if (!File.Exists(destFilePath))
        {
            File.Copy(sourceFilePath, destFilePath);
        }
        else
        {
            FileInfo destFile = new FileInfo(destFilePath);
            FileInfo sourceFile = new FileInfo(sourceFilePath);

            if (!FilesAreEqual(destFile, sourceFile))
            {
                if(backupOld)
                {
                    // Any earlier backup is deleted first because File.Move throws when the target
                    // name already exists.
                    string backupFileName = Path.Combine(directory, "Old " + fileName);
                    if (File.Exists(backupFileName))
                        File.Delete(backupFileName);
                    File.Move(destFilePath, backupFileName);
                }
                File.Copy(sourceFilePath, destFilePath, true);
            }
        }
    }

    private static bool FilesAreEqual(FileInfo first, FileInfo second)
    {
        if (first.Length != second.Length)
            return false;

        // Two paths naming the same file are equal without reading any bytes.
        if (string.Equals(first.FullName, second.FullName, StringComparison.OrdinalIgnoreCase))
            return true;

        // Example: a 20-byte file gives Ceiling(20 / 8) = 3 block reads.
        int iterations = (int)Math.Ceiling((double)first.Length / BYTES_TO_READ);

        using (FileStream fs1 = first.OpenRead())
        using (FileStream fs2 = second.OpenRead())
        {
            byte[] one = new byte[BYTES_TO_READ];
            byte[] two = new byte[BYTES_TO_READ];

            for (int i = 0; i < iterations; i++)
            {
                fs1.Read(one, 0, BYTES_TO_READ);
                fs2.Read(two, 0, BYTES_TO_READ);

                // The first block whose 8 bytes differ ends the comparison with false.
                if (BitConverter.ToInt64(one, 0) != BitConverter.ToInt64(two, 0))
                    return false;
            }
        }

        return true;
    }
}
