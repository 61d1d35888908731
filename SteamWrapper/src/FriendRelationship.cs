/*
 * Friend relationship states numbered 0 to 6; the source order differs from the numeric order.
 */
namespace SteamWrapper {
    public enum FriendRelationship : int {
        Ignored = 5,
        Blocked = 1,
        None = 0,
        IgnoredFriend = 6,
        RequestInitiator = 4,
        Friend = 3,
        RequestRecipient = 2,
    }
}
