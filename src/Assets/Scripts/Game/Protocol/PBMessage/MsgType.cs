/*
 * Numeric message ids for the http layer, grouped by the thousand by feature area: system info,
 * records and mail, trials, rankings, friends, record deletion and data logging. Some members are
 * aliases that reuse another member's number.
 */
namespace PBMessage
{
    /// <summary>
    /// Message ids sent in the "opcode" header: the number of the request class RTnnnnn (its answer is RE nnnnn+1)
    /// </summary>
    public enum MsgType
    {
        OnlineSystemInfo = 10001,
        SpecialTimeCottage = 10003,
        /// <summary>
        /// An alias shares its number with the member above it, so both names send the same
        /// message. ToString on such a value may return either name, so compare values and not
        /// names.
        /// </summary>
        ActivityListReq = SpecialTimeCottage,
        ShopDiscount = 10005,
        RedeemCode = 10007,
        CS_RedeemCode = RedeemCode,

        RQST_UPLOAD_RECORD = 20001,
        RQST_BINDING_FACEBOOK = 20003,
        ReadRecordWithFacebook = 20005,
        ReadRecordWithDeviceId = 20007,
        ReportReadRecordversionMsg = ReadRecordWithDeviceId,
        RQST_ACTIVATE_VIPSUBSCRIPTION = 20009,
        ActiviteVipSubscription = RQST_ACTIVATE_VIPSUBSCRIPTION,
        RQST_CHECK_VIPSUBSCRIPTION = 20011,
        CheckVipSubscription = RQST_CHECK_VIPSUBSCRIPTION,
        MailSend = 20013,
        SendMail = MailSend,
        MailGet = 20015,
        MailDelete = 20017,
        DeleteMail = MailDelete,
        SignUp = 20101,
        MsgC2SSignUp = SignUp,

        RQST_ACTIVATE_TRAIL = 21001,
        RQST_CHECK_TRAIL = 21003,

        RankPostEndlessLevelScore = 22001,
        Http_PostEndlessLevelScore = RankPostEndlessLevelScore,
        RankPostStars = 22003,
        Http_PostStarScore = RankPostStars,
        RankPostHeroes = 22005,
        Http_PostHeroScore = RankPostHeroes,
        RankGetHighestScore = 22007,
        Http_GetEndlessLevelScore = RankGetHighestScore,
        RankGetStars = 22009,
        Http_GetStarScore = RankGetStars,
        RankGetHeroes = 22011,
        Http_GetHeroData = RankGetHeroes,

        /// <summary>
        /// FriendManager sends these three ids, with the friend id as the argument for asking for
        /// and sending help.
        /// </summary>
        RQST_FRIEND_GETDATA = 23001,
        RQST_FRIEND_ASKFORHELP = 23003,
        RQST_FRIEND_HELP = 23005,

        RQST_DELETE_GAME_RECORD = 30001,

        RQST_COLLECTION_USERDATA = 50001,
        BDCLogUserDataRequest = RQST_COLLECTION_USERDATA,
        RQST_LOG_PAYMENT = 50003,
    }
}
