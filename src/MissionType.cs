/// <summary>
/// Mission kinds; None gets an empty description from GetMissionDescription.
/// </summary>
public enum MissionType
{
    None,
    Distance,
    TimeTrial,
    Survival
}
