/*
 * Delegate taking an untyped request handle and an EMatchMakingServerResponse value, returning
 * nothing.
 */
namespace SteamWrapper {
    internal unsafe delegate void DRefreshComplete(void* hRequest, EMatchMakingServerResponse response);
}
