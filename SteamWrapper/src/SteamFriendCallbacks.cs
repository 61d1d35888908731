/*
 * Copies overlay, server-change and lobby-join callback records from native memory into managed
 * structs, reading each field at its fixed offset.
 */
using System;
using System.Runtime.InteropServices;

namespace SteamWrapper
{
    public struct GameOverlayActivated
    {
        public byte mActive;

        public unsafe GameOverlayActivated(GameOverlayActivated_t* iValue)
        {
            // The raw byte is kept as is rather than turned into a bool, so callers must test it
            // against zero.
            mActive = *(byte*)((byte*)iValue + 0);
        }
    }

    public struct GameServerChangeRequested
    {
        public String mRgchServer;
        public String mRgchPassword;

        public unsafe GameServerChangeRequested(GameServerChangeRequested_t* iValue)
        {
            // Both strings are inline in the record: the server text starts at offset 0 and the
            // password at offset 64, and each is read up to its first null byte.
            IntPtr lRgchServer = new IntPtr((byte*)iValue + 0);
            mRgchServer = Marshal.PtrToStringAnsi(lRgchServer);
            IntPtr lRgchPassword = new IntPtr((byte*)iValue + 64);
            mRgchPassword = Marshal.PtrToStringAnsi(lRgchPassword);
        }
    }

    public struct GameLobbyJoinRequested
    {
        public SteamID mSteamIDLobby;
        public SteamID mSteamIDFriend;

        public unsafe GameLobbyJoinRequested(GameLobbyJoinRequested_t* iValue)
        {
            SteamID lSteamIDLobby = new SteamID(*(CSteamID*)((byte*)iValue + 0));
            mSteamIDLobby = lSteamIDLobby;
            SteamID lSteamIDFriend = new SteamID(*(CSteamID*)((byte*)iValue + 8));
            mSteamIDFriend = lSteamIDFriend;
        }
    }
}
