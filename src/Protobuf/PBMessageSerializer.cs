using System;
using System.IO;
using ProtoBuf.Meta;

/// <summary>
/// Serializer of the PB messages: protobuf-net's runtime model, built from the [ProtoContract] classes of PBMessage
/// </summary>
public class PBMessageSerializer
{
    private static readonly RuntimeTypeModel Model = RuntimeTypeModel.Create();

    public void Serialize(Stream dest, object value)
    {
        Model.Serialize(dest, value);
    }

    public object Deserialize(Stream source, object value, Type type)
    {
        return Model.Deserialize(source, value, type);
    }
}
