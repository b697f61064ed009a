/// <summary>
/// Three cup grades, Gold first, collected in LevelResults.cups lists.
/// </summary>
public enum CupType
{
    Gold,
    Silver,
    Bronz
}
