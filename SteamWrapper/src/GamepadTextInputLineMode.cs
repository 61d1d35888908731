/*
 * Line mode for gamepad text input: 0 means single line, 1 means multiple lines.
 */
namespace SteamWrapper {
    public enum GamepadTextInputLineMode : int {
        GamepadTextInputLineModeMultipleLines = 1,
        GamepadTextInputLineModeSingleLine = 0,
    }
}
