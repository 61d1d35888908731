/*
 * Bit flags for friend filtering. Each named flag is a single bit, None is zero, and All sets all
 * low 16 bits, which is 65535. The bits 32 and 64 have no names.
 */
namespace SteamWrapper {
    public enum FriendFlags : int {
        Ignored = 512,
        Blocked = 1,
        None = 0,
        All = 65535,
        IgnoredFriend = 1024,
        RequestingInfo = 256,
        RequestingFriendship = 128,
        OnGameServer = 16,
        ClanMember = 8,
        Immediate = 4,
        FriendshipRequested = 2,
    }
}
