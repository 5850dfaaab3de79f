/// <summary>
/// Steps of the new player guide flow (PlayerData.GuideFlowStep); the flow ends at STEP_5
/// </summary>
public enum GUIDE_STEP
{
    None = 0,
    STEP_1 = 1,
    STEP_2 = 2,
    STEP_3 = 3,
    STEP_4 = 4,
    STEP_5 = 5,
    PLAYER_COLLECT_FIVE_COIN = 5,
    STEP_6 = 6,
    STEP_7 = 7,
    STEP_8 = 8,
}
