/*
 * Delegate signature with no parameters; SteamMatchmakingPingResponse keeps one in its
 * mFailedToRespond field.
 */
namespace SteamWrapper {
    internal delegate void DPingFailed();
}
