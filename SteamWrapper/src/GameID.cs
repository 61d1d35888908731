/*
 * Holds a game ID as one ulong, which is read from a native CGameID.
 */
namespace SteamWrapper {
    public struct GameID {
        internal ulong value;

        internal unsafe GameID(CGameID iGameID) {
            value = GlobalFunctions.GetInternalValue(&iGameID);
        }
    }
}
