/*
 * License check result: has license (0), does not have it (1), or no auth (2).
 */
namespace SteamWrapper {
    public enum UserHasLicenseForAppResult : int {
        NoAuth = 2,
        DoesNotHaveLicense = 1,
        HasLicense = 0,
    }
}
