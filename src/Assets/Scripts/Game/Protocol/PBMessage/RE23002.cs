/*
 * Protobuf-net contract holding a FriendInfo list at tag 1, empty when the field is absent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE23002 : PBMessageBase
    {
        [ProtoMember(1)]
        public List<FriendInfo> friends = new List<FriendInfo>();
    }
}
