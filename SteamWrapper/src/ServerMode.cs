/*
 * Game server modes: invalid (0), no authentication, authentication, or authentication and secure.
 */
namespace SteamWrapper {
    public enum ServerMode : int {
        AuthenticationAndSecure = 3,
        NoAuthentication = 1,
        Invalid = 0,
        Authentication = 2,
    }
}
