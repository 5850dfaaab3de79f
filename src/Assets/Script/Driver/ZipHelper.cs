using System.IO;
using Ionic.Zip;

/// <summary>
/// Password zip of a single file (the player save)
/// </summary>
public static class ZipHelper
{
    /// <summary>
    /// Zips srcFile into zipFile (they may be the same path) under the password
    /// </summary>
    public static void CreateZipFile(string srcFile, string zipFile, string password, bool overwrite)
    {
        if (!File.Exists(srcFile) || (!overwrite && srcFile != zipFile && File.Exists(zipFile)))
        {
            return;
        }
        byte[] data = File.ReadAllBytes(srcFile);
        using (ZipFile zip = new ZipFile())
        {
            zip.Password = password;
            zip.AddEntry(Path.GetFileName(srcFile), data);
            zip.Save(zipFile);
        }
    }

    /// <summary>
    /// Replaces the zip file by the file it holds; a file that is not a zip stays as it is
    /// </summary>
    public static void UnZipFile(string zipFile, string password)
    {
        if (!File.Exists(zipFile) || !ZipFile.IsZipFile(zipFile))
        {
            return;
        }
        MemoryStream stream = new MemoryStream();
        using (ZipFile zip = ZipFile.Read(zipFile))
        {
            zip.Password = password;
            zip[0].Extract(stream);
        }
        File.WriteAllBytes(zipFile, stream.ToArray());
    }
}
