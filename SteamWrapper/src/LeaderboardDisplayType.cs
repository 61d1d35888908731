/*
 * How leaderboard scores are displayed: none, numeric, seconds or milliseconds.
 */
namespace SteamWrapper {
    public enum LeaderboardDisplayType : int {
        TimeMilliSeconds = 3,
        TimeSeconds = 2,
        Numeric = 1,
        None = 0,
    }
}
