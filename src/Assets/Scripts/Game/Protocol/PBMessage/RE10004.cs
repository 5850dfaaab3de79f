/*
 * Protobuf-net contract: remainingTime (long) at tag 1 and chapterID (int) at tag 2.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE10004 : PBMessageBase
    {
        [ProtoMember(1)]
        public long remainingTime;

        [ProtoMember(2)]
        public int chapterID;
    }
}
