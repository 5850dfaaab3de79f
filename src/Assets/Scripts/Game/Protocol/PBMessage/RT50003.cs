/*
 * Protobuf-net contract at tags 1–6 holding the same six values as PaymentData: orderId,
 * productId, a double amount, an int currency, addCoin and chargeStatus.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT50003 : PBMessageBase
    {
        [ProtoMember(1)]
        public string orderId = "";

        [ProtoMember(2)]
        public string productId = "";

        [ProtoMember(3)]
        public double amount;

        [ProtoMember(4)]
        public int currency;

        [ProtoMember(5)]
        public int addCoin;

        [ProtoMember(6)]
        public int chargeStatus;
    }
}
