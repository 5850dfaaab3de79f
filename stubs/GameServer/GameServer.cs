// Stands in for the game's HTTP server and its CDN: one POST endpoint (protobuf by "opcode" header), CDN files by GET, 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using PBMessage;

public class GameServer
{
    HttpListener listener;
    public readonly string CdnFolder;
    readonly Dictionary<string, string> playerOfDevice = new Dictionary<string, string>();
    readonly Dictionary<string, RT20001> records = new Dictionary<string, RT20001>();
    readonly Dictionary<string, string> accountOfPlayer = new Dictionary<string, string>();
    readonly Dictionary<string, string> names = new Dictionary<string, string>();
    readonly Dictionary<string, StarScore> stars = new Dictionary<string, StarScore>();
    readonly Dictionary<string, HeroScore> heroes = new Dictionary<string, HeroScore>();
    readonly Dictionary<string, EndlessScore> endless = new Dictionary<string, EndlessScore>();
    readonly List<Mail> mails = new List<Mail>();
    readonly Dictionary<string, RT50001> userData = new Dictionary<string, RT50001>();
    readonly HashSet<string> asked = new HashSet<string>(), helped = new HashSet<string>();
    int lastId;
    // The operator's running event (GAME_SERVER_EVENT) and shop discounts (GAME_SERVER_DISCOUNTS), with their end times
    readonly string[] eventSetting = Setting("GAME_SERVER_EVENT"), discountSetting = Setting("GAME_SERVER_DISCOUNTS");
    readonly DateTime eventEnd, discountEnd;

    GameServer(string cdnFolder)
    {
        CdnFolder = Path.GetFullPath(cdnFolder);
        eventEnd = DateTime.UtcNow.AddSeconds(eventSetting.Length > 0 ? int.Parse(eventSetting[0]) : 0);
        discountEnd = DateTime.UtcNow.AddSeconds(discountSetting.Length > 0 ? int.Parse(discountSetting[0]) : 0);
    }

    // "<seconds left>,<values>..." from an environment variable; none when unset
    static string[] Setting(string name)
    {
        return (Environment.GetEnvironmentVariable(name) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }

    // Milliseconds until the end, 0 once past
    static long Left(DateTime end)
    {
        return Math.Max(0, (long)(end - DateTime.UtcNow).TotalMilliseconds);
    }

    public int Port { get; private set; }

    public static GameServer Start(int port, string cdnFolder = null)
    {
        GameServer server = new GameServer(cdnFolder ?? DefaultCdnFolder());
        server.Port = port;
        PBMessageUtility.Instance();
        server.listener = new HttpListener();
        server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.listener.Start();
        new Thread(server.Serve) { IsBackground = true }.Start();
        return server;
    }

    public void Stop()
    {
        listener.Close();
    }

    // The shipped src/Assets/StreamingAssets/Android/AssetBundles (src/Assets as the engine stand-in finds it)
    public static string DefaultCdnFolder()
    {
        return Path.Combine(UnityEngine.EngineHost.AssetsPath, "StreamingAssets", "Android", "AssetBundles");
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            try { Answer(context); }
            catch (Exception e)
            {
                Console.WriteLine("game server: " + e.Message);
                try { context.Response.StatusCode = 500; context.Response.Close(); }
                catch (Exception) { return; }    // stopped while answering: the response is gone
            }
        }
    }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        int status = 200;
        byte[] body;
        if (request.HttpMethod == "GET")
        {
            body = CdnFile(request.Url.AbsolutePath);
            if (body == null) { status = 404; body = new byte[0]; }
        }
        else
        {
            MemoryStream input = new MemoryStream();
            request.InputStream.CopyTo(input);
            object answer = Handle((MsgType)int.Parse(request.Headers["opcode"] ?? "0"), request.Headers["playerId"] ?? "", input.ToArray());
            body = answer == null ? new byte[0] : PBMessageUtility.Instance().Serialize(answer);
        }
        context.Response.StatusCode = status;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    // The CDN: "<anything>/AssetBundles/<file>" is served from the CDN folder
    byte[] CdnFile(string path)
    {
        int index = path.IndexOf("/AssetBundles/");
        if (index < 0) return null;
        string file = Path.GetFullPath(Path.Combine(CdnFolder, Uri.UnescapeDataString(path.Substring(index + "/AssetBundles/".Length))));
        return file.StartsWith(CdnFolder) && File.Exists(file) ? File.ReadAllBytes(file) : null;
    }

    static T Read<T>(byte[] data) where T : class
    {
        return PBMessageUtility.Instance().DeSerialize<T>(data);
    }

