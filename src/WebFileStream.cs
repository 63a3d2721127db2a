/*
 * Implements a Stream whose file contents live in PlayerPrefs as a Base64 string, keyed by the
 * full path from WebFileSystem.MakeFullPath. The constructor loads or creates an in-memory
 * MemoryStream according to the FileMode. Reads, writes and seeks all act on that buffer. Writes
 * only mark it dirty. Flush encodes the whole buffer back into PlayerPrefs and registers the path
 * with WebFileSystem.CreateFileSystemEntry. Dispose flushes first, so data persists when the
 * stream is closed.
 */
using System.IO;
using UnityEngine;
using System;

public class WebFileStream : Stream
{
    private MemoryStream _backingStream;
    private bool _canRead;
    private bool _canWrite;
    /// <summary>
    /// Dirty means the buffer differs from what is stored, and Flush persists only when it is set.
    /// </summary>
    private bool _isDirty;
    private string _fullPath;
    
    public WebFileStream(string localPath, FileMode mode, FileAccess access)
    {
        // These flags come from the access bits, so ReadWrite sets both.
        _canRead = (access & FileAccess.Read) != 0;
        _canWrite = (access & FileAccess.Write) != 0;
        
        _fullPath = WebFileSystem.MakeFullPath(localPath);

        switch(mode)
        {
            case FileMode.CreateNew:
                // CreateNew fails when a value is already stored under the path.
                if (PlayerPrefs.HasKey(_fullPath))
                    throw new IOException("File already exists: " + _fullPath);
                _backingStream = new MemoryStream();
                _isDirty = true;
                break;
            // Create starts empty and dirty, so the first Flush overwrites any stored contents.
            case FileMode.Create:
                _backingStream = new MemoryStream();
                _isDirty = true;
                break;
            case FileMode.Open:
                if (!PlayerPrefs.HasKey(_fullPath))
                    throw new IOException("File does not exist: " + _fullPath);
                _backingStream = OpenReadStream(_fullPath);
                break;
            case FileMode.OpenOrCreate:
                if (PlayerPrefs.HasKey(_fullPath))
                {
                    _backingStream = OpenReadStream(_fullPath);
                }
                else
                {
                    _backingStream = new MemoryStream();
                    _isDirty = true;
                }
                break;
            case FileMode.Truncate:
                // Truncate disallows reading and flushes the empty buffer at once, but that write
                // happens only if write access was requested.
                _canRead = false;
                
                _backingStream = new MemoryStream();
                _isDirty = true;
                Flush();
                break;
            case FileMode.Append:
                // Append positions at the end of any stored data. It stays clean until something
                // is written, so an untouched append stream stores nothing.
                _canRead = false;

                if (PlayerPrefs.HasKey(_fullPath))
                {
                    _backingStream = OpenReadStream(_fullPath);
                    _backingStream.Seek(0, SeekOrigin.End);
                }
                else
                {
                    _backingStream = new MemoryStream();
                }
                break;
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        return _backingStream.Read(buffer, offset, count);
    }
    
    public override void Write(byte[] buffer, int offset, int count)
    {
        _backingStream.Write(buffer, offset, count);
        _isDirty = true;
    }
    
    public override int ReadByte()
    {
        return _backingStream.ReadByte();
    }
    
    public override void WriteByte(byte value)
    {
        _backingStream.WriteByte(value);
        _isDirty = true;
    }
    
    public override bool CanRead
    {
        get { return _canRead; }
    }
    
    public override bool CanSeek
    {
        get { return true; }
    }
    
    public override bool CanWrite
    {
        get { return _canWrite; }
    }

    protected override void Dispose(bool disposing)
    {
        // The flush must run before the buffer is disposed, because Flush reads from it.
        Flush();
        _backingStream.Dispose();
    }
    
    public override void Flush()
    {
        // Without write access, or with no changes, nothing is written to PlayerPrefs.
        if (_canWrite)
        {
            if (_isDirty)
            {
                // The whole buffer is read from the start, which leaves Position at Length after a
                // flush.
                _backingStream.Position = 0;
                var buffer = new byte[_backingStream.Length];
                _backingStream.Read(buffer, 0, (int)_backingStream.Length);
                // PlayerPrefs holds strings, so the bytes are Base64-encoded; 3 bytes become 4
                // characters.
                var encodedString = System.Convert.ToBase64String(buffer);
                PlayerPrefs.SetString(_fullPath, encodedString);

                WebFileSystem.CreateFileSystemEntry(_fullPath);
                
                _isDirty = false;
             }
        }
    }
    
    public override long Length
    {
        get { return _backingStream.Length; }
    }
    
    public override long Position
    {
        get { return _backingStream.Position; }
        set { _backingStream.Position = value; }
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return _backingStream.Seek(offset, origin);
    }
    
    public override void SetLength(long value)
    {
        _backingStream.SetLength(value);
        _isDirty = true;
    }
    
    private MemoryStream OpenReadStream(string path)
    {
        // This decodes the stored string and copies it into a new buffer rewound to 0, so reads
        // start at the beginning.
        var rawText = PlayerPrefs.GetString(path);
        var buffer = System.Convert.FromBase64String(rawText);
        var stream = new MemoryStream();
        stream.Write(buffer, 0, buffer.Length);
        stream.Seek(0, SeekOrigin.Begin);
        return stream;
    }
}
