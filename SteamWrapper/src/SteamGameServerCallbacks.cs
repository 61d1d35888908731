/*
 * Copies the game-server callback records from native memory into managed structs. Each
 * constructor reads fields at fixed byte offsets and converts them: 64-bit IDs into SteamID,
 * 32-bit codes into enums, single bytes into bools by testing for non-zero, and inline character
 * buffers into strings. Each constructor needs a non-null pointer to a record of its own native
 * type, because every read dereferences it directly.
 */
using System;
using System.Runtime.InteropServices;

namespace SteamWrapper
{
    public struct GSClientApprove
    {
        public SteamID mSteamID;

        public unsafe GSClientApprove(GSClientApprove_t* iValue)
        {
            SteamID lSteamID = new SteamID(*(CSteamID*)((byte*)iValue + 0));
            mSteamID = lSteamID;
        }
    }

    public struct GSClientDeny
    {
        public SteamID mSteamID;
        public DenyReason mDenyReason;
        public String mOptionalText;

        public unsafe GSClientDeny(GSClientDeny_t* iValue)
        {
            SteamID lSteamID = new SteamID(*(CSteamID*)((byte*)iValue + 0));
            mSteamID = lSteamID;
            // The deny reason is a 32-bit code that follows the 8-byte ID.
            mDenyReason = (DenyReason)(*(int*)((byte*)iValue + 8));
            // The optional text is read inline from offset 12 up to its first null byte.
            IntPtr lOptionalText = new IntPtr((byte*)iValue + 12);
            mOptionalText = Marshal.PtrToStringAnsi(lOptionalText);
        }
    }

    public struct GSClientKick
    {
        public SteamID mSteamID;
        public DenyReason mDenyReason;

        public unsafe GSClientKick(GSClientKick_t* iValue)
        {
            SteamID lSteamID = new SteamID(*(CSteamID*)((byte*)iValue + 0));
            mSteamID = lSteamID;
            mDenyReason = (DenyReason)(*(int*)((byte*)iValue + 8));
        }
    }

    public struct GSClientAchievementStatus
    {
        public SteamID mSteamID;
        public String mAchievement;
        public bool mUnlocked;

        public unsafe GSClientAchievementStatus(GSClientAchievementStatus_t* iValue)
        {
            // Unlike the other records here, this ID is built from the raw 64-bit integer at
            // offset 0 rather than through the native ID type.
            SteamID lSteamID = new SteamID((ulong)(*(long*)((byte*)iValue + 0)));
            mSteamID = lSteamID;
            IntPtr lAchievement = new IntPtr(((byte*)iValue + 8));
            mAchievement = Marshal.PtrToStringAnsi(lAchievement);
            // The unlocked flag is read at 136, past the inline achievement name that starts at 8.
            mUnlocked = *(byte*)((byte*)iValue + 136) != 0;
        }
    }

    public struct GSPolicyResponse
    {
        public bool mSecure;
        public unsafe GSPolicyResponse(GSPolicyResponse_t* iValue)
        {
            mSecure = *(byte*)((byte*)iValue + 0) != 0;
        }
    }

    public struct GSGameplayStats
    {
        public Result mResult;
        public int mRank;
        public uint mTotalConnects;
        public uint mTotalMinutesPlayed;

        public unsafe GSGameplayStats(GSGameplayStats_t* iValue)
        {
            mResult = (Result)(*(int*)((byte*)iValue + 0));
            mRank = *(int*)((byte*)iValue + 4);
            mTotalConnects = (uint)(*(int*)((byte*)iValue + 8));
            mTotalMinutesPlayed = (uint)(*(int*)((byte*)iValue + 12));
        }
    }

    public struct GSClientGroupStatus
    {
        public SteamID mSteamIDUser;
        public SteamID mSteamIDGroup;
        public bool mMember;
        public bool mOfficer;

        public unsafe GSClientGroupStatus(GSClientGroupStatus_t* iValue)
        {
            SteamID lSteamIDUser = new SteamID(*(CSteamID*)((byte*)iValue + 0));
            mSteamIDUser = lSteamIDUser;
            SteamID lSteamIDGroup = new SteamID(*(CSteamID*)((byte*)iValue + 8));
            mSteamIDGroup = lSteamIDGroup;
            // The membership and officer flags are adjacent bytes 16 and 17, after the two 8-byte
            // IDs.
            mMember = *(byte*)((byte*)iValue + 16) != 0;
            mOfficer = *(byte*)((byte*)iValue + 17) != 0;
        }
    }

    public struct GSReputation
    {
        public Result mResult;
        public uint mReputationScore;
        public bool mBanned;
        public uint mBannedIP;
        public ushort mBannedPort;
        public ulong mBannedGameID;
        public uint mBanExpires;

        public unsafe GSReputation(GSReputation_t* iValue)
        {
            mResult = (Result)(*(int*)((byte*)iValue + 0));
            mReputationScore = (uint)(*(int*)((byte*)iValue + 4));
            // Ban details follow the banned flag: IP at 12, port at 16, game ID at 24 and expiry
            // at 32.
            mBanned = *(byte*)((byte*)iValue + 8) != 0;
            mBannedIP = (uint)(*(int*)((byte*)iValue + 12));
            mBannedPort = *(ushort*)((byte*)iValue + 16);
            // The game ID is read at 24, so bytes 18 to 23 after the 16-bit port are skipped.
            mBannedGameID = (ulong)(*(long*)((byte*)iValue + 24));
            mBanExpires = (uint)(*(int*)((byte*)iValue + 32));
        }
    }
}
