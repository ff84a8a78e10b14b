using System;
using System.IO.Compression;

public static class Zip
{
    /// <summary>
    /// Extracts the zip into unzipPath, overwriting files there; false with the message in error on failure.
    /// </summary>
    public static bool UnZipFile(string zipPath, string unzipPath, out string error)
    {
        error = string.Empty;
        try
        {
            ZipFile.ExtractToDirectory(zipPath, unzipPath, true);
            return true;
        }
        catch (Exception ex)
        {
            error = ex.Message;
            return false;
        }
    }
}
