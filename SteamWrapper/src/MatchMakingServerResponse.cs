/*
 * Per-server matchmaking outcome: responded (0), failed to respond (1), or not listed.
 */
namespace SteamWrapper {
    public enum MatchMakingServerResponse : int {
        NoServersListedOnMasterServer = 2,
        ServerFailedToRespond = 1,
        ServerResponded = 0,
    }
}
