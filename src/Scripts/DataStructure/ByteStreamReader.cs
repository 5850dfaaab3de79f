/*
 * Reads little-endian values back from a byte array in the order ByteStreamWriter wrote them:
 * ints, shorts, floats, and strings prefixed by a 4-byte UTF-8 byte count. Dispose closes the
 * reader together with its memory stream.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Binary data stream reader, the counterpart of ByteStreamWriter
/// </summary>
public class ByteStreamReader : IDisposable
{
    private BinaryReader mReader;

    public ByteStreamReader(byte[] data)
    {
        mReader = new BinaryReader(new MemoryStream(data));
    }

    public int ReadInt()
    {
        return mReader.ReadInt32();
    }

    public short ReadShort()
    {
        return mReader.ReadInt16();
    }

    public float ReadFloat()
    {
        return mReader.ReadSingle();
    }

    public string ReadUTF8WithLength()
    {
        // Past the end, ReadInt32 throws EndOfStreamException, while ReadBytes returns fewer
        // bytes, so a cut string decodes from whatever bytes are left.
        int length = mReader.ReadInt32();
        return Encoding.UTF8.GetString(mReader.ReadBytes(length));
    }

    public void Dispose()
    {
        mReader.Close();
    }
}
