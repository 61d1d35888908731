/*
 * Delegate taking a native gameserveritem_t pointer; its signature matches
 * SteamMatchmakingPingResponse.iServerResponded.
 */
namespace SteamWrapper {
    internal unsafe delegate void DPingResponded(gameserveritem_t* server);
}
