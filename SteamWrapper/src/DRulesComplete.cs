/*
 * Parameterless delegate; SteamMatchmakingRulesResponse uses it for both its mFailedToRespond and
 * mComplete fields.
 */
namespace SteamWrapper {
    internal delegate void DRulesComplete();
}
