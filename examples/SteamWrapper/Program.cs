/*
 * Subscribes a handler to four wrapper events, queues one notification for each through
 * SteamClient, and pumps both sides so that the handlers print. It then sends a usage event and
 * lists what SteamClient recorded. Last, it prints how many DLC notifications arrive after
 * Shutdown.
 */
using System;
using SteamWrapper;

namespace SteamWrapperExample
{
    /// <summary>
    /// Starts the wrapper, plays the platform's part by queueing a few notifications through the
    /// platform stand-in, pumps them into the wrapper's events and prints what arrived.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // Both sides must start. A failure of either ends the run before any handler is
            // attached.
            if (!SteamAPI.Init() || !SteamGameServer.Init())
            {
                Console.WriteLine("The platform did not start.");
                return;
            }

            SteamAPI.P2PSessionRequest += e => Console.WriteLine("P2PSessionRequest: remote {0}", e.mSteamIDRemote.AsUInt64);
            SteamAPI.LobbyChatMsg += e => Console.WriteLine("LobbyChatMsg: lobby {0}, user {1}, entry type {2}, chat {3}", e.mSteamIDLobby, e.mSteamIDUser, e.mChatEntryType, e.mChatID);
            int dlcNotifications = 0;
            SteamAPI.DlcInstalled += e => { dlcNotifications++; Console.WriteLine("DlcInstalled: app {0}", e.mAppID); };
            SteamGameServer.GSClientApprove += e => Console.WriteLine("GSClientApprove: user {0}", e.mSteamID.AsUInt64);

            SteamClient.Queue(new P2PSessionRequest_t { SteamIDRemote = new CSteamID(76561197960265729UL) });
            SteamClient.Queue(new LobbyChatMsg_t { SteamIDLobby = 109775241021923328UL, SteamIDUser = 76561197960265730UL, ChatEntryType = 1, ChatID = 7 });
            SteamClient.Queue(new DlcInstalled_t { AppID = 73093 });
            // Queued with true, unlike the others, for the game server's side, where the
            // GSClientApprove handler is subscribed.
            SteamClient.Queue(new GSClientApprove_t { SteamID = new CSteamID(76561197960265731UL) }, true);

            SteamAPI.RunCallbacks();
            SteamGameServer.RunCallbacks();

            SteamUser.TrackAppUsageEvent(new GameID(), 1, "example");
            foreach (SteamClient.AppUsageEvent e in SteamClient.AppUsageEvents)
                Console.WriteLine("The client received usage event {0} for game {1}: \"{2}\"", e.Event, e.GameID, e.ExtraInfo);

            // Saved so that the last line counts only the DLC notifications handled after
            // Shutdown.
            int beforeShutdown = dlcNotifications;
            SteamGameServer.Shutdown();
            SteamAPI.Shutdown();

            // Queued after both sides have shut down. The printed count is 0 unless the DLC
            // handler still fires.
            SteamClient.Queue(new DlcInstalled_t { AppID = 99999 });
            SteamAPI.RunCallbacks();
            Console.WriteLine("DlcInstalled notifications that arrived after shutdown: {0}", dlcNotifications - beforeShutdown);
        }
    }
}
