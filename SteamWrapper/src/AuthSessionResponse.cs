/*
 * Integer codes for auth session responses. OK is zero, and the other outcomes use the distinct
 * values 1 through 8.
 */
namespace SteamWrapper {
    public enum AuthSessionResponse : int {
        AuthTicketInvalid = 8,
        AuthTicketInvalidAlreadyUsed = 7,
        AuthTicketCanceled = 6,
        VACCheckTimedOut = 5,
        LoggedInElseWhere = 4,
        VACBanned = 3,
        NoLicenseOrExpired = 2,
        UserNotConnectedToSteam = 1,
        OK = 0,
    }
}
