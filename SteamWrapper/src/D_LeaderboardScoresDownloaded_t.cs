/*
 * Delegate with the same signature as LeaderboardScoresDownloadedCallResult.Func, taking a result
 * pointer.
 */
namespace SteamWrapper {
    internal unsafe delegate void D_LeaderboardScoresDownloaded_t(LeaderboardScoresDownloaded_t* iValue);
}
