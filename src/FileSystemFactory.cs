/// <summary>
/// Returns a new WinFileSystem as the IFileSystem on every call, so each caller gets its own
/// instance.
/// </summary>
public class FileSystemFactory
{
    public static IFileSystem GetFileSystem()
    {
        return new WinFileSystem();
    }
}
