/// <summary>
/// Holds a category id and a monster id as private fields.
/// </summary>
class EnemyCategoryData
{

    int CategoryId;
    int MonsterId;

}
