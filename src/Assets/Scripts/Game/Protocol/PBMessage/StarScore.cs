/*
 * Protobuf-net contract of a name and an int score, used in RE22010 and RT22003.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class StarScore : PBMessageBase
    {
        [ProtoMember(1)]
        public string name = "";

        [ProtoMember(2)]
        public int score;
    }
}
