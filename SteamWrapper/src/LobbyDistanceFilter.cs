/*
 * Lobby search distance; Default is 1, which places it between Close and Far.
 */
namespace SteamWrapper {
    public enum LobbyDistanceFilter : int {
        Worldwide = 3,
        Far = 2,
        Close = 0,
        Default = 1,
    }
}