    object Handle(MsgType type, string playerId, byte[] data)
    {
        switch (type)
        {
            case MsgType.OnlineSystemInfo:
                return new RE10002 { sysTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            case MsgType.SpecialTimeCottage:
                RE10004 running = new RE10004 { remainingTime = Left(eventEnd) };
                if (running.remainingTime > 0) running.chapterID = int.Parse(eventSetting[1]);
                return running;
            case MsgType.ShopDiscount:
                RE10006 discount = new RE10006 { remainingTime = Left(discountEnd) };
                if (discount.remainingTime > 0)
                {
                    discount.goods.AddRange(discountSetting.Skip(1).Select(g => new Goods { id = int.Parse(g.Split(':')[0]), disPerc = int.Parse(g.Split(':')[1]) }));
                }
                return discount;
            case MsgType.RedeemCode:
                return new RE10008 { addCoin = 0 };
            case MsgType.RQST_UPLOAD_RECORD:
                if (!records.ContainsKey(playerId)) return new RE20002 { iSuccess = false };
                RT20001 upload = Read<RT20001>(data);
                if (upload.recordVersion >= records[playerId].recordVersion) records[playerId] = upload;    // uploads may arrive out of order
                return new RE20002 { iSuccess = true };
            case MsgType.RQST_BINDING_FACEBOOK:
                RT20003 binding = Read<RT20003>(data);
                Know(playerId, binding.account, binding.name);
                return new RE20004 { iSuccess = true };
            case MsgType.ReadRecordWithFacebook:
                RT20005 readFacebook = Read<RT20005>(data);
                Know(playerId, readFacebook.account, null);
                return new RE20006();
            case MsgType.ReadRecordWithDeviceId:
                RT20007 read = Read<RT20007>(data);
                RE20008 known = new RE20008();
                string player;
                if (playerOfDevice.TryGetValue(read.deviceId, out player))
                {
                    known.playerId = player;
                    RT20001 record = records[player];
                    if (record.recordVersion > read.recordVersion)    // newer than the device's own save
                    {
                        known.gameRecord = record.gameRecord;
                        known.recordVersion = record.recordVersion;
                    }
                }
                return known;
            case MsgType.SignUp:
                RT20101 signUp = Read<RT20101>(data);
                string signedUp;
                if (!playerOfDevice.TryGetValue(signUp.deviceId, out signedUp))
                {
                    signedUp = playerOfDevice[signUp.deviceId] = (++lastId).ToString();
                    records[signedUp] = new RT20001 { gameRecord = signUp.gameRecord, recordVersion = signUp.recordVersion };
                }
                return new RE20102 { playerId = signedUp };
            case MsgType.RQST_ACTIVATE_VIPSUBSCRIPTION:
                return new RE20010 { iSuccess = false };
            case MsgType.RQST_CHECK_VIPSUBSCRIPTION:
                return new RE20012 { vipType = 0, remainingTime = 0 };
            case MsgType.MailSend:
                Mail mail = Read<RT20013>(data).mail ?? new Mail();
                mail.fromAccount = new AccountInfo { account = Know(playerId, mail.fromAccount, mail.fromName) };
                if (mail.type == 0) mail.type = (int)MailType.Friend;
                Post(mail);
                return new RE20014 { iSuccess = true };
            case MsgType.MailGet:
                RE20016 got = new RE20016();
                got.mail.AddRange(mails.Where(m => m.toAccount != null && (m.toAccount.account == playerId || m.toAccount.account == Account(playerId))));
                return got;
            case MsgType.MailDelete:
                string mailId = Read<RT20017>(data).mailId;
                return new RE20018 { iSuccess = mails.RemoveAll(m => m.mailId == mailId) > 0 };
            case MsgType.RankPostEndlessLevelScore:
                RT22001 postEndless = Read<RT22001>(data);
                string me = Know(playerId, postEndless.accountInfo, postEndless.endless.name);
                EndlessScore best;
                if (!endless.TryGetValue(me, out best) || best.score < postEndless.endless.score) endless[me] = postEndless.endless;
                return new RE22002 { iSuccess = true };
            case MsgType.RankPostStars:
                RT22003 postStars = Read<RT22003>(data);
                stars[Know(playerId, postStars.accountInfo, postStars.star.name)] = postStars.star;
                return new RE22004 { iSuccess = true };
            case MsgType.RankPostHeroes:
                RT22005 postHeroes = Read<RT22005>(data);
                heroes[Know(playerId, postHeroes.accountInfo, postHeroes.heroScore.name)] = postHeroes.heroScore;
                return new RE22006 { iSuccess = true };
            case MsgType.RankGetHighestScore:
                RT22007 getEndless = Read<RT22007>(data);
                RE22008 endlessRank = new RE22008 { type = getEndless.type };
                endlessRank.myRank = Rank(endless, s => s.score, Know(playerId, getEndless.accountInfo, null), getEndless.type, getEndless.account, endlessRank.top20);
                return endlessRank;
            case MsgType.RankGetStars:
                RT22009 getStars = Read<RT22009>(data);
                RE22010 starRank = new RE22010 { type = getStars.type };
                starRank.myRank = Rank(stars, s => s.score, Know(playerId, getStars.accountInfo, null), getStars.type, getStars.account, starRank.top20);
                return starRank;
            case MsgType.RankGetHeroes:
                RT22011 getHeroes = Read<RT22011>(data);
                RE22012 heroRank = new RE22012 { type = getHeroes.type };
                heroRank.myRank = Rank(heroes, s => s.heroId.Count, Know(playerId, getHeroes.accountInfo, null), getHeroes.type, getHeroes.account, heroRank.top20);
                return heroRank;
            case MsgType.RQST_FRIEND_GETDATA:
                string self = Know(playerId, Read<RT23001>(data).accountInfo, null);
                RE23002 friends = new RE23002();
                foreach (string account in names.Keys.Where(a => a != self))
                {
                    friends.friends.Add(new FriendInfo { id = account, name = names[account], accountType = 1,
                        resStatus = asked.Contains(self + "|" + account) ? 1 : 0, helpStatus = helped.Contains(self + "|" + account) ? 1 : 0 });
                }
                return friends;
            case MsgType.RQST_FRIEND_ASKFORHELP:
                RT23003 ask = Read<RT23003>(data);
                return new RE23004 { iSuccess = FriendMail(playerId, ask.accountInfo, ask.friend, 1, asked) };
            case MsgType.RQST_FRIEND_HELP:
                RT23005 help = Read<RT23005>(data);
                return new RE23006 { iSuccess = FriendMail(playerId, help.accountInfo, help.friend, 2, helped) };
            case MsgType.RQST_DELETE_GAME_RECORD:
                return new RE30002 { iSuccess = true };
            case MsgType.RQST_COLLECTION_USERDATA:
                userData[playerId] = Read<RT50001>(data);
                return null;
            case MsgType.RQST_ACTIVATE_TRAIL:
            case MsgType.RQST_CHECK_TRAIL:
            case MsgType.RQST_LOG_PAYMENT:
                return null;
        }
        throw new InvalidDataException("unknown opcode " + (int)type);
    }

