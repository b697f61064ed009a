/// <summary>
/// Holds the Play Games achievement and leaderboard id constants, plus two name-keyed lookups built
/// from them when the class is first used. modeLeaderboards maps the three mode names (Rally,
/// Asphalt, Offroad) to their leaderboard constants. The drift and overtake leaderboard constants
/// are not among these entries. achievements maps each of the fifteen achievement display names to
/// its constant, and every achievement constant appears exactly once. Lookups use the default
/// string comparer, so keys must match exactly, including case and spacing such as "E=mc2".
/// Changing a constant changes what the matching dictionary entry returns.
/// </summary>
public static class GPGSIds
{
	public const string achievement_road_warrior = "ACHIEVEMENT_ROAD_WARRIOR_ID";
    public const string achievement_emc = "ACHIEVEMENT_EMC_ID";
    public const string leaderboard_rally = "LEADERBOARD_RALLY_ID";
    public const string achievement_overtake = "ACHIEVEMENT_OVERTAKE_ID";
    public const string achievement_cup_lover = "ACHIEVEMENT_CUP_LOVER_ID";
    public const string achievement_rally_racer = "ACHIEVEMENT_RALLY_RACER_ID";
    public const string achievement_driveline_master = "ACHIEVEMENT_DRIVELINE_MASTER_ID";
    public const string leaderboard_asphalt = "LEADERBOARD_ASPHALT_ID";
    public const string achievement_tortoise = "ACHIEVEMENT_TORTOISE_ID";
    public const string achievement_endless_circulation = "ACHIEVEMENT_ENDLESS_CIRCULATION_ID";
    public const string achievement_driveline_elit = "ACHIEVEMENT_DRIVELINE_ELIT_ID";
    public const string achievement_punctual = "ACHIEVEMENT_PUNCTUAL_ID";
    public const string achievement_precision_drive = "ACHIEVEMENT_PRECISION_DRIVE_ID";
    public const string achievement_drift_master = "ACHIEVEMENT_DRIFT_MASTER_ID";
    public const string achievement_first_cup = "ACHIEVEMENT_FIRST_CUP_ID";
    public const string achievement_drunk = "ACHIEVEMENT_DRUNK_ID";
    public const string achievement_speedy_traveler = "ACHIEVEMENT_SPEEDY_TRAVELER_ID";
    public const string leaderboard_offroad = "LEADERBOARD_OFFROAD_ID";

	public const string leaderboard_drift = "";
	public const string leaderboard_overtake = "";

	public static System.Collections.Generic.Dictionary<string, string> modeLeaderboards = new System.Collections.Generic.Dictionary<string, string>() 
	{
		{"Rally", leaderboard_rally},
		{"Asphalt", leaderboard_asphalt},
		{"Offroad", leaderboard_offroad}	
	};

	public static System.Collections.Generic.Dictionary<string, string> achievements = new System.Collections.Generic.Dictionary<string, string>() 
	{			
		{"First Cup", achievement_first_cup},
		{"Cup Lover", achievement_cup_lover},
        {"Road Warrior", achievement_road_warrior},
        {"Drift Master", achievement_drift_master},
		{"Punctual", achievement_punctual},
        {"Tortoise", achievement_tortoise},
        {"Drunk", achievement_drunk},
        {"Endless Circulation", achievement_endless_circulation},
        { "E=mc2", achievement_emc },
        {"Driveline Elit", achievement_driveline_elit},
        {"Driveline Master", achievement_driveline_master},
        {"Rally Racer", achievement_rally_racer},
        {"Overtake", achievement_overtake},
        {"Speedy Traveler", achievement_speedy_traveler},
        {"Precision Drive", achievement_precision_drive}
    };
}
