/*
 * Abstracts file access by local path: read and write streams, existence checks, listing files
 * that match a spec, and deletion.
 */
using System.IO;

public interface IFileSystem
{
    Stream OpenReadStream(string localPath);

    Stream OpenWriteStream(string localPath);

    bool DoesFileExist(string localPath);

    string[] GetFiles(string fileSpec);

    void DeleteFile(string localPath);
}
