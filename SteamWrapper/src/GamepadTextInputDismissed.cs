/*
 * Copies the native dismissal record: byte 0 as the submitted flag and the 32-bit value at offset
 * 4, skipping bytes 1 to 3.
 */
namespace SteamWrapper
{
    public struct GamepadTextInputDismissed
    {
        public bool m_bSubmitted;
        public uint m_unSubmittedText;

        public unsafe GamepadTextInputDismissed(GamepadTextInputDismissed_t* iValue)
        {
            m_bSubmitted = *(byte*)((byte*)iValue + 0) != 0;
            m_unSubmittedText = (uint)(*(int*)((byte*)iValue + 4));
        }
    }
}
