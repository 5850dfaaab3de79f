/// <summary>
/// Actor kinds, valued 0 to 5; Hero reports Hero, value 1.
/// </summary>
public enum ActorType
{
    None = 0,
    Hero = 1,
    Soldier = 2,
    Boss = 3,
    Pet = 4,
    NPC = 5,
}
