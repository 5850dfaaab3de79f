/*
 * Builds a byte array in memory with a BinaryWriter: values are written little-endian in call
 * order. GetBuffer flushes and copies out everything written so far, so it can be called again
 * after more writes.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Binary data stream writer (templates' ToDataSteam, HttpClient)
/// </summary>
public class ByteStreamWriter : IDisposable
{
    private MemoryStream mStream;
    private BinaryWriter mWriter;

    public ByteStreamWriter()
    {
        mStream = new MemoryStream();
        mWriter = new BinaryWriter(mStream);
    }

    public void WriteInt(int value)
    {
        mWriter.Write(value);
    }

    public void WriteShort(short value)
    {
        mWriter.Write(value);
    }

    public void WriteFloat(float value)
    {
        mWriter.Write(value);
    }

    /// <summary>
    /// Writes the UTF8 byte count, then the bytes
    /// </summary>
    public void WriteUTF8WithLength(string value)
    {
        // Null is written as an empty string, a length of 0 with no bytes; "é" gives a length of 2
        // followed by two bytes.
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        mWriter.Write(bytes.Length);
        mWriter.Write(bytes);
    }

    public void WriteUTF8(string value)
    {
        // No length prefix is written, so a reader must get the byte count some other way.
        mWriter.Write(Encoding.UTF8.GetBytes(value));
    }

    public void WriteBytes(byte[] bytes)
    {
        mWriter.Write(bytes);
    }

    public byte[] GetBuffer()
    {
        mWriter.Flush();
        return mStream.ToArray();
    }

    public void Dispose()
    {
        // Closing the writer also closes the memory stream it wraps.
        mWriter.Close();
    }
}
