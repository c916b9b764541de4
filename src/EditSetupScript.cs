/*
 * A static load-file flag and file name that any code can set and read; both keep their values
 * until overwritten.
 */
using UnityEngine;

public static class EditSetupScript
{
    static bool loadFile;
    static string fileName;

    public static bool LoadFile { get => loadFile; set => loadFile = value; }
    public static string FileName { get => fileName; set => fileName = value; }
}
