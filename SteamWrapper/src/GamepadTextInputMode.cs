/*
 * Gamepad text input mode: 0 is normal input, 1 is password input.
 */
namespace SteamWrapper {
    public enum GamepadTextInputMode : int {
        GamepadTextInputModePassword = 1,
        GamepadTextInputModeNormal = 0,
    }
}
