/*
 * Delegate signature receiving a pointer to a native P2PSessionConnectFail_t struct.
 */
namespace SteamWrapper {
    internal unsafe delegate void D_P2PSessionConnectFail_t(P2PSessionConnectFail_t* iValue);
}
