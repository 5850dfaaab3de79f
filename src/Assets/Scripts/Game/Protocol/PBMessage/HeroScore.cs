/*
 * Protobuf entry that pairs a name with a repeated list of hero ids.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class HeroScore : PBMessageBase
    {
        [ProtoMember(1)]
        public string name = "";

        [ProtoMember(2)]
        public List<int> heroId = new List<int>();
    }
}
