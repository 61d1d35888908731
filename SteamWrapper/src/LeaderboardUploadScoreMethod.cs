/*
 * Score upload rule: none, keep the best score, or force the update.
 */
namespace SteamWrapper {
    public enum LeaderboardUploadScoreMethod : int {
        ForceUpdate = 2,
        KeepBest = 1,
        None = 0,
    }
}
