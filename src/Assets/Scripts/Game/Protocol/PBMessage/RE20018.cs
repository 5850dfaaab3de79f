/*
 * Protobuf-net contract with one bool, iSuccess, at tag 1; absent reads as false.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE20018 : PBMessageBase
    {
        [ProtoMember(1)]
        public bool iSuccess;
    }
}
