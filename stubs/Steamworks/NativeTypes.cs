// Stand-in for the platform's native client library: its id and address types, the server list
// entry and the matchmaking response objects, with the layout that the managed wrapper reads.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CSteamID
{
	internal ulong mValue;

	public CSteamID(ulong iValue)
	{
		mValue = iValue;
	}
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct CGameID
{
	internal ulong mValue;

	public CGameID(ulong iValue)
	{
		mValue = iValue;
	}
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct servernetadr_t
{
	[FieldOffset(0)] public ushort ConnectionPort;
	[FieldOffset(2)] public ushort QueryPort;
	[FieldOffset(4)] public uint IP;
}

[StructLayout(LayoutKind.Explicit, Size = 372)]
public unsafe struct gameserveritem_t
{
	[FieldOffset(0)] public servernetadr_t NetAdr;
	[FieldOffset(8)] public int Ping;
	[FieldOffset(12)] public byte HadSuccessfulResponse;
	[FieldOffset(13)] public byte DoNotRefresh;
	[FieldOffset(14)] public fixed byte GameDir[32];
	[FieldOffset(46)] public fixed byte Map[32];
	[FieldOffset(78)] public fixed byte GameDescription[64];
	[FieldOffset(144)] public uint AppID;
	[FieldOffset(148)] public int Players;
	[FieldOffset(152)] public int MaxPlayers;
	[FieldOffset(156)] public int BotPlayers;
	[FieldOffset(160)] public byte Password;
	[FieldOffset(161)] public byte Secure;
	[FieldOffset(164)] public uint TimeLastPlayed;
	[FieldOffset(168)] public int ServerVersion;
	[FieldOffset(172)] public fixed byte ServerName[64];
	[FieldOffset(236)] public fixed byte GameTags[128];
	[FieldOffset(364)] public CSteamID SteamID;
}

public enum EMatchMakingServerResponse
{
	eServerResponded = 0,
	eServerFailedToRespond = 1,
	eNoServersListedOnMasterServer = 2,
}

/// <summary>
/// Empty in this stub, whereas the platform's server list response is an abstract class whose
/// virtual methods the library calls back as servers answer.
/// </summary>
public struct MatchmakingServerListResponse
{
}

public struct MatchmakingPingResponse
{
}

public struct MatchmakingRulesResponse
{
}
