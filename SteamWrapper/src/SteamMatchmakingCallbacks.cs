/*
 * Copies lobby callback records from native memory into managed structs. Unlike the other callback
 * wrappers, these keep lobby and user IDs as raw 64-bit integers read at fixed offsets rather than
 * wrapping them in SteamID, so comparing IDs means comparing numbers. Values such as chat
 * permissions, the enter response and the member state change also stay as plain integers or
 * bytes.
 */
namespace SteamWrapper
{
    public struct LobbyEnter
    {
        public ulong mSteamIDLobby;
        public uint mChatPermissions;
        public bool mLocked;
        public uint mChatRoomEnterResponse;

        public unsafe LobbyEnter(LobbyEnter_t* iValue)
        {
            mSteamIDLobby = (ulong)(*(long*)((byte*)iValue + 0));
            mChatPermissions = (uint)(*(int*)((byte*)iValue + 8));
            // Locked is byte 12 and the enter response is read at 16, leaving bytes 13 to 15
            // unread.
            mLocked = *(byte*)((byte*)iValue + 12) != 0;
            mChatRoomEnterResponse = (uint)(*(int*)((byte*)iValue + 16));
        }
    }

    public struct LobbyGameCreated
    {
        public ulong mSteamIDLobby;
        public ulong mSteamIDGameServer;
        public uint mIP;
        public ushort mPort;

        public unsafe LobbyGameCreated(LobbyGameCreated_t* iValue)
        {
            mSteamIDLobby = (ulong)(*(long*)((byte*)iValue + 0));
            mSteamIDGameServer = (ulong)(*(long*)((byte*)iValue + 8));
            mIP = (uint)(*(int*)((byte*)iValue + 16));
            // The port is a 16-bit value at 20, following the 32-bit IP at 16.
            mPort = *(ushort*)((byte*)iValue + 20);
        }
    }

    public struct LobbyMatchList
    {
        public int mLobbiesMatching;

        public unsafe LobbyMatchList(LobbyMatchList_t* iValue)
        {
            mLobbiesMatching = *(int*)((byte*)iValue + 0);
        }
    }

    public struct LobbyKicked
    {
        public ulong mSteamIDLobby;
        public ulong mSteamIDAdmin;
        public byte mKickedDueToDisconnect;

        public unsafe LobbyKicked(LobbyKicked_t* iValue)
        {
            mSteamIDLobby = (ulong)(*(long*)((byte*)iValue + 0));
            mSteamIDAdmin = (ulong)(*(long*)((byte*)iValue + 8));
            // The disconnect flag is kept as the raw byte rather than a bool.
            mKickedDueToDisconnect = *(byte*)((byte*)iValue + 16);
        }
    }

    public struct LobbyCreated
    {
        public Result mResult;
        public ulong mSteamIDLobby;

        public unsafe LobbyCreated(LobbyCreated_t* iValue)
        {
            mResult = (Result)(*(int*)((byte*)iValue + 0));
            // The lobby ID is read at 8, so bytes 4 to 7 after the 32-bit result are skipped.
            mSteamIDLobby = (ulong)(*(long*)((byte*)iValue + 8));
        }
    }

    public struct LobbyDataUpdate
    {
        public ulong mSteamIDLobby;
        public ulong mSteamIDMember;

        public unsafe LobbyDataUpdate(LobbyDataUpdate_t* iValue)
        {
            mSteamIDLobby = (ulong)(*(long*)((byte*)iValue + 0));
            mSteamIDMember = (ulong)(*(long*)((byte*)iValue + 8));
        }
    }

    public struct LobbyChatUpdate
    {
        public ulong mSteamIDLobby;
        public ulong mSteamIDUserChanged;
        public ulong mSteamIDMakingChange;
        public uint mRgfChatMemberStateChange;

        public unsafe LobbyChatUpdate(LobbyChatUpdate_t* iValue)
        {
            mSteamIDLobby = (ulong)(*(long*)((byte*)iValue + 0));
            mSteamIDUserChanged = (ulong)(*(long*)((byte*)iValue + 8));
            mSteamIDMakingChange = (ulong)(*(long*)((byte*)iValue + 16));
            // The state change is a 32-bit value at 24, after three 8-byte IDs.
            mRgfChatMemberStateChange = (uint)(*(int*)((byte*)iValue + 24));
        }
    }

    public struct LobbyChatMsg
    {
        public ulong mSteamIDLobby;
        public ulong mSteamIDUser;
        public byte mChatEntryType;
        public uint mChatID;

        public unsafe LobbyChatMsg(LobbyChatMsg_t* iValue)
        {
            mSteamIDLobby = (ulong)(*(long*)((byte*)iValue + 0));
            mSteamIDUser = (ulong)(*(long*)((byte*)iValue + 8));
            mChatEntryType = *(byte*)((byte*)iValue + 16);
            // The chat ID is read at 20, so bytes 17 to 19 after the one-byte entry type are
            // skipped.
            mChatID = (uint)(*(int*)((byte*)iValue + 20));
        }
    }
}
