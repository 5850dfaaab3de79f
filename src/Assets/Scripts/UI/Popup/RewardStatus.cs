/// <summary>
/// State of a login reward day (PlayerData.loginReward)
/// </summary>
public enum RewardStatus
{
    FREE = 1,
    ALREADY_GOT = 2,
}
