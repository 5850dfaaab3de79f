/*
 * Protobuf score entry holding a name, a hero id and a score under tags 1 to 3.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class EndlessScore : PBMessageBase
    {
        [ProtoMember(1)]
        public string name = "";

        [ProtoMember(2)]
        public int heroId;

        [ProtoMember(3)]
        public int score;
    }
}
