/*
 * Protobuf-net contract: type and myRank at tags 1–2, and a HeroScore list at tag 3 that stays
 * empty when absent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE22012 : PBMessageBase
    {
        [ProtoMember(1)]
        public int type;

        [ProtoMember(2)]
        public long myRank;

        [ProtoMember(3)]
        public List<HeroScore> top20 = new List<HeroScore>();
    }
}