    // The latest user-data report (phy, coin, items, revives) a player's game sent, or null
    public RT50001 UserDataOf(string playerId)
    {
        RT50001 report;
        return userData.TryGetValue(playerId, out report) ? report : null;
    }

    string Account(string playerId)
    {
        string account;
        return accountOfPlayer.TryGetValue(playerId, out account) ? account : playerId;
    }

    // Learns the player's account (and name) from a request and returns the account the request speaks for
    string Know(string playerId, AccountInfo info, string name)
    {
        return Know(playerId, info == null ? null : info.account, name);
    }

    string Know(string playerId, string account, string name)
    {
        if (string.IsNullOrEmpty(account)) return Account(playerId);
        if (playerId != "") accountOfPlayer[playerId] = account;
        if (!string.IsNullOrEmpty(name) || !names.ContainsKey(account)) names[account] = string.IsNullOrEmpty(name) ? account : name;
        return account;
    }

    void Post(Mail mail)
    {
        mail.mailId = (++lastId).ToString();
        if (string.IsNullOrEmpty(mail.fromName) && names.ContainsKey(mail.fromAccount.account)) mail.fromName = names[mail.fromAccount.account];
        mails.Add(mail);
    }

    // A power request (bType 1) or power gift (bType 2) from the player to a friend, once per friend
    bool FriendMail(string playerId, AccountInfo from, AccountInfo to, int bType, HashSet<string> done)
    {
        string me = Know(playerId, from, null);
        if (to == null || !done.Add(me + "|" + to.account)) return false;
        Post(new Mail { fromAccount = from ?? new AccountInfo { account = me }, toAccount = to, type = (int)MailType.Friend, bType = bType });
        return true;
    }

    // Type 1 = everyone, type 0 = the given friends and me; best first, top 20; my place or -1
    static long Rank<T>(Dictionary<string, T> scores, Func<T, int> value, string me, int type, List<string> friends, List<T> top20)
    {
        List<string> order = scores.Keys.Where(a => type != 0 || a == me || friends.Contains(a)).OrderByDescending(a => value(scores[a])).ToList();
        top20.AddRange(order.Take(20).Select(a => scores[a]));
        return order.IndexOf(me) < 0 ? -1 : order.IndexOf(me) + 1;
    }
}
