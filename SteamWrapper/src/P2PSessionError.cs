/*
 * P2P session error codes; zero means no error and 1 to 4 name failures.
 */
namespace SteamWrapper {
    public enum P2PSessionError : int {
        Timeout = 4,
        DestinationNotLoggedIn = 3,
        NoRightsToApp = 2,
        NotRunningApp = 1,
        None = 0,
    }
}
