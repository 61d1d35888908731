/*
 * Copies three native networking callback records into managed structs by reading fields at fixed
 * offsets. The remote 64-bit ID is at offset 0 in two of them; the socket status record holds two
 * socket numbers first and the ID at 8.
 */
namespace SteamWrapper
{
    public struct P2PSessionRequest
    {
        public SteamID mSteamIDRemote;

        public unsafe P2PSessionRequest(P2PSessionRequest_t* iValue)
        {
            SteamID lSteamIDRemote = new SteamID(*(CSteamID*)((byte*)iValue + 0));
            mSteamIDRemote = lSteamIDRemote;
        }
    }

    public struct P2PSessionConnectFail
    {
        public SteamID mSteamIDRemote;
        public P2PSessionError mP2PSessionError;

        public unsafe P2PSessionConnectFail(P2PSessionConnectFail_t* iValue)
        {
            SteamID lSteamIDRemote = new SteamID(*(CSteamID*)((byte*)iValue + 0));
            mSteamIDRemote = lSteamIDRemote;
            // The session error is one byte natively, so only byte 8 is read before the cast.
            mP2PSessionError = (P2PSessionError)(*(byte*)((byte*)iValue + 8));
        }
    }

    public struct SocketStatusCallback
    {
        public uint mSocket;
        public uint mListenSocket;
        public SteamID mSteamIDRemote;
        public SNetSocketState mSNetSocketState;

        public unsafe SocketStatusCallback(SocketStatusCallback_t* iValue)
        {
            mSocket = (uint)(*(int*)((byte*)iValue + 0));
            mListenSocket = (uint)(*(int*)((byte*)iValue + 4));
            SteamID lSteamIDRemote = new SteamID(*(CSteamID*)((byte*)iValue + 8));
            mSteamIDRemote = lSteamIDRemote;
            // The state is read as a 32-bit value at 16, right after the 8-byte ID at 8.
            mSNetSocketState = (SNetSocketState)(*(int*)((byte*)iValue + 16));
        }
    }
}
