/*
 * Leaderboard sort order: none, ascending (1) or descending (2).
 */
namespace SteamWrapper {
    public enum LeaderboardSortMethod : int {
        Descending = 2,
        Ascending = 1,
        None = 0,
    }
}
