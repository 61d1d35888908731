/*
 * Socket connection type: not connected (0), direct UDP (1), or UDP relay (2).
 */
namespace SteamWrapper {
    public enum SNetSocketConnectionType : int {
        UDPRelay = 2,
        UDP = 1,
        NotConnected = 0,
    }
}
