/*
 * Reasons for denying a client, covering every value from 0 to 15 with no gaps. Generic is 2 even
 * though it is listed last, so the source order of the members does not match their numeric order.
 */
namespace SteamWrapper {
    public enum DenyReason : int {
        SteamOwnerLeftGuestUser = 15,
        SteamValidationStalled = 14,
        SteamResponseTimedOut = 13,
        SteamConnectionError = 12,
        SteamConnectionLost = 11,
        IncompatibleSoftware = 10,
        MemoryCorruption = 9,
        IncompatibleAnticheat = 8,
        UnknownText = 7,
        LoggedInElseWhere = 6,
        Cheater = 5,
        NoLicense = 4,
        NotLoggedOn = 3,
        InvalidVersion = 1,
        Invalid = 0,
        Generic = 2,
    }
}
