/// <summary>
/// Enum of commander actions with fixed values 0 to 3, NONE being 0.
/// </summary>
public enum COMMANDER_ACTION
{
    NONE = 0,
    FLY = 1,
    LAND = 2,
    INJURE = 3,
}
