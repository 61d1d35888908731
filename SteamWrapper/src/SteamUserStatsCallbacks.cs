/*
 * Copies stats, achievement and leaderboard callback records from native memory into managed
 * structs by reading each field at a fixed byte offset. Game IDs and leaderboard handles stay raw
 * 64-bit integers except in the two achievement records, which use GameID, and user IDs become
 * SteamID. Inline achievement names are read as null-terminated ANSI text.
 */
using System;
using System.Runtime.InteropServices;

namespace SteamWrapper
{
    public struct UserStatsReceived
    {
        public ulong mGameID;
        public Result mResult;
        public SteamID mSteamIDUser;

        public unsafe UserStatsReceived(UserStatsReceived_t* iValue)
        {
            mGameID = (ulong)(*(long*)((byte*)iValue + 0));
            mResult = (Result)(*(int*)((byte*)iValue + 8));
            // The user ID sits at 16: the 4-byte result is followed by a gap that aligns the ID to 8
            // bytes.
            SteamID lSteamIDUser = new SteamID(*(CSteamID*)((byte*)iValue + 16));
            mSteamIDUser = lSteamIDUser;
        }
    }

    public struct UserStatsStored
    {
        public ulong mGameID;
        public Result mResult;

        public unsafe UserStatsStored(UserStatsStored_t* iValue)
        {
            mGameID = (ulong)(*(long*)((byte*)iValue + 0));
            mResult = (Result)(*(int*)((byte*)iValue + 8));
        }
    }

    public struct UserAchievementStored
    {
        public GameID mGameID;
        public bool mGroupAchievement;
        public String mAchievementName;
        public uint mCurProgress;
        public uint mMaxProgress;

        public unsafe UserAchievementStored(UserAchievementStored_t* iValue)
        {
            // The game ID is written straight into the field's value rather than through a
            // constructor.
            mGameID.value = (ulong)(*(long*)((byte*)iValue + 0));
            mGroupAchievement = *(byte*)((byte*)iValue + 8) != 0;
            // The name buffer starts at 9, directly after the one-byte group flag, and the
            // progress counters follow at 140 and 144.
            IntPtr lAchievementName = new IntPtr((byte*)iValue + 9);
            mAchievementName = Marshal.PtrToStringAnsi(lAchievementName);
            mCurProgress = (uint)(*(int*)((byte*)iValue + 140));
            mMaxProgress = (uint)(*(int*)((byte*)iValue + 144));
        }
    }

    public struct LeaderboardFindResult
    {
        public ulong mSteamLeaderboard;
        public bool mLeaderboardFound;

        public unsafe LeaderboardFindResult(LeaderboardFindResult_t* iValue)
        {
            mSteamLeaderboard = (ulong)(*(long*)((byte*)iValue + 0));
            // The found flag is a byte and is true for any non-zero value.
            mLeaderboardFound = *(byte*)((byte*)iValue + 8) != 0;
        }
    }

    public struct LeaderboardScoresDownloaded
    {
        public ulong mSteamLeaderboard;
        public ulong mSteamLeaderboardEntries;
        public int mEntryCount;

        public unsafe LeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t* iValue)
        {
            mSteamLeaderboard = (ulong)(*(long*)((byte*)iValue + 0));
            // The entries handle is copied as a raw number; this struct does not read the entries
            // themselves, only their count at 16.
            mSteamLeaderboardEntries = (ulong)(*(long*)((byte*)iValue + 8));
            mEntryCount = *(int*)((byte*)iValue + 16);
        }
    }

    public struct LeaderboardScoreUploaded
    {
        public bool mSuccess;
        public ulong mSteamLeaderboard;
        public int mScore;
        public bool mScoreChanged;
        public int mGlobalRankNew;
        public int mGlobalRankPrevious;

        public unsafe LeaderboardScoreUploaded(LeaderboardScoreUploaded_t* iValue)
        {
            mSuccess = *(byte*)((byte*)iValue + 0) != 0;
            // Success is a byte at 0 and the leaderboard handle is at 8, so bytes 1 to 7 are
            // skipped.
            mSteamLeaderboard = (ulong)(*(long*)((byte*)iValue + 8));
            mScore = *(int*)((byte*)iValue + 16);
            mScoreChanged = *(byte*)((byte*)iValue + 20) != 0;
            // Both ranks are signed 32-bit values read from 24 and 28.
            mGlobalRankNew = *(int*)((byte*)iValue + 24);
            mGlobalRankPrevious = *(int*)((byte*)iValue + 28);
        }
    }

    public struct NumberOfCurrentPlayers
    {
        public bool mSuccess;
        public int mPlayers;

        public unsafe NumberOfCurrentPlayers(NumberOfCurrentPlayers_t* iValue)
        {
            mSuccess = *(byte*)((byte*)iValue + 0) != 0;
            // The player count at 4 is read whatever the success byte holds.
            mPlayers = *(int*)((byte*)iValue + 4);
        }
    }

    public struct UserStatsUnloaded
    {
        public SteamID mSteamIDUser;

        public unsafe UserStatsUnloaded(UserStatsUnloaded_t* iValue)
        {
            SteamID lSteamIDUser = new SteamID(*(CSteamID*)((byte*)iValue + 0));
            mSteamIDUser = lSteamIDUser;
        }
    }

    public struct UserAchievementIconFetched
    {
        public GameID mGameID;
        public String mAchievementName;
        public bool mAchieved;
        public int mIconHandle;

        public unsafe UserAchievementIconFetched(UserAchievementIconFetched_t* iValue)
        {
            // This game ID goes through the GameID constructor from the native ID type, unlike the
            // one in the achievement-stored record.
            GameID lGameID = new GameID(*(CGameID*)((byte*)iValue + 0));
            mGameID = lGameID;
            IntPtr lAchievementName = new IntPtr((byte*)iValue + 8);
            mAchievementName = Marshal.PtrToStringAnsi(lAchievementName);
            // The achieved flag is at 136 and the icon handle at 140, after the inline name that
            // starts at 8.
            mAchieved = *(byte*)((byte*)iValue + 136) != 0;
            mIconHandle = *(int*)((byte*)iValue + 140);
        }
    }
}
