// Stand-in for the platform's native client library and the native half of the wrapper: start-up,
// shutdown, the callback pump of each side, memory release and the usage events the client receives.
using System;
using System.Runtime.InteropServices;

public static unsafe partial class Module1
{
	/// <summary>
	/// No platform client started this process, so it has to be relaunched through one: this is a
	/// licence check and it keeps refusing here.
	/// </summary>
	public static bool SteamAPI_RestartAppIfNecessary(uint iAppID)
	{
		return true;
	}

	public static bool SteamAPI_Init()
	{
		return SteamClient.Start(false);
	}

	public static void SteamAPI_Shutdown()
	{
		SteamClient.Stop(false);
	}

	public static void SteamAPI_RunCallbacks()
	{
		SteamClient.Dispatch(false);
	}

	public static bool SteamGameServer_Init()
	{
		return SteamClient.Start(true);
	}

	public static void SteamGameServer_Shutdown()
	{
		SteamClient.Stop(true);
	}

	public static void SteamGameServer_RunCallbacks()
	{
		SteamClient.Dispatch(true);
	}

	public static void TrackAppUsageEvent(CGameID iGameID, int iAppUsageEvent, sbyte* iExtraInfo)
	{
		SteamClient.AppUsageEvents.Add(new SteamClient.AppUsageEvent(iGameID.mValue, iAppUsageEvent, Marshal.PtrToStringAnsi((IntPtr)iExtraInfo)));
	}

	/// <summary>
	/// Frees a native object that this library allocated; a null or unknown pointer is left alone.
	/// </summary>
	public static void delete(void* iObject)
	{
		SteamClient.Release(iObject);
	}

	public static void* delete(void* iObject, uint iFlags)
	{
		SteamClient.Release(iObject);
		return iObject;
	}
}

public static unsafe class GlobalFunctions
{
	public static ulong GetInternalValue(CSteamID* iSteamID)
	{
		return iSteamID->mValue;
	}

	public static ulong GetInternalValue(CGameID* iGameID)
	{
		return iGameID->mValue;
	}

	public static sbyte* GetName(gameserveritem_t* iServer)
	{
		return (sbyte*)iServer->ServerName;
	}
}
