using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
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
            data = new BinaryFormatter { Binder = new GameFileBinder() }.Deserialize(file);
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

/// <summary>
/// Lets a data file build only the program's own types and the plain values and lists they hold;
/// a file that names any other type is refused before anything is built.
/// </summary>
public class GameFileBinder : SerializationBinder
{
    static readonly Type[] Plain = { typeof(string), typeof(Version), typeof(List<>) };

    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !Allowed(type))
        {
            throw new SerializationException("A game file can't hold " + typeName);
        }
        return type;
    }

    static bool Allowed(Type type)
    {
        if (type.IsArray)
        {
            return Allowed(type.GetElementType());
        }
        if (type.IsGenericType && !type.IsGenericTypeDefinition)
        {
            return Allowed(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(Allowed);
        }
        return type.IsPrimitive || type.IsEnum || Array.IndexOf(Plain, type) >= 0 || type.Assembly == typeof(GameFileBinder).Assembly;
    }
}
