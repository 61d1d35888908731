/*
 * Copies connection-state callback records from native memory into managed structs. The connected
 * record has no fields, so its constructor reads nothing.
 */
namespace SteamWrapper
{
    public struct SteamServersConnected
    {
        public unsafe SteamServersConnected(SteamServersConnected_t* iValue)
        {
        }
    }

    public struct SteamServerConnectFailure
    {
        public Result mResult;
        public unsafe SteamServerConnectFailure(SteamServerConnectFailure_t* iValue)
        {
            mResult = (Result)(*(int*)((byte*)iValue + 0));
        }
    }

    public struct SteamServersDisconnected
    {
        public Result mResult;
        public unsafe SteamServersDisconnected(SteamServersDisconnected_t* iValue)
        {
            mResult = (Result)(*(int*)((byte*)iValue + 0));
        }
    }

    public struct ClientGameServerDeny
    {
        public uint mAppID;
        public uint mGameServerIP;
        public ushort mGameServerPort;
        public bool mSecure;
        public uint mReason;

        public unsafe ClientGameServerDeny(ClientGameServerDeny_t* iValue)
        {
            mAppID = (uint)(*(int*)((byte*)iValue + 0));
            mGameServerIP = (uint)(*(int*)((byte*)iValue + 4));
            mGameServerPort = *(ushort*)((byte*)iValue + 8);
            // The secure flag is read as a 16-bit value at offset 10 and becomes true when
            // non-zero.
            mSecure = *(ushort*)((byte*)iValue + 10) != 0;
            mReason = (uint)(*(int*)((byte*)iValue + 12));
        }
    }

    public struct IPCFailure
    {
        /// <summary>
        /// The values are explicit: a record byte of 0 maps to FlushedCallbackQueue and 1 maps to
        /// PipeFail, and any other byte still casts, giving an unnamed enum value.
        /// </summary>
        public enum FailureType
        {
            PipeFail = 1,
            FlushedCallbackQueue = 0,

        }

        public FailureType mFailureType;

        public unsafe IPCFailure(IPCFailure_t* iValue)
        {
            // Only one byte is read, so the result always lies between 0 and 255.
            mFailureType = (IPCFailure.FailureType)(*(byte*)((byte*)iValue + 0));
        }
    }
}
