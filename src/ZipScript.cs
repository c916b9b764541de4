using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;

/// <summary>
/// Compresses and extracts zip files.
/// </summary>
class ZipScript
{

    /// <summary>
    /// Compresses the given file. This compression is not of type '.zip'
    /// but a custom format. These resulting files are unique to this program.
    /// </summary>
    public static void CompressFile(string sDir, string sRelativePath, GZipStream zipStream)
    {
        //Compress file name
        char[] chars = sRelativePath.ToCharArray();
        zipStream.Write(BitConverter.GetBytes(chars.Length), 0, sizeof(int));
        foreach (char c in chars)
            zipStream.Write(BitConverter.GetBytes(c), 0, sizeof(char));

        //Compress file content
        byte[] bytes = File.ReadAllBytes(Path.Combine(sDir, sRelativePath));
        zipStream.Write(BitConverter.GetBytes(bytes.Length), 0, sizeof(int));
        zipStream.Write(bytes, 0, bytes.Length);
    }

    public delegate void ProgressDelegate(string sMessage);

    /// <summary>
    /// Decompresses the given sour file and outputs it into the specified directory.
    /// This source file is not a '.zip' file but a custom one unique to this program.
    /// </summary>
    /// <param name="sDir">The output directory</param>
    /// <param name="zipStream">The source zipped file</param>
    /// <param name="progress">An object to get debug information from this function</param>
    public static bool DecompressFile(string sDir, GZipStream zipStream, ProgressDelegate progress)
    {
        //Decompress file name
        byte[] bytes = new byte[sizeof(int)];
        int nRead = zipStream.ReadAtLeast(bytes, sizeof(int), false);
        if (nRead < sizeof(int))
            return false;

        int nLength = BitConverter.ToInt32(bytes, 0);
        bytes = new byte[sizeof(char)];
        var sb = new System.Text.StringBuilder();
        for (int i = 0; i < nLength; ++i)
        {
            zipStream.ReadExactly(bytes, 0, sizeof(char));
            char c = BitConverter.ToChar(bytes, 0);
            sb.Append(c);
        }
        string sFileName = sb.ToString();
        if (progress != null)
            progress(sFileName);

        //Decompress file content
        bytes = new byte[sizeof(int)];
        zipStream.ReadExactly(bytes, 0, sizeof(int));
        nLength = BitConverter.ToInt32(bytes, 0);

        bytes = new byte[nLength];
        int nTotal = 0;
        while (nTotal < bytes.Length)
        {
            int nChunk = zipStream.Read(bytes, nTotal, bytes.Length - nTotal);
            if (nChunk <= 0)
                break;
            nTotal += nChunk;
        }

        string sFilePath = Path.Combine(sDir, sFileName);
        if (!IsInsideDirectory(sDir, sFilePath))
            return true;

        string sFinalDir = Path.GetDirectoryName(sFilePath);
        if (!Directory.Exists(sFinalDir))
            Directory.CreateDirectory(sFinalDir);

        using (var outFile = new FileStream(sFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            outFile.Write(bytes, 0, nLength);
        }
        return true;
    } //DecompressFile

    private static bool IsInsideDirectory(string sDir, string sFilePath)
    {
        string sBase = Path.GetFullPath(string.IsNullOrEmpty(sDir) ? "." : sDir);
        if (!sBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            sBase += Path.DirectorySeparatorChar;
        return Path.GetFullPath(sFilePath).StartsWith(sBase, StringComparison.OrdinalIgnoreCase);
    }


    /// <summary>
    /// Compresses all the files in the given directory including those in subdirectories
    /// </summary>
    public static void CompressDirectory(string sInDir, string sOutFile, ProgressDelegate
    progress = null)
    {
        string[] sFilePaths = Directory.GetFiles(sInDir, "*.*", SearchOption.AllDirectories);
        int nDirLen = sInDir[sInDir.Length - 1] == Path.DirectorySeparatorChar ? sInDir.Length : sInDir.Length + 1;
        using (var outFile = new FileStream(sOutFile, FileMode.Create, FileAccess.Write, FileShare.None))
        using (var str = new GZipStream(outFile, CompressionMode.Compress))
            foreach (string sFilePath in sFilePaths)
            {
                //Makes the name in zip based on the folder
                string sRelativePath = sFilePath.Substring(nDirLen);
                if (progress != null)
                    progress(sRelativePath);

                ZipScript.CompressFile(sInDir, sRelativePath, str);
            }
    } //CompressDirectory

    /// <summary>
    /// Decompresses the give archive into the specified directory.
    /// </summary>
    public static void DecompressToDirectory(string sCompressedFile, string sDir, ProgressDelegate
    progress = null)
    {
        using (FileStream infile = new FileStream(sCompressedFile, FileMode.Open, FileAccess.Read, FileShare.None))
        using (var zipStream = new GZipStream(infile, CompressionMode.Decompress, true))
            while (ZipScript.DecompressFile(sDir, zipStream, progress)) ;
    } //DecompressToDirectory

}
