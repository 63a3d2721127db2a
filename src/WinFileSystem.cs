/*
 * Implements IFileSystem on the local disk, with every path rooted under Platform.GetSaveFolder()
 * through MakeFullPath. MakeFullPath throws when a path resolves outside that folder, so every
 * public operation rejects escaping paths before touching the disk.
 */
using System;
using System.IO;
using UnityEngine;

public class WinFileSystem : IFileSystem
{
    bool IFileSystem.DoesFileExist(string localPath)
    {
        string rootedPath = MakeFullPath( localPath );

        return File.Exists(rootedPath);
    }

    public Stream OpenReadStream(string localPath)
    {
        string rootedPath = MakeFullPath( localPath );

        return File.OpenRead(rootedPath);
    }

    public Stream OpenWriteStream(string localPath)
    {
        string rootedPath = MakeFullPath( localPath );

        var folder = Path.GetDirectoryName(rootedPath);

        // Missing parent folders are created, so a nested path such as "saves/a/b.dat" can be
        // written on first use.
        Directory.CreateDirectory(folder);

        // File.Create truncates any existing file.
        return File.Create(rootedPath);
    }

    public string[] GetFiles(string fileSpec)
    {
	string localDirectory = Path.GetDirectoryName(fileSpec);
	string fileName = Path.GetFileName(fileSpec);
	string rootedDirectory = MakeFullPath( localDirectory );

	Debug.Log (rootedDirectory);
	Debug.Log (fileName);

	if (Directory.Exists (rootedDirectory)) {
	    // The returned paths are full disk paths, not relative ones.
	    return Directory.GetFiles(rootedDirectory, fileName);
	}

	// A missing folder yields an empty array rather than an exception.
	return new string[0];
    }

    public void DeleteFile(string localPath)
    {
	string rootedPath = MakeFullPath( localPath );

	// Deleting a missing file does nothing, and an IOException during delete is logged instead of
	// thrown.
	if (File.Exists(rootedPath) == false) {
	    return;
	}

	try
	{
	    File.Delete(rootedPath);
	}
	catch(IOException e)
	{
	    Debug.Log( e.ToString() );
	}
    }

    private string MakeFullPath(string localPath)
    {
        string absolutePath = Platform.GetSaveFolder();
        string rootedFilename = Path.Combine(absolutePath, localPath);
        
        // GetFullPath resolves ".." before the prefix check, so "../x" becomes a path outside the
        // save folder and throws.
        rootedFilename = Path.GetFullPath(rootedFilename);
        if (rootedFilename.StartsWith(absolutePath) == false)
        {
            throw new ArgumentException("Relative pathing (.. or /) outside of the game's storage area is not allowed.");
        }
        return rootedFilename;
    }
}
