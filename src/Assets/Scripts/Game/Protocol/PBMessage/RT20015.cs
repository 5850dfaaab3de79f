/*
 * Protobuf-net contract with no fields; it serializes to zero bytes.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT20015 : PBMessageBase
    {
    }
}
