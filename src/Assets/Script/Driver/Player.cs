using System;

/// <summary>
/// The player's wallet and energy (PlayerData.MainPlayer)
/// </summary>
[Serializable]
public class Player
{
    public int gold;
    public int money;
    public int power;
    public long time;   //last save time, ms
}
