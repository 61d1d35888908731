/*
 * Delegate signature receiving a pointer to a native P2PSessionRequest_t struct.
 */
namespace SteamWrapper {
    internal unsafe delegate void D_P2PSessionRequest_t(P2PSessionRequest_t* iValue);
}
