/// <summary>
/// Daily task subtypes whose progress is done or not (cottage, hero)
/// </summary>
public enum TaskTarget
{
    babyGroup = 0,
    babyId = 11,
}
