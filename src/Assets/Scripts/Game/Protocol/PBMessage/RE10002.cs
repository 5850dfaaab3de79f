/*
 * Protobuf-net contract with one long field, sysTime, at tag 1.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE10002 : PBMessageBase
    {
        [ProtoMember(1)]
        public long sysTime;
    }
}
