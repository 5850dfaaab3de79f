/*
 * Wraps the Facebook SDK for login, the friend list, the page like count, invites and sharing. A
 * successful login sets the game account, sends the binding and record-reading HTTP messages, then
 * starts the friend and like-count queries. It posts FBLogined at once, without waiting for those
 * queries. The like count is filled in only by OnLikeCount, which posts GotLikeCount. The invite
 * total is kept in PlayerPrefs, and every error-free share is recorded in the player data and
 * saved.
 */
using System.Collections.Generic;
using Facebook;
using PBMessage;
using UnityEngine;

public class FaceBookManager : SingletonMonoBehaviour<FaceBookManager>
{
    /// <summary>
    /// PlayerPrefs key of the invite total across sessions; Invite adds to it and GetInviteCount
    /// reads it.
    /// </summary>
    const string PREFS_KEY_INVITE_COUNT = "PREFS_KEY_FB_INVITE_COUNT";
    const string LIKE_COUNT_QUERY = "examplegamepage?fields=fan_count";

    /// <summary>
    /// Replaced as a whole by OnFriends, not merged, and emptied by Exit.
    /// </summary>
    public List<string> friendIds = new List<string>();

    public bool BindingFacebookSuccess;

    /// <summary>
    /// Stays 0, and likeDescribe stays null, until a like-count reply parses as an integer.
    /// </summary>
    private int likeCount;
    private string likeDescribe;

    public bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    public string GetToken()
    {
        return FB.AccessToken;
    }

    public void Login()
    {
        FB.LogIn(OnLogin);
    }

    void OnLogin(FBResult result)
    {
        // Either an error or a still-logged-out state stops here, before the account or any
        // message changes.
        if (!string.IsNullOrEmpty(result.Error) || !FB.IsLoggedIn)
        {
            Debug.Log("Facebook login failed:" + result.Error);
            return;
        }

        SingletonMonoBehaviour<AccountManager>.Instance.SetAccount(result.UserId, GameAccountType.Facebook, result.UserName);
        string accountType = ((int)GameAccountType.Facebook).ToString();
        HttpNetManager.Instance.GetHttpMessage<BindingFacebookMsg>(MsgType.RQST_BINDING_FACEBOOK).SendMessage(false, accountType, result.UserId, result.UserName);
        HttpNetManager.Instance.GetHttpMessage<ReadRecordWithFacebookMsg>(MsgType.ReadRecordWithFacebook)
            .SendMessage(true, accountType, result.UserId, DriverManager.GetSingleton().GetPlatform().ToString(), DriverManager.MobileDeviceId, GameDefine.VERSION_BUNDLE);

        // Both queries answer later, so FBLogined listeners cannot rely on friendIds or the like
        // count being filled yet.
        FB.API("me/friends", OnFriends);
        FB.API(LIKE_COUNT_QUERY, OnLikeCount);
        MessageDispatcher.PostMessage(RSMessageType.FBLogined);
    }

    void OnFriends(FBResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && !string.IsNullOrEmpty(result.Text))
        {
            // Splits the raw reply on commas, so "a,b" gives two ids. An error or empty reply
            // keeps the previous list.
            friendIds = new List<string>(result.Text.Split(','));
        }
    }

    void OnLikeCount(FBResult result)
    {
        // When there is no error but the text is not a number, TryParse still writes 0 into
        // likeCount, yet likeDescribe and the message are not updated.
        if (string.IsNullOrEmpty(result.Error) && int.TryParse(result.Text, out likeCount))
        {
            likeDescribe = likeCount.ToString();
            MessageDispatcher.PostMessage(RSMessageType.GotLikeCount);
        }
    }

    public void Exit()
    {
        FB.LogOut();
        // Only the friend list is cleared; the like count and the stored invite total remain.
        friendIds.Clear();
    }

    public void Like()
    {
        Application.OpenURL(GameDefine.FACEBOOK_URL);
        // The query runs right after the page opens, so it may answer before the player has liked
        // it.
        FB.API(LIKE_COUNT_QUERY, OnLikeCount);
    }

    public void Invite()
    {
        FB.AppRequest(GameDefine.GOOGLE_PLAY_DOWNLOAD_URL, result =>
        {
            int count;
            if (string.IsNullOrEmpty(result.Error) && int.TryParse(result.Text, out count))
            {
                // Adds the reported count to the stored total: a stored 3 and a reply of "2" give
                // 5.
                PlayerPrefs.SetInt(PREFS_KEY_INVITE_COUNT, GetInviteCount() + count);
                MessageDispatcher.PostMessage(RSMessageType.GotInviteCount);
            }
        });
    }

    public void ShareLink()
    {
        FB.ShareLink(GameDefine.GOOGLE_PLAY_DOWNLOAD_URL, OnShared);
    }

    public void SharePhoto(string path, System.Action<bool> callback)
    {
        FB.SharePhoto(path, result =>
        {
            OnShared(result);
            if (callback != null)
            {
                // OnShared has already run, so the share is recorded before the callback gets true
                // for an error-free result.
                callback(string.IsNullOrEmpty(result.Error));
            }
        });
    }

    void OnShared(FBResult result)
    {
        if (string.IsNullOrEmpty(result.Error))
        {
            ProxyManager.playerDataProxy.FacebookShare();
            Utility.SaveData();
            MessageDispatcher.PostMessage(RSMessageType.FBShareLink);
        }
    }

    public void ShareLinkToThirdPartyBoard()
    {
        // AndroidJavaClass works only on Android; this calls a static Java method on the current
        // activity.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("CopyToClipboard", GameDefine.GOOGLE_PLAY_DOWNLOAD_URL);
            }
        }
    }

    public void ShareImageByAndroidNative(string path)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("ShareImage", path);
            }
        }
    }

    public int GetLikeCount()
    {
        return likeCount;
    }

    public string GetLikeDescribe()
    {
        return likeDescribe;
    }

    public int GetInviteCount()
    {
        return PlayerPrefs.GetInt(PREFS_KEY_INVITE_COUNT, 0);
    }
}
