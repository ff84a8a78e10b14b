using System;
using System.IO;
using System.Security.Cryptography;

public static class FileManager
{
    public static void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }

    /// <summary>
    /// Lowercase hex MD5 of the bytes.
    /// </summary>
    public static string GetMD5String(byte[] bytes)
    {
        return Convert.ToHexStringLower(MD5.HashData(bytes));
    }

    public static void DeleteFile(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    /// <summary>
    /// Deletes the folder and everything in it.
    /// </summary>
    public static void DeleteDirectory(string path)
    {
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }
}
