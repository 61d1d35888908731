/*
 * Delegate taking two ANSI C string pointers, which iRulesResponded converts using
 * Marshal.PtrToStringAnsi.
 */
namespace SteamWrapper {
    internal unsafe delegate void DRulesResponded(sbyte* pchRule, sbyte* pchValue);
}
