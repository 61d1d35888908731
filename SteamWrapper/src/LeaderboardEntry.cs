/*
 * A single leaderboard row: the user's SteamID, global rank, score and one int of details.
 */
namespace SteamWrapper {
    public struct LeaderboardEntry {
        public SteamID SteamIDUser;
        public int GlobalRank;
        public int Score;
        public int Details;
    }
}
