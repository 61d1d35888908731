/*
 * Lobby filter comparisons; negative values are the less-than forms and zero means equal.
 */
namespace SteamWrapper {
    public enum LobbyComparison : int {
        NotEqual = 3,
        EqualToOrGreaterThan = 2,
        GreaterThan = 1,
        Equal = 0,
        LessThan = -1,
        EqualToOrLessThan = -2,
    }
}
