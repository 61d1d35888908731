/*
 * Selects which leaderboard entries to request: global, around the user, or friends.
 */
namespace SteamWrapper {
    public enum LeaderboardDataRequest : int {
        Friends = 2,
        GlobalAroundUser = 1,
        Global = 0,
    }
}
