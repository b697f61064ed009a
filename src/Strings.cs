/*
 * Holds the English text for each key, which Custom.GetLocalizeStr reads to fill a "{0}"
 * placeholder. GetMissionDescription returns a key and formatted value pair for that call. For
 * example, Distance 1250 gives {"mission_distance", "1.25 km"}, which displays as "Drive 1.25 km".
 */
using System.Collections.Generic;

public static class Strings
{
    public static readonly Dictionary<string, string> English = new Dictionary<string, string>
    {
        { "crash_text", "CRASH!" },
        { "DRIFT", "DRIFT" },
        { "OUTSTANDING", "OUTSTANDING!" },
        { "EXCELLENT", "EXCELLENT!" },
        { "PERFECT", "PERFECT!" },
        { "round_results_title", "ROUND {0} RESULTS" },
        { "bonus_results_title", "BONUS ROUND RESULTS" },
        { "round_text", "ROUND {0}" },
        { "Please wait", "Please wait..." },
        { "LOADING", "LOADING" },
        { "sync_from_server", "Syncing with the server..." },
        { "mission_distance", "Drive {0}" },
        { "mission_time_trial", "Finish in {0}" },
        { "mission_survival", "Survive for {0}" },
        { "distance", "DISTANCE" },
        { "overtakes", "OVERTAKES" }
    };

    // {key, value}: distance with its unit, a time trial as a time, survival in seconds.
    public static string[] GetMissionDescription(MissionType type, float value)
    {
        switch (type)
        {
            case MissionType.Distance:
                return new[] { "mission_distance", Custom.ToDistanceFormat2(value) };
            case MissionType.TimeTrial:
                // The value is taken as seconds, so 90 gives "01'30.000".
                return new[] { "mission_time_trial", Custom.Time2String(value) };
            case MissionType.Survival:
                // The seconds are rounded first, so 14.6 gives "15 s".
                return new[] { "mission_survival", Custom.ToString(value) + " s" };
            default:
                // Any other type, including None, gets an empty key and an empty value.
                return new[] { string.Empty, string.Empty };
        }
    }
}
