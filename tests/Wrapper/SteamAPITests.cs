/*
 * Tests a wrapper that turns native notification structs into managed events. Most tests call
 * Init, attach handlers to the static events on SteamAPI or SteamGameServer, queue native structs
 * with SteamClient.Queue, then pump with RunCallbacks and check what the handlers received. Each
 * finally block removes the handlers and shuts down, so static state does not carry into the next
 * test. Other tests build a managed struct from a raw pointer, call RestartAppIfNecessary, or
 * check the usage-event record kept by SteamClient.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SteamWrapper;
using Xunit;

namespace Tests.Wrapper
{
    public class SteamAPITests
    {
        /// <summary>
        /// Copies the ASCII bytes of the text into a native buffer and adds a NUL terminator, with
        /// no bounds check. The buffer must hold text length plus one bytes: "caught cheating" is
        /// 15 characters, so 16 bytes are written.
        /// </summary>
        private static unsafe void WriteAnsi(byte* iBuffer, string iText)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(iText);
            for (int i = 0; i < bytes.Length; i++)
                iBuffer[i] = bytes[i];
            // The terminator is what lets the wrapper read the buffer back as a C string that ends
            // after byte 15.
            iBuffer[bytes.Length] = 0;
        }

        [Fact]
        public unsafe void ClientNotificationArrivesWithEveryFieldAtItsOffset()
        {
            Assert.True(SteamAPI.Init());
            List<GSClientDeny> denies = new List<GSClientDeny>();
            List<LobbyChatUpdate> updates = new List<LobbyChatUpdate>();
            List<P2PSessionRequest> requests = new List<P2PSessionRequest>();
            // The delegates are kept in locals so the finally block removes the same instances it
            // added.
            Action<GSClientDeny> onDeny = denies.Add;
            Action<LobbyChatUpdate> onUpdate = updates.Add;
            Action<P2PSessionRequest> onRequest = requests.Add;
            SteamAPI.GSClientDeny += onDeny;
            SteamAPI.LobbyChatUpdate += onUpdate;
            SteamAPI.P2PSessionRequest += onRequest;
            try
            {
                GSClientDeny_t deny = new GSClientDeny_t { SteamID = new CSteamID(0x0110000100000042UL), DenyReason = (int)DenyReason.Cheater };
                // OptionalText is written in place on the local struct, so the text is inside the
                // struct when it is queued by value.
                WriteAnsi(deny.OptionalText, "caught cheating");
                SteamClient.Queue(deny);
                SteamClient.Queue(new LobbyChatUpdate_t { SteamIDLobby = 0x0186000000000001UL, SteamIDUserChanged = 11, SteamIDMakingChange = 12, ChatMemberStateChange = 0x2 });
                SteamClient.Queue(new P2PSessionRequest_t { SteamIDRemote = new CSteamID(0xFFFFFFFFFFFFFFFEUL) });
                // Queue only stores the struct, and no handler runs until RunCallbacks.
                Assert.Empty(denies);

                // One pump delivers all three queued structs, each to the event of its own type.
                SteamAPI.RunCallbacks();

                GSClientDeny d = Assert.Single(denies);
                Assert.Equal(0x0110000100000042UL, d.mSteamID.AsUInt64);
                Assert.Equal(DenyReason.Cheater, d.mDenyReason);
                // The string comes back cut at the terminator written by WriteAnsi.
                Assert.Equal("caught cheating", d.mOptionalText);
                LobbyChatUpdate u = Assert.Single(updates);
                Assert.Equal(0x0186000000000001UL, u.mSteamIDLobby);
                Assert.Equal(11UL, u.mSteamIDUserChanged);
                Assert.Equal(12UL, u.mSteamIDMakingChange);
                Assert.Equal(0x2u, u.mRgfChatMemberStateChange);
                // A SteamID built from the native id keeps all 64 bits and compares by value.
                SteamID remote = Assert.Single(requests).mSteamIDRemote;
                Assert.Equal(0xFFFFFFFFFFFFFFFEUL, remote.AsUInt64);
                Assert.True(remote == new SteamID(0xFFFFFFFFFFFFFFFEUL));
                Assert.False(remote != new SteamID(0xFFFFFFFFFFFFFFFEUL));

                // Each notification is handed on once.
                SteamAPI.RunCallbacks();
                // The second pump finds the queue already drained, so the count stays at one.
                Assert.Single(denies);
            }
            finally
            {
                SteamAPI.GSClientDeny -= onDeny;
                SteamAPI.LobbyChatUpdate -= onUpdate;
                SteamAPI.P2PSessionRequest -= onRequest;
                // Shutdown is in finally, so a failed assert still leaves the API uninitialised
                // for the next test.
                SteamAPI.Shutdown();
            }
        }

        [Fact]
        public void GameServerNotificationArrivesOnlyThroughTheGameServerPump()
        {
            Assert.True(SteamAPI.Init());
            Assert.True(SteamGameServer.Init());
            List<ulong> client = new List<ulong>();
            List<ulong> server = new List<ulong>();
            Action<GSClientApprove> onClient = e => client.Add(e.mSteamID.AsUInt64);
            Action<GSClientApprove> onServer = e => server.Add(e.mSteamID.AsUInt64);
            SteamAPI.GSClientApprove += onClient;
            SteamGameServer.GSClientApprove += onServer;
            try
            {
                // Passing true places the struct on the game-server side instead of the client
                // side.
                SteamClient.Queue(new GSClientApprove_t { SteamID = new CSteamID(77) }, true);

                // The client pump does not drain the game-server notifications.
                SteamAPI.RunCallbacks();
                Assert.Empty(server);

                SteamGameServer.RunCallbacks();
                Assert.Equal(new[] { 77UL }, server);
                // Even after both pumps, the client handler never sees the game-server
                // notification.
                Assert.Empty(client);
            }
            finally
            {
                SteamAPI.GSClientApprove -= onClient;
                SteamGameServer.GSClientApprove -= onServer;
                SteamGameServer.Shutdown();
                SteamAPI.Shutdown();
            }
        }

        [Fact]
        public unsafe void StatsResultReadsTheUserAfterTheAlignmentGap()
        {
            // The constructor reads straight from a pointer to the native struct, so no Init or
            // queue is involved.
            UserStatsReceived_t native = new UserStatsReceived_t { GameID = 42, Result = 1, SteamIDUser = new CSteamID(76561197960265729) };
            UserStatsReceived received = new UserStatsReceived(&native);
            Assert.Equal(42ul, received.mGameID);
            Assert.Equal((Result)1, received.mResult);
            Assert.Equal(76561197960265729ul, received.mSteamIDUser.AsUInt64);
        }

        [Fact]
        public void NothingFiresAfterShutdownOrForAStatsNotification()
        {
            Assert.True(SteamAPI.Init());
            Assert.True(SteamGameServer.Init());
            int fired = 0;
            Action<DlcInstalled> onDlc = e => fired++;
            Action<GSReputation> onReputation = e => fired++;
            SteamAPI.DlcInstalled += onDlc;
            SteamGameServer.GSReputation += onReputation;
            try
            {
                // The stats notification is read but raises no event, as the wrapper is written.
                SteamClient.Queue(new UserStatsReceived_t { GameID = 42, SteamIDUser = new CSteamID(5) });
                // The pump consumes the stats struct, so it cannot fire any handler later in this
                // test.
                SteamAPI.RunCallbacks();
                Assert.Equal(0, fired);

                // Queued before and after shutdown: neither arrives.
                SteamClient.Queue(new DlcInstalled_t { AppID = 1 });
                SteamClient.Queue(new GSReputation_t { ReputationScore = 3 }, true);
                // Shutting down drops both structs queued just above.
                SteamAPI.Shutdown();
                SteamGameServer.Shutdown();
                // A struct queued after shutdown is also never delivered.
                SteamClient.Queue(new DlcInstalled_t { AppID = 2 });
                SteamAPI.RunCallbacks();
                SteamGameServer.RunCallbacks();
                Assert.Equal(0, fired);
            }
            finally
            {
                SteamAPI.DlcInstalled -= onDlc;
                SteamGameServer.GSReputation -= onReputation;
                // On the normal path each Shutdown here runs a second time, so the test relies on
                // a repeated Shutdown passing without error.
                SteamAPI.Shutdown();
                SteamGameServer.Shutdown();
            }
        }

        [Fact]
        public void RestartAppIfNecessaryKeepsRefusing()
        {
            Assert.True(SteamAPI.RestartAppIfNecessary(42910));
        }

        [Fact]
        public void TwoArgumentUsageEventReachesTheClientWithEmptyExtraInfo()
        {
            // AppUsageEvents is shared by every caller, so the test notes its length first and
            // reads only the entry it adds.
            int before = SteamClient.AppUsageEvents.Count;

            // This is the two-argument overload, and a default GameID gives id 0.
            SteamUser.TrackAppUsageEvent(new GameID(), 3);

            SteamClient.AppUsageEvent e = SteamClient.AppUsageEvents[before];
            Assert.Equal(3, e.Event);
            Assert.Equal(0UL, e.GameID);
            // The missing extra info is recorded as an empty string, not null.
            Assert.Equal("", e.ExtraInfo);
        }
    }
}
