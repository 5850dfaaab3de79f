using System.IO;

/// <summary>
/// PB序列化类与MemoryStream类
/// </summary>
public class PBMessageUtility
{
    private static PBMessageUtility _instance = null;
    public static PBMessageSerializer Serializer;

    /// <summary>
    /// The static Serializer is only created with the first instance, so call Instance() before
    /// serializing or deserializing.
    /// </summary>
    public static PBMessageUtility Instance()
    {
        if (_instance == null)
        {
            _instance = new PBMessageUtility();
            Serializer = new PBMessageSerializer();
        }

        return _instance;
    }

    /// <summary>
    /// 序列化PB协议包
    /// </summary>
    /// <typeparam name="T">协议类型</typeparam>
    /// <param name="obj">需要序列化的协议</param>
    /// <param name="data">out值，序列化后的协议包</param>
    public void Serialize<T>(T obj, out byte[] data)
    {
        //write data into stream than copy to byte[]
        using (MemoryStream stream = new MemoryStream())
        {
            Serializer.Serialize(stream, obj);
            // Rewinds so Read copies from the start; the cast assumes the message fits in an int.
            stream.Position = 0;
            int length = (int)stream.Length;

            data = new byte[length];
            stream.Read(data, 0, length);
        }
    }

    /// <summary>
    /// 序列化PB协议包
    /// </summary>
    /// <typeparam name="T">协议类型</typeparam>
    /// <param name="obj">需要序列化的协议</param>
    /// <returns>序列化后的协议包</returns>
    public byte[] Serialize<T>(T obj)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            Serializer.Serialize(stream, obj);
            stream.Position = 0;
            int length = (int)stream.Length;

            byte[] data = new byte[length];
            stream.Read(data, 0, length);

            return data;
        }
    }

    /// <summary>
    /// 反序列化PB协议包
    /// </summary>
    /// <typeparam name="T">协议类型</typeparam>
    /// <param name="data">序列化后的协议包</param>
    /// <returns>返回的协议</returns>
    public T DeSerialize<T>(byte[] data) where T : class
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            // as T yields null, rather than throwing, when the decoded object is not a T.
            return Serializer.Deserialize(stream, null, typeof(T)) as T;
        }
    }

    /// <summary>
    /// 反序列化PB协议包
    /// </summary>
    /// <typeparam name="T">协议类型</typeparam>
    /// <param name="stream">消息缓存</param>
    /// <param name="length">需要反序列化的协议长度</param>
    /// <returns>反序列后的协议</returns>
    public T DeSerialize<T>(Stream stream, int length) where T : class
    {
        //bind byte[] to MemoryStream and call deserialize
        int readLength;
        byte[] data = new byte[length];
        // length must be this message's size, so the source stream is left at the start of the
        // next message.
        readLength = stream.Read(data, 0, length);

        using (MemoryStream memStream = new MemoryStream(data))
        {
            return Serializer.Deserialize(memStream, null, typeof(T)) as T;
        }
    }
}
