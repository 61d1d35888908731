/*
 * Lobby visibility, numbered 1 to 3; no member has the value zero, so default(LobbyType) is
 * unnamed.
 */
namespace SteamWrapper {
    public enum LobbyType : int {
        Invisible = 3,
        Public = 2,
        FriendsOnly = 1,
    }
}
