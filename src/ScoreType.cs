/// <summary>
/// Score kinds; isLoser treats lower TimeTrial scores as better, other kinds higher.
/// </summary>
public enum ScoreType
{
    Distance,
    TimeTrial,
    Overtake
}
