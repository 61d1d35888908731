/*
 * P2P send modes, numbered 0 to 3 from unreliable up to reliable with buffering.
 */
namespace SteamWrapper {
    public enum P2PSend : int {
        ReliableWithBuffering = 3,
        Reliable = 2,
        UnreliableNoDelay = 1,
        Unreliable = 0,
    }
}
