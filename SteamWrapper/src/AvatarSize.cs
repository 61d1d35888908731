/*
 * Three avatar sizes numbered 0 to 2, from 32x32 up to 184x184 pixels.
 */
namespace SteamWrapper {
    public enum AvatarSize : int {
        AvatarSize184x184 = 2,
        AvatarSize64x64 = 1,
        AvatarSize32x32 = 0,
    }
}
