/*
 * Writes and reads string files in which each stored unit is a 4-byte integer XORed with an
 * optional mask. A null mask means the values are stored unchanged.
 */
using System.IO;
using System.Text;

public class BinaryHelper
{
    public static void WriteBinaryFile(string filePath, string str, int? bitMask)
    {
        FileStream fs = new FileStream(filePath, FileMode.Create);
        using (BinaryWriter binWriter = new BinaryWriter(fs))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            int len = bytes.Length;
            for(int i = 0; i < len; i++)
                binWriter.Write(bytes[i] ^ (bitMask != null ? bitMask.Value : 0));
        }
    }

    public static string ReadBinaryFile(string filePath, int? bitMask)
    {
        FileStream fs = new FileStream(filePath, FileMode.Open);
        using (BinaryReader binReader = new BinaryReader(fs))
        {
            StringBuilder sb = new StringBuilder();
            while (binReader.BaseStream.Position < binReader.BaseStream.Length)
            {
                char c = (char)(binReader.ReadInt32() ^ (bitMask != null ? bitMask.Value : 0));
                sb.Append(c);
            }
            return sb.ToString();
        }
    }

    public static string ReadBytes(byte[] bytes, int? bitMask)
    {
        int index = 0;
        int len = bytes.Length;
        int data = 0;

        StringBuilder sb = new StringBuilder();
        for (; index < len; index += 4)
        {
            // Rebuilds each little-endian Int32 from four bytes, matching the WriteBinaryFile
            // layout. The array length must be a multiple of four, or the indexing runs past the
            // end.
            data = bytes[index] | bytes[index + 1] << 8 | bytes[index + 2] << 16 | bytes[index + 3] << 24;
            sb.Append((char)(data ^ (bitMask != null ? bitMask.Value : 0)));
        }
        return sb.ToString();
    }
}
