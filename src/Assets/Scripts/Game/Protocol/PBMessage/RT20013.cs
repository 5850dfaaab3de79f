/*
 * Protobuf-net contract carrying one Mail object at tag 1, null when absent.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT20013 : PBMessageBase
    {
        [ProtoMember(1)]
        public Mail mail;
    }
}
