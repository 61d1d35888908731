using System;
using System.Runtime.InteropServices;

namespace SteamWrapper
{
	public static partial class SteamUser
	{
		/// <summary>
		/// Hands the usage event to the native client, the extra information as an ANSI string.
		/// </summary>
		public static unsafe void TrackAppUsageEvent(GameID gameID, int eAppUsageEvent, string pchExtraInfo)
		{
			IntPtr extraInfo = Marshal.StringToHGlobalAnsi(pchExtraInfo);
			try
			{
				Module1.TrackAppUsageEvent(new CGameID(gameID.value), eAppUsageEvent, (sbyte*)extraInfo);
			}
			finally
			{
				Marshal.FreeHGlobal(extraInfo);
			}
		}
	}
}
