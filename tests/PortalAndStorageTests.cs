/*
 * Covers the portal stats bridge and two kinds of storage: the file system from FileSystemFactory,
 * which works under the persistent data folder, and WebFileStream, which keeps file bytes in
 * PlayerPrefs. Portal calls are checked through Engine.page, the list of lines sent to the page.
 * Storage is checked by reading back what was written.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class PortalAndStorageTests : HostTest
{
    [Fact]
    public void ThePortalApiStartsFromTheSplashAndStatsGoToThePageOnceItHasLoaded()
    {
        Load("Splash");
        // The splash sends the init call as the first page line, and a stat submitted before the
        // API reports in adds no line.
        Assert.Contains("initAPI('KongregateInitializer', 'OnApiLoaded')", Engine.page[0]);
        Kongregate.Stats.Submit("Early", 1);
        Assert.Single(Engine.page);
        Load("StartMenu");
        // The loaded message carries the id, the name and the token separated by '|'.
        Assert.True(Engine.Send("KongregateInitializer", "OnApiLoaded", "7|Tester|token"));
        Assert.Equal(7, Kongregate.UserId);
        Assert.Equal("Tester", Kongregate.UserName);
        Assert.Equal("token", Kongregate.GameAuthToken);
        Kongregate.Stats.Submit("Score", 3);
        // SubmitNonZero with 0 sends nothing, so the last page line is still the Score call.
        Kongregate.Stats.SubmitNonZero("Zero", 0);
        Assert.Equal("call kongregate.stats.submit(Score, 3)", Engine.page[Engine.page.Count - 1]);
        // A sign-in whose id is not a number, here "guest", leaves UserId at 0 but still updates
        // the name.
        Engine.Send("KongregateInitializer", "OnKongregateUserSignedIn", "guest|Guest|none");
        Assert.Equal(0, Kongregate.UserId);
        Assert.Equal("Guest", Kongregate.UserName);
    }

    [Fact]
    public void SaveFilesLiveUnderTheSaveFolderOnly()
    {
        IFileSystem files = FileSystemFactory.GetFileSystem();
        using (Stream stream = files.OpenWriteStream("profiles/B.sav")) stream.WriteByte(42);
        Assert.True(files.DoesFileExist("profiles/B.sav"));
        using (Stream stream = files.OpenReadStream("profiles/B.sav")) Assert.Equal(42, stream.ReadByte());
        // GetFiles returns full paths under the persistent data folder, and a folder that does not
        // exist gives an empty result instead of an error.
        Assert.Equal(new[] { Path.Combine(Application.persistentDataPath, "profiles", "B.sav") }, files.GetFiles("profiles/*.sav"));
        Assert.Empty(files.GetFiles("missing/*.sav"));
        files.DeleteFile("profiles/B.sav");
        // Deleting a file that is already gone must not throw.
        files.DeleteFile("profiles/B.sav");
        Assert.False(files.DoesFileExist("profiles/B.sav"));
        // A relative path that climbs out with ".." is rejected with ArgumentException.
        Assert.Throws<ArgumentException>(() => files.OpenWriteStream("../outside.sav"));
    }

    static string Read(string path)
    {
        using (var stream = new WebFileStream(path, FileMode.Open, FileAccess.Read)) return new StreamReader(stream).ReadToEnd();
    }

    static void Write(string path, FileMode mode, string text)
    {
        using (var stream = new WebFileStream(path, mode, FileAccess.Write))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    [Fact]
    public void WebFilesKeepTheirBytesInPlayerPrefsInEachMode()
    {
        Assert.Throws<IOException>(() => Read("web.sav"));
        Write("web.sav", FileMode.CreateNew, "abc");
        // The stored value is the Base64 of the written bytes, kept under the key that
        // MakeFullPath builds.
        Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("abc")), PlayerPrefs.GetString(WebFileSystem.MakeFullPath("web.sav")));
        Assert.Throws<IOException>(() => Write("web.sav", FileMode.CreateNew, "x"));
        Write("web.sav", FileMode.Append, "def");
        Assert.Equal("abcdef", Read("web.sav"));
        // OpenOrCreate writes from offset 0 without truncating, so "XY" written over "abcdef"
        // gives "XYcdef".
        Write("web.sav", FileMode.OpenOrCreate, "XY");
        Assert.Equal("XYcdef", Read("web.sav"));
        Write("web.sav", FileMode.Create, "new");
        Assert.Equal("new", Read("web.sav"));
        // Opening with Truncate and writing nothing leaves the file present but empty.
        new WebFileStream("web.sav", FileMode.Truncate, FileAccess.Write).Dispose();
        Assert.Equal("", Read("web.sav"));
    }
}
