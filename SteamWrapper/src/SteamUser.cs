/*
 * Adds a two-argument TrackAppUsageEvent overload that passes an empty string as the third
 * argument.
 */
namespace SteamWrapper
{
	public static partial class SteamUser
	{
		public static void TrackAppUsageEvent(GameID gameID, int eAppUsageEvent)
		{
			TrackAppUsageEvent(gameID, eAppUsageEvent, "");
		}
	}
}
