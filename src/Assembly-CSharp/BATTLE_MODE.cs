/// <summary>
/// Battle modes; BATTLE_MODE_PVE, value 0, is the only member.
/// </summary>
public enum BATTLE_MODE
{
    BATTLE_MODE_PVE = 0,
}
