/// <summary>
/// Global enums for leaderboards, build targets, Steam achievements and stats, stat value kinds and
/// mouse buttons.
/// </summary>
public enum LeaderboardID
{
    SECONDS_SURVIVED
}

public enum TargetType {
    Steam, Android, iOS
};

/// <summary>
/// The stats class builds its achievement list from these member names and looks entries up by
/// ToString, so renaming a member changes its Steam achievement.
/// </summary>
public enum AchievementID
{
    ACH_COMPLETED_LEVEL_1,
    ACH_COMPLETED_LEVEL_2,
    ACH_COMPLETED_LEVEL_3,
    ACH_COMPLETED_LEVEL_4,
    ACH_COMPLETED_LEVEL_5,
    ACH_PERFECT_SCORE_ALL_LEVELS,
    ACH_RETRY_LEVEL_40_TIMES,
    ACH_PLAYED_CUSTOM_LEVEL,
    ACH_COMPLETED_CUSTOM_LEVEL,
    ACH_ENDLESS_MODE_64_SECONDS
};

/// <summary>
/// Names map to Steam stats the same way as AchievementID.
/// </summary>
public enum StatID
{
    ST_GLOBAL_INT_TOTAL_BAD_GUYS,
    ST_GLOBAL_INT_TOTAL_GOOD_GUYS,
    ST_GLOBAL_INT_PLAYERS_LEVEL_1,
    ST_GLOBAL_INT_PLAYERS_LEVEL_2,
    ST_GLOBAL_INT_PLAYERS_LEVEL_3,
    ST_GLOBAL_INT_PLAYERS_LEVEL_4,
    ST_GLOBAL_INT_PLAYERS_LEVEL_5,
    ST_USER_INT_CUSTOM_LEVELS_PLAYED,
}

public enum StatType
{
    INT,
    FLOAT,
    AVG
};

public enum Mouse_Button
{
	Left,
	Right,
	Middle
}
