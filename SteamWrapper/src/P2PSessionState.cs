/*
 * A snapshot of a P2P session. The error field is only a bool rather than a P2PSessionError code.
 * The remote endpoint is stored as a uint IP address and a ushort port.
 */
namespace SteamWrapper {
    public struct P2PSessionState {
        public bool ConnectionActive;
        public bool Connecting;
        public bool P2PSessionError;
        public bool UsingRelay;
        public int BytesQueuedForSend;
        public int PacketsQueuedForSend;
        public uint RemoteIP;
        public ushort RemotePort;
    }
}
