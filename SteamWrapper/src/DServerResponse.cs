/*
 * Delegate taking an untyped request handle and an int, returning nothing.
 */
namespace SteamWrapper {
    internal unsafe delegate void DServerResponse(void* hRequest, int iServer);
}
