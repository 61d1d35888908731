/*
 * Persona states numbered 0 to 4, plus Max at 7, which sits past the named states.
 */
namespace SteamWrapper {
    public enum PersonaState : int {
        Busy = 2,
        Max = 7,
        Snooze = 4,
        Away = 3,
        Online = 1,
        Offline = 0,
    }
}
