using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Writes and reads the program's data files (.gd, BinaryFormatter) and gathers the files a
/// package carries into the folder that is packed.
/// </summary>
public static class SerializeSaveLoad
{
    public static void Save(string path, object data, Action onSaved)
    {
        using (FileStream file = File.Create(Path.ChangeExtension(path, "gd")))
        {
            new BinaryFormatter().Serialize(file, data);
        }
        onSaved?.Invoke();
    }

    public static void Load(string path, Action<object> onLoaded)
    {
        object data;
        using (FileStream file = File.Open(path, FileMode.Open))
        {
            data = new BinaryFormatter().Deserialize(file);
        }
        onLoaded(data);
    }

    /// <summary>
    /// Copies a file into the folder that is packed; a missing file is left out.
    /// </summary>
    public static void PackageFile(string folderPath, string filePath)
    {
        if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
        {
            return;
        }
        File.Copy(filePath, FixLoadPath(folderPath, filePath), true);
    }

    /// <summary>
    /// The same file name inside the folder a package was unpacked to.
    /// </summary>
    public static string FixLoadPath(string folderPath, string filePath)
    {
        if (string.IsNullOrEmpty(filePath))
        {
            return filePath;
        }
        return Path.Combine(folderPath, Path.GetFileName(Utility.FixMacPathSlash(filePath)));
    }
}
