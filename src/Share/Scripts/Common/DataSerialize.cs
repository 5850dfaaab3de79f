/*
 * Saves objects of any type to files and loads them back, using one of three formats that share a
 * base class; the binary format can also save to and load from byte arrays. DataSerialize supplies
 * virtual defaults that do nothing and a file-exists check. SoapSerialize, XmlSerialize and
 * BinarySerizlized override the file methods, and only the binary one overrides the memory
 * methods. Each factory class returns a new instance of one format through ISerializeFactory, so a
 * caller picks the format by picking the factory. Every Deserialize returns default(T) when the
 * file does not exist.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;


/// <summary>
/// The base versions write nothing and read default(T), so a format that does not override a method
/// gives null or default for it.
/// </summary>
public class DataSerialize
{
    public virtual void Serialize<T>(string filePath, T data)
    {

    }
    /// <summary>
    /// Formats that do not override this hand back a null array.
    /// </summary>
    public virtual void SerializeToMemory<T>(T data, out byte[] recordData)
    {
        recordData = null;
    }
    public virtual T Deserialize<T>(string filePath)
    {
        return default(T);
    }
    public virtual T DeserializeFromMemory<T>(byte[] data)
    {
        return default(T);
    }
    public bool FileExists(string filePath)
    {
        return File.Exists(filePath);
    }
}
public class SoapSerialize : DataSerialize
{
    public override void Serialize<T>(string filePath, T data)
    {        
        // FileMode.Create overwrites any existing file at filePath.
        using (FileStream ms = new FileStream(filePath, FileMode.Create))
        {
            SoapFormatter bf = new SoapFormatter();
            bf.Serialize(ms, data);

        }
    }

    public override T Deserialize<T>(string filePath)
    {
        if(!FileExists(filePath))
            return default(T);
        using (FileStream fs = new FileStream(filePath, FileMode.Open))
        {
            SoapFormatter bf = new SoapFormatter();
            // The cast throws InvalidCastException if the file holds an object of another type.
            T obj = (T)bf.Deserialize(fs);
            if (obj != null)
                return obj;
        }
        return default(T);
    }
}

public class XmlSerialize : DataSerialize
{
    public override void Serialize<T>(string filePath, T data)
    {
        using (XmlTextWriter xmlWriter = new XmlTextWriter(filePath, null))
        {
            // The root type comes from the runtime type of data, so data must not be null here;
            // Deserialize reads with typeof(T) instead.
            XmlSerializer xs = new XmlSerializer(data.GetType());
            xs.Serialize(xmlWriter, data);//将对象序列化输出到文件
        }
    }
    public override T Deserialize<T>(string filePath)
    {
        // 读取文件的方法              
        if(!FileExists(filePath))
            return default(T);

        using (XmlTextReader xmlReader = new XmlTextReader(filePath))
        {
            // With no resolver, the reader does not fetch external DTDs or entities that the file
            // refers to.
            xmlReader.XmlResolver = null;
            XmlSerializer xs = new XmlSerializer(typeof(T));
            T readObject = (T)xs.Deserialize(xmlReader);//Xml文件转化为对象  
            if (readObject != null)
                return readObject;
        }

        return default(T);
    }
}
public class BinarySerizlized : DataSerialize
{
    public BinarySerizlized()
    {
    }
    public override void Serialize<T>(string filePath, T data)
    {       
        using (FileStream ms = new FileStream(filePath, FileMode.Create))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, data);

        }
    }
    /// <summary>
    /// The bytes handed back are the whole stream contents, taken from ms.ToArray after
    /// serializing.
    /// </summary>
    public override void SerializeToMemory<T>(T data, out byte[] recordData)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, data);
            recordData = new byte[ms.Length];
            ms.Read(recordData, 0, (int)ms.Length);
            recordData = ms.ToArray();
        }
    }

    public override T Deserialize<T>(string filePath)
    {
        if(!FileExists(filePath))
            return default(T);
        using (FileStream fs = new FileStream(filePath, FileMode.Open))
        {
            BinaryFormatter bf = new BinaryFormatter();
            T obj = (T)bf.Deserialize(fs);
            if (obj != null)
                return obj;
        }
        return default(T);
    }
    public override T DeserializeFromMemory<T>(byte[] bytes)
    {
        // bytes must hold one object written by BinaryFormatter, such as the output of
        // SerializeToMemory.
        using (MemoryStream ms = new MemoryStream(bytes))
        {
            BinaryFormatter bf = new BinaryFormatter();
            T obj = (T)bf.Deserialize(ms);
            if (obj != null)
                return obj;
        }
        return default(T);

    }
}

/// <summary>
/// Each factory builds a new serializer on every call and keeps no instance.
/// </summary>
public class SoapSerializeFactory : ISerializeFactory
{
    public DataSerialize CreateSerialize()
    {
        return new SoapSerialize();
    }
}

public class XmlSerializeFactory : ISerializeFactory
{
    public DataSerialize CreateSerialize()
    {
        return new XmlSerialize();
    }
}

public class BinarySerializeFactory : ISerializeFactory
{
    public DataSerialize CreateSerialize()
    {
        return new BinarySerizlized();
    }
}
