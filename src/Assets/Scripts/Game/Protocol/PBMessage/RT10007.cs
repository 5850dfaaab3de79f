/*
 * Protobuf-net contract with one string field, redeemcode, at tag 1.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT10007 : PBMessageBase
    {
        [ProtoMember(1)]
        public string redeemcode = "";
    }
}
