// Stand-in for the Facebook SDK: no Facebook app or account on this device, so nothing logs in
using System;

namespace Facebook
{
    public class FBResult
    {
        public string Error;
        public string UserId;
        public string UserName;
        public string Text;
    }

    public static class FB
    {
        const string NOT_LOGGED_IN = "not logged in";

        public static string AccessToken { get; private set; }

        public static bool IsLoggedIn
        {
            get { return !string.IsNullOrEmpty(AccessToken); }
        }

        public static void LogIn(Action<FBResult> callback)
        {
            callback(new FBResult { Error = "no Facebook account on this device" });
        }

        public static void LogOut()
        {
            AccessToken = null;
        }

        // graph request, e.g. "me/friends"; answered with the ids or count in Text
        public static void API(string query, Action<FBResult> callback)
        {
            callback(Answer());
        }

        public static void ShareLink(string url, Action<FBResult> callback)
        {
            callback(Answer());
        }

        public static void SharePhoto(string path, Action<FBResult> callback)
        {
            callback(Answer());
        }

        // app invite; answered with the number of friends invited in Text
        public static void AppRequest(string message, Action<FBResult> callback)
        {
            callback(Answer());
        }

        static FBResult Answer()
        {
            return new FBResult { Error = IsLoggedIn ? null : NOT_LOGGED_IN };
        }
    }
}
