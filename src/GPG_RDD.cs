/*
 * Holds the string identifiers passed to SocialControl for achievements and the ranking
 * leaderboard, as compile-time constants shared across the game.
 */
using UnityEngine;

public static class GPG_RDD
{
    public const string achievement_1000_score = "ACHIEVEMENT_1000_SCORE_ID";
    public const string achievement_helicopter = "ACHIEVEMENT_HELICOPTER_ID";
    public const string achievement_sniper = "ACHIEVEMENT_SNIPER_ID";
    public const string achievement_100_score = "ACHIEVEMENT_100_SCORE_ID";
    /// <summary>
    /// Only this entry names a leaderboard; ResultView submits new best scores to it.
    /// </summary>
    public const string leaderboard_ranking = "LEADERBOARD_RANKING_ID";
    public const string achievement_police = "ACHIEVEMENT_POLICE_ID";
    public const string achievement_home = "ACHIEVEMENT_HOME_ID";
    public const string achievement_police_car = "ACHIEVEMENT_POLICE_CAR_ID";
    public const string achievement_my_first_run = "ACHIEVEMENT_MY_FIRST_RUN_ID";
}
