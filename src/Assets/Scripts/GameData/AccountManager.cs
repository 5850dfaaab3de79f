/*
 * Keeps the current player's account id, account type and display name in one singleton and builds
 * AccountInfo records from them. SetAccount sets all three together. GetMyAccountInfo returns null
 * until a usable id and type exist; otherwise it passes the id to InitAccountInfo, which adds the
 * platform from DriverManager.
 */
using UnityEngine;
using PBMessage;

public class AccountManager : SingletonMonoBehaviour<AccountManager> {

	private string mAccountId;
	public string MAccountId {
		get {
			return mAccountId;
		}
		set {
			mAccountId = value;
		}
	}

	private string userName;

    /// <summary>
    /// Because this starts as Facebook rather than NONE, setting an id alone is enough for
    /// GetMyAccountInfo to return a record.
    /// </summary>
    private GameAccountType mGameAccountType = GameAccountType.Facebook;
    public GameAccountType MGameAccountType
    {
        get
        {
            return mGameAccountType;
        }
        set
        {
            mGameAccountType = value;
        }
    }

	public string UserName {
		set {
			userName = value;
		}

		get {
			return userName;
		}
	}

	public void SetAccount(string _account, GameAccountType _type, string _name)
	{
		MAccountId = _account;
		MGameAccountType = _type;
		UserName = _name;

		Debug.LogError("Facebook login success!!!!!!");
		Debug.LogError("DEV::__AccountManager____" + MAccountId + "____" + UserName + "____" + MGameAccountType);
	}

	public AccountInfo GetMyAccountInfo()
	{
		if (string.IsNullOrEmpty(MAccountId) || MGameAccountType == GameAccountType.NONE)
		{
			return null;
		}

		return InitAccountInfo(MAccountId);
	}

	public AccountInfo InitAccountInfo(string _account)
	{
		AccountInfo info = new AccountInfo();
		info.account = _account;
		info.accountType = (int)MGameAccountType;
        info.platform = DriverManager.GetSingleton().GetPlatform();
		return info;
	}

    /// <summary>
    /// The type is passed in explicitly, so MGameAccountType is neither read nor changed.
    /// </summary>
    public AccountInfo InitAccountInfo(string _account, GameAccountType _gameAccountType)
    {
        AccountInfo info = new AccountInfo();
        info.account = _account;
        info.accountType = (int)_gameAccountType;
        info.platform = DriverManager.GetSingleton().GetPlatform();
        return info;
    }
}
