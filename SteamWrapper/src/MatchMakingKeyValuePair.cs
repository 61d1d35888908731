/*
 * A key/value pair of managed strings used for matchmaking filters.
 */
namespace SteamWrapper {
    public struct MatchMakingKeyValuePair {
        public string Key;
        public string Value;
    }
}
