/// <summary>
/// Holds string constants that identify leaderboards and achievements. There is one leaderboard for
/// each pairing of the four maps, cave, castle, indoor and desert, with the three modes level,
/// defuse and zombie. There are also five achievements, one per shooter rank. Being const, each
/// value is copied into the code that uses it at compile time, so changing one means rebuilding the
/// callers. The castle zombie name has a double underscore, and callers must spell it that way.
/// </summary>
public static class GPGSIds {
    public const string leaderboard_cave_level_rank = "YOUR_LEADERBOARD_ID_CAVE_LEVEL_RANK";
    public const string leaderboard_cave_defuse_rank = "YOUR_LEADERBOARD_ID_CAVE_DEFUSE_RANK";
    public const string achievement_senior_gun_shooter = "YOUR_ACHIEVEMENT_ID_SENIOR_GUN_SHOOTER";
    public const string leaderboard_castle_level_rank = "YOUR_LEADERBOARD_ID_CASTLE_LEVEL_RANK";
    public const string leaderboard_indoor_defuse_rank = "YOUR_LEADERBOARD_ID_INDOOR_DEFUSE_RANK";
    public const string achievement_assassin_gun_shooter = "YOUR_ACHIEVEMENT_ID_ASSASSIN_GUN_SHOOTER";
    public const string leaderboard_indoor_zombie_rank = "YOUR_LEADERBOARD_ID_INDOOR_ZOMBIE_RANK";
    public const string achievement_elite_gun_shooter = "YOUR_ACHIEVEMENT_ID_ELITE_GUN_SHOOTER";
    public const string leaderboard_desert_level_rank = "YOUR_LEADERBOARD_ID_DESERT_LEVEL_RANK";
    public const string leaderboard_castle__zombie_rank = "YOUR_LEADERBOARD_ID_CASTLE_ZOMBIE_RANK";
    public const string achievement_primary_gun_shooter = "YOUR_ACHIEVEMENT_ID_PRIMARY_GUN_SHOOTER";
    public const string leaderboard_indoor_level_rank = "YOUR_LEADERBOARD_ID_INDOOR_LEVEL_RANK";
    public const string leaderboard_desert_defuse_rank = "YOUR_LEADERBOARD_ID_DESERT_DEFUSE_RANK";
    public const string leaderboard_cave_zombie_rank = "YOUR_LEADERBOARD_ID_CAVE_ZOMBIE_RANK";
    public const string achievement_advanced_gun_shooter = "YOUR_ACHIEVEMENT_ID_ADVANCED_GUN_SHOOTER";
    public const string leaderboard_desert_zombie_rank = "YOUR_LEADERBOARD_ID_DESERT_ZOMBIE_RANK";
    public const string leaderboard_castle_defuse_rank = "YOUR_LEADERBOARD_ID_CASTLE_DEFUSE_RANK";
}
