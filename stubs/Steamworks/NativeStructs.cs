// Stand-in for the platform's native client library: the notification structs it hands to the
// game, laid out with the sizes and field offsets that the managed wrapper reads.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct P2PSessionRequest_t
{
	[FieldOffset(0)] public CSteamID SteamIDRemote;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct P2PSessionConnectFail_t
{
	[FieldOffset(0)] public CSteamID SteamIDRemote;
	[FieldOffset(8)] public byte P2PSessionError;
}

[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct SocketStatusCallback_t
{
	[FieldOffset(0)] public uint Socket;
	[FieldOffset(4)] public uint ListenSocket;
	[FieldOffset(8)] public CSteamID SteamIDRemote;
	[FieldOffset(16)] public int SNetSocketState;
}

[StructLayout(LayoutKind.Explicit, Size = 1)]
public struct SteamServersConnected_t
{
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
public struct SteamServerConnectFailure_t
{
	[FieldOffset(0)] public int Result;
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
public struct SteamServersDisconnected_t
{
	[FieldOffset(0)] public int Result;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct ClientGameServerDeny_t
{
	[FieldOffset(0)] public uint AppID;
	[FieldOffset(4)] public uint GameServerIP;
	[FieldOffset(8)] public ushort GameServerPort;
	[FieldOffset(10)] public ushort Secure;
	[FieldOffset(12)] public uint Reason;
}

[StructLayout(LayoutKind.Explicit, Size = 1)]
public struct IPCFailure_t
{
	[FieldOffset(0)] public byte FailureType;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct ValidateAuthTicketResponse_t
{
	[FieldOffset(0)] public CSteamID SteamID;
	[FieldOffset(8)] public int AuthSessionResponse;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct GSClientApprove_t
{
	[FieldOffset(0)] public CSteamID SteamID;
}

[StructLayout(LayoutKind.Explicit, Size = 144)]
public unsafe struct GSClientDeny_t
{
	[FieldOffset(0)] public CSteamID SteamID;
	[FieldOffset(8)] public int DenyReason;
	[FieldOffset(12)] public fixed byte OptionalText[128];
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct GSClientKick_t
{
	[FieldOffset(0)] public CSteamID SteamID;
	[FieldOffset(8)] public int DenyReason;
}

[StructLayout(LayoutKind.Explicit, Size = 144)]
public unsafe struct GSClientAchievementStatus_t
{
	[FieldOffset(0)] public ulong SteamID;
	[FieldOffset(8)] public fixed byte Achievement[128];
	[FieldOffset(136)] public byte Unlocked;
}

[StructLayout(LayoutKind.Explicit, Size = 1)]
public struct GSPolicyResponse_t
{
	[FieldOffset(0)] public byte Secure;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct GSGameplayStats_t
{
	[FieldOffset(0)] public int Result;
	[FieldOffset(4)] public int Rank;
	[FieldOffset(8)] public uint TotalConnects;
	[FieldOffset(12)] public uint TotalMinutesPlayed;
}

[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct GSClientGroupStatus_t
{
	[FieldOffset(0)] public CSteamID SteamIDUser;
	[FieldOffset(8)] public CSteamID SteamIDGroup;
	[FieldOffset(16)] public byte Member;
	[FieldOffset(17)] public byte Officer;
}

[StructLayout(LayoutKind.Explicit, Size = 40)]
public struct GSReputation_t
{
	[FieldOffset(0)] public int Result;
	[FieldOffset(4)] public uint ReputationScore;
	[FieldOffset(8)] public byte Banned;
	[FieldOffset(12)] public uint BannedIP;
	[FieldOffset(16)] public ushort BannedPort;
	[FieldOffset(24)] public ulong BannedGameID;
	[FieldOffset(32)] public uint BanExpires;
}

[StructLayout(LayoutKind.Explicit, Size = 1)]
public struct GameOverlayActivated_t
{
	[FieldOffset(0)] public byte Active;
}

[StructLayout(LayoutKind.Explicit, Size = 128)]
public unsafe struct GameServerChangeRequested_t
{
	[FieldOffset(0)] public fixed byte Server[64];
	[FieldOffset(64)] public fixed byte Password[64];
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct GameLobbyJoinRequested_t
{
	[FieldOffset(0)] public CSteamID SteamIDLobby;
	[FieldOffset(8)] public CSteamID SteamIDFriend;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct LobbyDataUpdate_t
{
	[FieldOffset(0)] public ulong SteamIDLobby;
	[FieldOffset(8)] public ulong SteamIDMember;
}

[StructLayout(LayoutKind.Explicit, Size = 32)]
public struct LobbyChatUpdate_t
{
	[FieldOffset(0)] public ulong SteamIDLobby;
	[FieldOffset(8)] public ulong SteamIDUserChanged;
	[FieldOffset(16)] public ulong SteamIDMakingChange;
	[FieldOffset(24)] public uint ChatMemberStateChange;
}

[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct LobbyChatMsg_t
{
	[FieldOffset(0)] public ulong SteamIDLobby;
	[FieldOffset(8)] public ulong SteamIDUser;
	[FieldOffset(16)] public byte ChatEntryType;
	[FieldOffset(20)] public uint ChatID;
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
public struct DlcInstalled_t
{
	[FieldOffset(0)] public uint AppID;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct GamepadTextInputDismissed_t
{
	[FieldOffset(0)] public byte Submitted;
	[FieldOffset(4)] public uint SubmittedText;
}

[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct UserStatsReceived_t
{
	[FieldOffset(0)] public ulong GameID;
	[FieldOffset(8)] public int Result;
	[FieldOffset(16)] public CSteamID SteamIDUser;

	/// <summary>The native call-result object that waits for one such answer.</summary>
	public struct Native
	{
	}
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct UserStatsStored_t
{
	[FieldOffset(0)] public ulong GameID;
	[FieldOffset(8)] public int Result;
}

[StructLayout(LayoutKind.Explicit, Size = 152)]
public unsafe struct UserAchievementStored_t
{
	[FieldOffset(0)] public ulong GameID;
	[FieldOffset(8)] public byte GroupAchievement;
	[FieldOffset(9)] public fixed byte AchievementName[128];
	[FieldOffset(140)] public uint CurProgress;
	[FieldOffset(144)] public uint MaxProgress;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct UserStatsUnloaded_t
{
	[FieldOffset(0)] public CSteamID SteamIDUser;
}

[StructLayout(LayoutKind.Explicit, Size = 144)]
public unsafe struct UserAchievementIconFetched_t
{
	[FieldOffset(0)] public CGameID GameID;
	[FieldOffset(8)] public fixed byte AchievementName[128];
	[FieldOffset(136)] public byte Achieved;
	[FieldOffset(140)] public int IconHandle;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct LeaderboardFindResult_t
{
	[FieldOffset(0)] public ulong SteamLeaderboard;
	[FieldOffset(8)] public byte LeaderboardFound;

	/// <summary>The native call-result object that waits for one such answer.</summary>
	public struct Native
	{
	}
}

[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct LeaderboardScoresDownloaded_t
{
	[FieldOffset(0)] public ulong SteamLeaderboard;
	[FieldOffset(8)] public ulong SteamLeaderboardEntries;
	[FieldOffset(16)] public int EntryCount;

	/// <summary>The native call-result object that waits for one such answer.</summary>
	public struct Native
	{
	}
}

[StructLayout(LayoutKind.Explicit, Size = 32)]
public struct LeaderboardScoreUploaded_t
{
	[FieldOffset(0)] public byte Success;
	[FieldOffset(8)] public ulong SteamLeaderboard;
	[FieldOffset(16)] public int Score;
	[FieldOffset(20)] public byte ScoreChanged;
	[FieldOffset(24)] public int GlobalRankNew;
	[FieldOffset(28)] public int GlobalRankPrevious;

	/// <summary>The native call-result object that waits for one such answer.</summary>
	public struct Native
	{
	}
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct NumberOfCurrentPlayers_t
{
	[FieldOffset(0)] public byte Success;
	[FieldOffset(4)] public int Players;

	/// <summary>The native call-result object that waits for one such answer.</summary>
	public struct Native
	{
	}
}

[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct LobbyEnter_t
{
	[FieldOffset(0)] public ulong SteamIDLobby;
	[FieldOffset(8)] public uint ChatPermissions;
	[FieldOffset(12)] public byte Locked;
	[FieldOffset(16)] public uint ChatRoomEnterResponse;

	/// <summary>The native call-result object that waits for one such answer.</summary>
	public struct Native
	{
	}
}

[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct LobbyGameCreated_t
{
	[FieldOffset(0)] public ulong SteamIDLobby;
	[FieldOffset(8)] public ulong SteamIDGameServer;
	[FieldOffset(16)] public uint IP;
	[FieldOffset(20)] public ushort Port;
}

[StructLayout(LayoutKind.Explicit, Size = 4)]
public struct LobbyMatchList_t
{
	[FieldOffset(0)] public uint LobbiesMatching;

	/// <summary>The native call-result object that waits for one such answer.</summary>
	public struct Native
	{
	}
}

[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct LobbyKicked_t
{
	[FieldOffset(0)] public ulong SteamIDLobby;
	[FieldOffset(8)] public ulong SteamIDAdmin;
	[FieldOffset(16)] public byte KickedDueToDisconnect;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct LobbyCreated_t
{
	[FieldOffset(0)] public int Result;
	[FieldOffset(8)] public ulong SteamIDLobby;

	/// <summary>The native call-result object that waits for one such answer.</summary>
	public struct Native
	{
	}
}
