using UnityEngine;

/// <summary>
/// Names the PlayerPrefs keys that WebFileStream keeps its files under, and lists those files.
/// </summary>
public class WebFileSystem
{
    private const string root = "/WebFileSystem/";
    private const string fileListKey = root + ":files";

    public static string MakeFullPath(string localPath)
    {
        return root + localPath;
    }

    /// <summary>
    /// Records the path once in the list of stored files.
    /// </summary>
    public static void CreateFileSystemEntry(string fullPath)
    {
        string files = PlayerPrefs.GetString(fileListKey);
        if (("\n" + files + "\n").Contains("\n" + fullPath + "\n") == false)
        {
            PlayerPrefs.SetString(fileListKey, files.Length == 0 ? fullPath : files + "\n" + fullPath);
        }
    }
}
