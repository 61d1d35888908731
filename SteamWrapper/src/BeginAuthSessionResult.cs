/*
 * Result codes for starting an auth session: zero means OK, and 1 to 5 are the other outcomes.
 */
namespace SteamWrapper {
    public enum BeginAuthSessionResult : int {
        ExpiredTicket = 5,
        GameMismatch = 4,
        InvalidVersion = 3,
        DuplicateRequest = 2,
        InvalidTicket = 1,
        OK = 0,
    }
}
