// Stand-in for .NET Framework's SoapFormatter (absent on .NET): serializes an object graph through the real BinaryFormatter.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace System.Runtime.Serialization.Formatters.Soap
{
    public class SoapFormatter
    {
        public void Serialize(Stream serializationStream, object graph)
        {
            new BinaryFormatter().Serialize(serializationStream, graph);
        }

        public object Deserialize(Stream serializationStream)
        {
            return new BinaryFormatter().Deserialize(serializationStream);
        }
    }
}
