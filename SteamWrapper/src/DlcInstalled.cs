/*
 * Copies the app ID from the native record's first four bytes.
 */
namespace SteamWrapper
{
    public struct DlcInstalled
    {
        public uint mAppID;

        public unsafe DlcInstalled(DlcInstalled_t* iValue)
        {
            mAppID = (uint)(*(int*)((byte*)iValue + 0));
        }
    }
}
