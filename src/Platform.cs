using UnityEngine;

public static class Platform
{
    /// <summary>
    /// The folder the game's files are saved under.
    /// </summary>
    public static string GetSaveFolder()
    {
        return Application.persistentDataPath;
    }
}
