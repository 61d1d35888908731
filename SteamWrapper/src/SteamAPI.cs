/*
 * Connects a native game-platform library to managed code through one static class. Init starts
 * the library, then for each public event it builds a delegate to a private On* method, turns that
 * delegate into a function pointer and passes it to a Module1 Create*Callback call, keeping both
 * the delegate and the returned native object in static fields. When native code calls one of
 * those pointers, the On* method wraps the raw struct pointer in a managed object and hands it to
 * a raise_* method, which invokes the matching public event. RunCallbacks forwards to the native
 * dispatch call, and Shutdown stops the library and then deletes each native callback object Init
 * created.
 */
using System;
using System.Runtime.InteropServices;

namespace SteamWrapper
{
    /// <summary>
    /// All state is static, so subscribers attach to the class itself and every registration made
    /// by Init is shared by the whole AppDomain. Handlers stay attached until removed with -=,
    /// because nothing here clears an event.
    /// </summary>
    public static class SteamAPI
    {
        #region Events

        /// <summary>
        /// fired when some user tries to connect to us, client can choose whether or not he wants to talk to this user at that point
        /// </summary>
        public static event Action<P2PSessionRequest> P2PSessionRequest;

        /// <summary>
        /// fired when we've decided to give up on trying to send this user data, typically this means we could't traverse a NAT
        /// </summary>
        public static event Action<P2PSessionConnectFail> P2PSessionConnectFail;

        /// <summary>
        /// Carries the SocketStatusCallback wrapper built by OnSocketStatusCallback. Like every
        /// event in this class, it can fire only after Init has registered its native callback,
        /// because its raise_* method is called from nowhere but its On* method, and that On*
        /// method is reachable only through the delegate Init creates.
        /// </summary>
        public static event Action<SocketStatusCallback> SocketStatusCallback;

        /// <summary>
        /// Subscribers get the wrapper that OnSteamServersConnected builds, and each handler runs
        /// in turn inside the native call that reached that method.
        /// </summary>
        public static event Action<SteamServersConnected> SteamServersConnected;

        /// <summary>
        /// Registered in Init between SteamServersConnected and SteamServersDisconnected, but each
        /// of the three has its own delegate, its own native callback object and its own raise_*
        /// method, so they fire independently of each other.
        /// </summary>
        public static event Action<SteamServerConnectFailure> SteamServerConnectFailure;

        public static event Action<SteamServersDisconnected> SteamServersDisconnected;

        /// <summary>
        /// fired when something occurs that means the Steam client can no longer send data to the game server
        /// </summary>
        public static event Action<ClientGameServerDeny> ClientGameServerDeny;

        /// <summary>
        /// Raised from OnIPCFailure. The managed IPCFailure wrapper it carries is the only form in
        /// which handlers see the native IPCFailure_t data.
        /// </summary>
        public static event Action<IPCFailure> IPCFailure;

        /// <summary>
        /// fired when a user is authenticated with Steam
        /// </summary>
        public static event Action<ValidateAuthTicketResponse> ValidateAuthTicketResponse;

        /// <summary>
        /// Each GS-prefixed event from here down to GSReputation has its own native callback
        /// object. Init creates these objects right after the ValidateAuthTicketResponse one, and
        /// Shutdown deletes them in that same order.
        /// </summary>
        public static event Action<GSClientApprove> GSClientApprove;

        public static event Action<GSClientDeny> GSClientDeny;

        public static event Action<GSClientKick> GSClientKick;

        public static event Action<GSClientAchievementStatus> GSClientAchievementStatus;

        public static event Action<GSPolicyResponse> GSPolicyResponse;

        public static event Action<GSGameplayStats> GSGameplayStats;

        public static event Action<GSClientGroupStatus> GSClientGroupStatus;

        public static event Action<GSReputation> GSReputation;

        /// <summary>
        /// This event and the two request events after it are registered in Init after all
        /// GS-prefixed callbacks and before the lobby ones.
        /// </summary>
        public static event Action<GameOverlayActivated> GameOverlayActivated;

        public static event Action<GameServerChangeRequested> GameServerChangeRequested;

        public static event Action<GameLobbyJoinRequested> GameLobbyJoinRequested;

        /// <summary>
        /// The three lobby events share no state. Each has its own delegate field, native callback
        /// pointer and raise_* method, so subscribing to one has no effect on the others.
        /// </summary>
        public static event Action<LobbyDataUpdate> LobbyDataUpdate;

        public static event Action<LobbyChatUpdate> LobbyChatUpdate;

        public static event Action<LobbyChatMsg> LobbyChatMsg;

        /// <summary>
        /// called when a new dlc was successfully installed
        /// </summary>
        public static event Action<DlcInstalled> DlcInstalled;

        /// <summary>
        /// Raised from RunCallbacks when gamepad text input is closed.
        /// </summary>
        public static event Action<GamepadTextInputDismissed> GamepadTextInputDismissed;


        #endregion Events

        #region Callbacks

        #region Members

        /// <summary>
        /// Native callback objects returned by the Module1 Create*Callback calls in Init. Each one
        /// stays null until Init gets past its SteamAPI_Init check, and Shutdown passes only the
        /// non-null ones to the matching Delete call.
        /// </summary>
        private static unsafe P2PSessionRequestCallback* mP2PSessionRequest;
        private static unsafe P2PSessionConnectFailCallback* mP2PSessionConnectFail;
        private static unsafe SocketStatusCallbackCallback* mSocketStatusCallback;
        private static unsafe SteamServersConnectedCallback* mSteamServersConnected;
        private static unsafe SteamServerConnectFailureCallback* mSteamServerConnectFailure;
        private static unsafe SteamServersDisconnectedCallback* mSteamServersDisconnected;
        private static unsafe ClientGameServerDenyCallback* mClientGameServerDeny;
        private static unsafe IPCFailureCallback* mIPCFailure;
        private static unsafe ValidateAuthTicketResponseCallback* mValidateAuthTicketResponse;
        private static unsafe GSClientApproveCallback* mGSClientApprove;
        private static unsafe GSClientDenyCallback* mGSClientDeny;
        private static unsafe GSClientKickCallback* mGSClientKick;
        private static unsafe GSClientAchievementStatusCallback* mGSClientAchievementStatus;
        private static unsafe GSPolicyResponseCallback* mGSPolicyResponse;
        private static unsafe GSGameplayStatsCallback* mGSGameplayStats;
        private static unsafe GSClientGroupStatusCallback* mGSClientGroupStatus;
        private static unsafe GSReputationCallback* mGSReputation;
        private static unsafe GameOverlayActivatedCallback* mGameOverlayActivated;
        private static unsafe GameServerChangeRequestedCallback* mGameServerChangeRequested;
        private static unsafe GameLobbyJoinRequestedCallback* mGameLobbyJoinRequested;
        private static unsafe LobbyDataUpdateCallback* mLobbyDataUpdate;
        private static unsafe LobbyChatUpdateCallback* mLobbyChatUpdate;
        private static unsafe LobbyChatMsgCallback* mLobbyChatMsg;
        private static unsafe DlcInstalledCallback* mDlcInstalled;
        private static unsafe GamepadTextInputDismissedCallback* mGamepadTextInputDismissed;

        #endregion Members

        #region Methods

        /// <summary>
        /// Delegates whose function pointers were handed to native code in Init.
        /// Marshal.GetFunctionPointerForDelegate does not keep a delegate alive, so these static
        /// fields are what stop the garbage collector from reclaiming them while native code may
        /// still call the pointer. Holding a delegate only in a local variable would leave native
        /// code holding a pointer to a collected delegate.
        /// </summary>
        private static unsafe D_P2PSessionRequest_t mOnP2PSessionRequest;
        private static unsafe D_P2PSessionConnectFail_t mOnP2PSessionConnectFail;
        private static unsafe D_SocketStatusCallback_t mOnSocketStatusCallback;
        private static unsafe D_SteamServersConnected_t mOnSteamServersConnected;
        private static unsafe D_SteamServerConnectFailure_t mOnSteamServerConnectFailure;
        private static unsafe D_SteamServersDisconnected_t mOnSteamServersDisconnected;
        private static unsafe D_ClientGameServerDeny_t mOnClientGameServerDeny;
        private static unsafe D_IPCFailure_t mOnIPCFailure;
        private static unsafe D_ValidateAuthTicketResponse_t mOnValidateAuthTicketResponse;
        private static unsafe D_GSClientApprove_t mOnGSClientApprove;
        private static unsafe D_GSClientDeny_t mOnGSClientDeny;
        private static unsafe D_GSClientKick_t mOnGSClientKick;
        private static unsafe D_GSClientAchievementStatus_t mOnGSClientAchievementStatus;
        private static unsafe D_GSPolicyResponse_t mOnGSPolicyResponse;
        private static unsafe D_GSGameplayStats_t mOnGSGameplayStats;
        private static unsafe D_GSClientGroupStatus_t mOnGSClientGroupStatus;
        private static unsafe D_GSReputation_t mOnGSReputation;
        private static unsafe D_UserStatsReceived_t mOnUserStatsReceived;
        private static unsafe D_UserStatsStored_t mOnUserStatsStored;
        private static unsafe D_UserAchievementStored_t mOnUserAchievementStored;
        private static unsafe D_LeaderboardFindResult_t mOnLeaderboardFindResult;
        private static unsafe D_LeaderboardScoresDownloaded_t mOnLeaderboardScoresDownloaded;
        private static unsafe D_LeaderboardScoreUploaded_t mOnLeaderboardScoreUploaded;
        private static unsafe D_NumberOfCurrentPlayers_t mOnNumberOfCurrentPlayers;
        private static unsafe D_UserStatsUnloaded_t mOnUserStatsUnloaded;
        private static unsafe D_UserAchievementIconFetched_t mOnUserAchievementIconFetched;
        private static unsafe D_GameOverlayActivated_t mOnGameOverlayActivated;
        private static unsafe D_GameServerChangeRequested_t mOnGameServerChangeRequested;
        private static unsafe D_GameLobbyJoinRequested_t mOnGameLobbyJoinRequested;
        private static unsafe D_GamepadTextInputDismissed_t mOnGamepadTextInputDismissed;
        private static unsafe D_LobbyDataUpdate_t mOnLobbyDataUpdate;
        private static unsafe D_LobbyChatUpdate_t mOnLobbyChatUpdate;
        private static unsafe D_LobbyChatMsg_t mOnLobbyChatMsg;
        private static unsafe D_DlcInstalled_t mOnDlcInstalled;

        /// <summary>
        /// Every raise_* method has this shape. It copies the event's current delegate into a
        /// local, null-checks the copy and invokes the copy. Without the copy, a handler removed on
        /// another thread between the check and the call could leave the field null at the moment
        /// of invocation.
        /// </summary>
        private static void raise_P2PSessionRequest(P2PSessionRequest iValue)
        {
            Action<P2PSessionRequest> handler = P2PSessionRequest;
            if (handler != null)
            {
                // A multicast delegate invokes its handlers in subscription order. If one handler
                // throws, the later ones are skipped and the exception propagates out of
                // OnP2PSessionRequest, which has no catch.
                handler(iValue);
            }
        }

        /// <summary>
        /// The same copy-then-check pattern applies here. With no subscribers, the wrapper passed
        /// in is simply dropped.
        /// </summary>
        private static void raise_P2PSessionConnectFail(P2PSessionConnectFail iValue)
        {
            Action<P2PSessionConnectFail> handler = P2PSessionConnectFail;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_SocketStatusCallback(SocketStatusCallback iValue)
        {
            Action<SocketStatusCallback> handler = SocketStatusCallback;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        /// <summary>
        /// Reached only from OnSteamServersConnected. There is no separate managed record of
        /// connection state, so a subscriber that needs to know whether the servers are connected
        /// has to track it from this event and the disconnect event.
        /// </summary>
        private static void raise_SteamServersConnected(SteamServersConnected iValue)
        {
            Action<SteamServersConnected> handler = SteamServersConnected;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_SteamServerConnectFailure(SteamServerConnectFailure iValue)
        {
            Action<SteamServerConnectFailure> handler = SteamServerConnectFailure;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_SteamServersDisconnected(SteamServersDisconnected iValue)
        {
            Action<SteamServersDisconnected> handler = SteamServersDisconnected;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_ClientGameServerDeny(ClientGameServerDeny iValue)
        {
            Action<ClientGameServerDeny> handler = ClientGameServerDeny;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_IPCFailure(IPCFailure iValue)
        {
            Action<IPCFailure> handler = IPCFailure;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        /// <summary>
        /// No filtering happens here or in OnValidateAuthTicketResponse, so every response that
        /// arrives through the native callback reaches every subscriber, whatever its contents.
        /// </summary>
        private static void raise_ValidateAuthTicketResponse(ValidateAuthTicketResponse iValue)
        {
            Action<ValidateAuthTicketResponse> handler = ValidateAuthTicketResponse;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_GSClientApprove(GSClientApprove iValue)
        {
            Action<GSClientApprove> handler = GSClientApprove;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_GSClientDeny(GSClientDeny iValue)
        {
            Action<GSClientDeny> handler = GSClientDeny;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        /// <summary>
        /// Raised for each GSClientKick notification. Any decision about the kicked client is left
        /// entirely to the handlers.
        /// </summary>
        private static void raise_GSClientKick(GSClientKick iValue)
        {
            Action<GSClientKick> handler = GSClientKick;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_GSClientAchievementStatus(GSClientAchievementStatus iValue)
        {
            Action<GSClientAchievementStatus> handler = GSClientAchievementStatus;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_GSPolicyResponse(GSPolicyResponse iValue)
        {
            Action<GSPolicyResponse> handler = GSPolicyResponse;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_GSGameplayStats(GSGameplayStats iValue)
        {
            Action<GSGameplayStats> handler = GSGameplayStats;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_GSClientGroupStatus(GSClientGroupStatus iValue)
        {
            Action<GSClientGroupStatus> handler = GSClientGroupStatus;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_GSReputation(GSReputation iValue)
        {
            Action<GSReputation> handler = GSReputation;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_GameOverlayActivated(GameOverlayActivated iValue)
        {
            Action<GameOverlayActivated> handler = GameOverlayActivated;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_GameServerChangeRequested(GameServerChangeRequested iValue)
        {
            Action<GameServerChangeRequested> handler = GameServerChangeRequested;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_GameLobbyJoinRequested(GameLobbyJoinRequested iValue)
        {
            Action<GameLobbyJoinRequested> handler = GameLobbyJoinRequested;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        /// <summary>
        /// Although declared after GameLobbyJoinRequested, this event's native callback is created
        /// last in Init, after DlcInstalled.
        /// </summary>
        private static void raise_GamepadTextInputDismissed(GamepadTextInputDismissed iValue)
        {
            Action<GamepadTextInputDismissed> handler = GamepadTextInputDismissed;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_LobbyDataUpdate(LobbyDataUpdate iValue)
        {
            Action<LobbyDataUpdate> handler = LobbyDataUpdate;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_LobbyChatUpdate(LobbyChatUpdate iValue)
        {
            Action<LobbyChatUpdate> handler = LobbyChatUpdate;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        private static void raise_LobbyChatMsg(LobbyChatMsg iValue)
        {
            Action<LobbyChatMsg> handler = LobbyChatMsg;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        /// <summary>
        /// Reached only from OnDlcInstalled, the last On* method whose delegate is stored in a
        /// field.
        /// </summary>
        private static void raise_DlcInstalled(DlcInstalled iValue)
        {
            Action<DlcInstalled> handler = DlcInstalled;
            if (handler != null)
            {
                handler(iValue);
            }
        }

        /// <summary>
        /// This is the target of mOnP2PSessionRequest. Native code calls it with a pointer to its
        /// struct, and the method builds a managed P2PSessionRequest from that pointer before any
        /// handler runs, so handlers never receive the raw pointer.
        /// </summary>
        private static unsafe void OnP2PSessionRequest(P2PSessionRequest_t* iValue)
        {
            // The wrapper is built even when no handler is attached, because the null check
            // happens later, in raise_P2PSessionRequest.
            raise_P2PSessionRequest(new P2PSessionRequest(iValue));
        }
        private static unsafe void OnP2PSessionConnectFail(P2PSessionConnectFail_t* iValue)
        {
            raise_P2PSessionConnectFail(new P2PSessionConnectFail(iValue));
        }
        private static unsafe void OnSocketStatusCallback(SocketStatusCallback_t* iValue)
        {
            raise_SocketStatusCallback(new SocketStatusCallback(iValue));
        }
        /// <summary>
        /// Works the same way as OnP2PSessionRequest: one wrapper built from the native pointer,
        /// then one raise call, with nothing returned to the native caller.
        /// </summary>
        private static unsafe void OnSteamServersConnected(SteamServersConnected_t* iValue)
        {
            raise_SteamServersConnected(new SteamServersConnected(iValue));
        }
        private static unsafe void OnSteamServerConnectFailure(SteamServerConnectFailure_t* iValue)
        {
            raise_SteamServerConnectFailure(new SteamServerConnectFailure(iValue));
        }
        private static unsafe void OnSteamServersDisconnected(SteamServersDisconnected_t* iValue)
        {
            raise_SteamServersDisconnected(new SteamServersDisconnected(iValue));
        }
        private static unsafe void OnClientGameServerDeny(ClientGameServerDeny_t* iValue)
        {
            raise_ClientGameServerDeny(new ClientGameServerDeny(iValue));
        }
        private static unsafe void OnIPCFailure(IPCFailure_t* iValue)
        {
            raise_IPCFailure(new IPCFailure(iValue));
        }
        /// <summary>
        /// The native pointer is read only while the wrapper is being constructed here. After that
        /// point, handlers work only with the managed ValidateAuthTicketResponse.
        /// </summary>
        private static unsafe void OnValidateAuthTicketResponse(ValidateAuthTicketResponse_t* iValue)
        {
            raise_ValidateAuthTicketResponse(new ValidateAuthTicketResponse(iValue));
        }
        private static unsafe void OnGSClientApprove(GSClientApprove_t* iValue)
        {
            raise_GSClientApprove(new GSClientApprove(iValue));
        }
        private static unsafe void OnGSClientDeny(GSClientDeny_t* iValue)
        {
            raise_GSClientDeny(new GSClientDeny(iValue));
        }
        private static unsafe void OnGSClientKick(GSClientKick_t* iValue)
        {
            raise_GSClientKick(new GSClientKick(iValue));
        }
        private static unsafe void OnGSClientAchievementStatus(GSClientAchievementStatus_t* iValue)
        {
            raise_GSClientAchievementStatus(new GSClientAchievementStatus(iValue));
        }
        private static unsafe void OnGSPolicyResponse(GSPolicyResponse_t* iValue)
        {
            raise_GSPolicyResponse(new GSPolicyResponse(iValue));
        }
        private static unsafe void OnGSGameplayStats(GSGameplayStats_t* iValue)
        {
            raise_GSGameplayStats(new GSGameplayStats(iValue));
        }
        private static unsafe void OnGSClientGroupStatus(GSClientGroupStatus_t* iValue)
        {
            raise_GSClientGroupStatus(new GSClientGroupStatus(iValue));
        }
        private static unsafe void OnGSReputation(GSReputation_t* iValue)
        {
            raise_GSReputation(new GSReputation(iValue));
        }
        private static unsafe void OnUserStatsReceived(UserStatsReceived_t* iValue)
        {
            UserStatsReceived managedRef = new UserStatsReceived(iValue);

            return;
        }
        private static unsafe void OnUserStatsStored(UserStatsStored_t* iValue)
        {
            UserStatsStored managedRef = new UserStatsStored(iValue);

            return;
        }
        private static unsafe void OnUserAchievementStored(UserAchievementStored_t* iValue)
        {
            UserAchievementStored managedRef = new UserAchievementStored(iValue);

            return;
        }
        private static unsafe void OnLeaderboardFindResult(LeaderboardFindResult_t* iValue)
        {
            LeaderboardFindResult managedRef = new LeaderboardFindResult(iValue);

            return;
        }
        private static unsafe void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t* iValue)
        {
            LeaderboardScoresDownloaded managedRef = new LeaderboardScoresDownloaded(iValue);

            return;
        }
        private static unsafe void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t* iValue)
        {
            LeaderboardScoreUploaded managedRef = new LeaderboardScoreUploaded(iValue);

            return;
        }
        private static unsafe void OnNumberOfCurrentPlayers(NumberOfCurrentPlayers_t* iValue)
        {
            NumberOfCurrentPlayers managedRef = new NumberOfCurrentPlayers(iValue);

            return;
        }
        private static unsafe void OnUserStatsUnloaded(UserStatsUnloaded_t* iValue)
        {
            UserStatsUnloaded managedRef = new UserStatsUnloaded(iValue);

            return;
        }

        private static unsafe void OnUserAchievementIconFetched(UserAchievementIconFetched_t* iValue)
        {
            UserAchievementIconFetched managedRef = new UserAchievementIconFetched(iValue);

            return;
        }

        /// <summary>
        /// Like the earlier On* methods, this runs on whatever thread the native side uses to call
        /// the function pointer, and its handlers run on that same thread.
        /// </summary>
        private static unsafe void OnGameOverlayActivated(GameOverlayActivated_t* iValue)
        {
            raise_GameOverlayActivated(new GameOverlayActivated(iValue));
        }

        private static unsafe void OnGameServerChangeRequested(GameServerChangeRequested_t* iValue)
        {
            raise_GameServerChangeRequested(new GameServerChangeRequested(iValue));
        }

        private static unsafe void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t* iValue)
        {
            raise_GameLobbyJoinRequested(new GameLobbyJoinRequested(iValue));
        }

        /// <summary>
        /// Per the summary on GamepadTextInputDismissed, this path is reached from RunCallbacks.
        /// </summary>
        private static unsafe void OnGamepadTextInputDismissed(GamepadTextInputDismissed_t* iValue)
        {
            raise_GamepadTextInputDismissed(new GamepadTextInputDismissed(iValue));
        }

        private static unsafe void OnLobbyDataUpdate(LobbyDataUpdate_t* iValue)
        {
            raise_LobbyDataUpdate(new LobbyDataUpdate(iValue));
        }

        private static unsafe void OnLobbyChatUpdate(LobbyChatUpdate_t* iValue)
        {
            raise_LobbyChatUpdate(new LobbyChatUpdate(iValue));
        }

        private static unsafe void OnLobbyChatMsg(LobbyChatMsg_t* iValue)
        {
            raise_LobbyChatMsg(new LobbyChatMsg(iValue));
        }

        private static unsafe void OnDlcInstalled(DlcInstalled_t* iValue)
        {
            raise_DlcInstalled(new DlcInstalled(iValue));
        }

        #endregion Methods

        #endregion

        #region Methods

        /// <summary>
        /// Starts the native library, then creates one native callback object for every
        /// notification this class handles, each calling back into its On* method through the
        /// delegate kept in its mOn* field. Returns false, creating nothing, if the library does not
        /// start.
        /// </summary>
        public static unsafe bool Init()
        {
            // If the native start fails, no field below is assigned. The pointer fields then stay
            // null, so a later Shutdown calls only SteamAPI_Shutdown and skips every Delete call.
            if (!Module1.SteamAPI_Init())
                return false;

            // Each registration takes two steps in this order. First the delegate is stored in its
            // field, then its function pointer is passed to the Create call. This way the delegate
            // is already rooted by a static field when native code receives the pointer.
            mOnP2PSessionRequest = new D_P2PSessionRequest_t(OnP2PSessionRequest);
            // The returned native object is kept so that Shutdown can hand it back to
            // DeleteP2PSessionRequestCallback. Every Create call in this method passes false as
            // its second argument.
            mP2PSessionRequest = Module1.CreateP2PSessionRequestCallback(Marshal.GetFunctionPointerForDelegate(mOnP2PSessionRequest), false);
            mOnP2PSessionConnectFail = new D_P2PSessionConnectFail_t(OnP2PSessionConnectFail);
            mP2PSessionConnectFail = Module1.CreateP2PSessionConnectFailCallback(Marshal.GetFunctionPointerForDelegate(mOnP2PSessionConnectFail), false);
            mOnSocketStatusCallback = new D_SocketStatusCallback_t(OnSocketStatusCallback);
            mSocketStatusCallback = Module1.CreateSocketStatusCallbackCallback(Marshal.GetFunctionPointerForDelegate(mOnSocketStatusCallback), false);
            mOnSteamServersConnected = new D_SteamServersConnected_t(OnSteamServersConnected);
            mSteamServersConnected = Module1.CreateSteamServersConnectedCallback(Marshal.GetFunctionPointerForDelegate(mOnSteamServersConnected), false);
            mOnSteamServerConnectFailure = new D_SteamServerConnectFailure_t(OnSteamServerConnectFailure);
            mSteamServerConnectFailure = Module1.CreateSteamServerConnectFailureCallback(Marshal.GetFunctionPointerForDelegate(mOnSteamServerConnectFailure), false);
            mOnSteamServersDisconnected = new D_SteamServersDisconnected_t(OnSteamServersDisconnected);
            mSteamServersDisconnected = Module1.CreateSteamServersDisconnectedCallback(Marshal.GetFunctionPointerForDelegate(mOnSteamServersDisconnected), false);
            mOnClientGameServerDeny = new D_ClientGameServerDeny_t(OnClientGameServerDeny);
            mClientGameServerDeny = Module1.CreateClientGameServerDenyCallback(Marshal.GetFunctionPointerForDelegate(mOnClientGameServerDeny), false);
            mOnIPCFailure = new D_IPCFailure_t(OnIPCFailure);
            mIPCFailure = Module1.CreateIPCFailureCallback(Marshal.GetFunctionPointerForDelegate(mOnIPCFailure), false);
            // Registers the callback behind ValidateAuthTicketResponse. From here on, auth-ticket
            // responses reach OnValidateAuthTicketResponse.
            mOnValidateAuthTicketResponse = new D_ValidateAuthTicketResponse_t(OnValidateAuthTicketResponse);
            mValidateAuthTicketResponse = Module1.CreateValidateAuthTicketResponseCallback(Marshal.GetFunctionPointerForDelegate(mOnValidateAuthTicketResponse), false);
            mOnGSClientApprove = new D_GSClientApprove_t(OnGSClientApprove);
            mGSClientApprove = Module1.CreateGSClientApproveCallback(Marshal.GetFunctionPointerForDelegate(mOnGSClientApprove), false);
            mOnGSClientDeny = new D_GSClientDeny_t(OnGSClientDeny);
            mGSClientDeny = Module1.CreateGSClientDenyCallback(Marshal.GetFunctionPointerForDelegate(mOnGSClientDeny), false);
            mOnGSClientKick = new D_GSClientKick_t(OnGSClientKick);
            mGSClientKick = Module1.CreateGSClientKickCallback(Marshal.GetFunctionPointerForDelegate(mOnGSClientKick), false);
            mOnGSClientAchievementStatus = new D_GSClientAchievementStatus_t(OnGSClientAchievementStatus);
            mGSClientAchievementStatus = Module1.CreateGSClientAchievementStatusCallback(Marshal.GetFunctionPointerForDelegate(mOnGSClientAchievementStatus), false);
            mOnGSPolicyResponse = new D_GSPolicyResponse_t(OnGSPolicyResponse);
            mGSPolicyResponse = Module1.CreateGSPolicyResponseCallback(Marshal.GetFunctionPointerForDelegate(mOnGSPolicyResponse), false);
            mOnGSGameplayStats = new D_GSGameplayStats_t(OnGSGameplayStats);
            mGSGameplayStats = Module1.CreateGSGameplayStatsCallback(Marshal.GetFunctionPointerForDelegate(mOnGSGameplayStats), false);
            mOnGSClientGroupStatus = new D_GSClientGroupStatus_t(OnGSClientGroupStatus);
            mGSClientGroupStatus = Module1.CreateGSClientGroupStatusCallback(Marshal.GetFunctionPointerForDelegate(mOnGSClientGroupStatus), false);
            // This is the last GS-prefixed registration. Shutdown's GS deletions follow this same
            // sequence.
            mOnGSReputation = new D_GSReputation_t(OnGSReputation);
            mGSReputation = Module1.CreateGSReputationCallback(Marshal.GetFunctionPointerForDelegate(mOnGSReputation), false);
            mOnGameOverlayActivated = new D_GameOverlayActivated_t(OnGameOverlayActivated);
            mGameOverlayActivated = Module1.CreateGameOverlayActivatedCallback(Marshal.GetFunctionPointerForDelegate(mOnGameOverlayActivated), false);
            mOnGameServerChangeRequested = new D_GameServerChangeRequested_t(OnGameServerChangeRequested);
            mGameServerChangeRequested = Module1.CreateGameServerChangeRequestedCallback(Marshal.GetFunctionPointerForDelegate(mOnGameServerChangeRequested), false);
            mOnGameLobbyJoinRequested = new D_GameLobbyJoinRequested_t(OnGameLobbyJoinRequested);
            mGameLobbyJoinRequested = Module1.CreateGameLobbyJoinRequestedCallback(Marshal.GetFunctionPointerForDelegate(mOnGameLobbyJoinRequested), false);
            mOnLobbyDataUpdate = new D_LobbyDataUpdate_t(OnLobbyDataUpdate);
            mLobbyDataUpdate = Module1.CreateLobbyDataUpdateCallback(Marshal.GetFunctionPointerForDelegate(mOnLobbyDataUpdate), false);
            mOnLobbyChatUpdate = new D_LobbyChatUpdate_t(OnLobbyChatUpdate);
            mLobbyChatUpdate = Module1.CreateLobbyChatUpdateCallback(Marshal.GetFunctionPointerForDelegate(mOnLobbyChatUpdate), false);
            mOnLobbyChatMsg = new D_LobbyChatMsg_t(OnLobbyChatMsg);
            mLobbyChatMsg = Module1.CreateLobbyChatMsgCallback(Marshal.GetFunctionPointerForDelegate(mOnLobbyChatMsg), false);
            mOnDlcInstalled = new D_DlcInstalled_t(OnDlcInstalled);
            mDlcInstalled = Module1.CreateDlcInstalledCallback(Marshal.GetFunctionPointerForDelegate(mOnDlcInstalled), false);
            // GamepadTextInputDismissed is registered last, and Shutdown deletes it last too, so
            // creation and deletion follow the same order.
            mOnGamepadTextInputDismissed = new D_GamepadTextInputDismissed_t(OnGamepadTextInputDismissed);
            mGamepadTextInputDismissed = Module1.CreateGamepadTextInputDismissedCallback(Marshal.GetFunctionPointerForDelegate(mOnGamepadTextInputDismissed), false);

            // A return of true means the library started and every Create call in this method ran.
            return true;
        }
        /// <summary>
        /// Passes iAppID straight to the native call and returns its answer unchanged. It reads and
        /// writes none of this class's fields, so it does not depend on Init having run.
        /// </summary>
        public static bool RestartAppIfNecessary(uint iAppID)
        {
            var returnValue = Module1.SteamAPI_RestartAppIfNecessary(iAppID);

            return returnValue;
        }
        /// <summary>
        /// Undoes Init in two phases. First it stops the library, then it deletes each native
        /// callback object that Init stored. The delegate fields are not touched, so the delegates
        /// stay reachable through those fields after Shutdown returns.
        /// </summary>
        public static unsafe void Shutdown()
        {
            // The library is stopped before any callback object is deleted. Both phases run even
            // if Init returned false, in which case this is the only call that does any work.
            Module1.SteamAPI_Shutdown();

            // A null pointer here means Init never reached this registration, either because Init
            // was not called or because SteamAPI_Init failed. Each Delete call below gets its own
            // pointer together with the argument 1u.
            if (mP2PSessionRequest != null)
            {
                Module1.DeleteP2PSessionRequestCallback(mP2PSessionRequest, 1u);
            }
            if (mP2PSessionConnectFail != null)
            {
                Module1.DeleteP2PSessionConnectFailCallback(mP2PSessionConnectFail, 1u);
            }
            if (mSocketStatusCallback != null)
            {
                Module1.DeleteSocketStatusCallbackCallback(mSocketStatusCallback, 1u);
            }
            if (mSteamServersConnected != null)
            {
                Module1.DeleteSteamServersConnectedCallback(mSteamServersConnected, 1u);
            }
            if (mSteamServerConnectFailure != null)
            {
                Module1.DeleteSteamServerConnectFailureCallback(mSteamServerConnectFailure, 1u);
            }
            if (mSteamServersDisconnected != null)
            {
                Module1.DeleteSteamServersDisconnectedCallback(mSteamServersDisconnected, 1u);
            }
            if (mClientGameServerDeny != null)
            {
                Module1.DeleteClientGameServerDenyCallback(mClientGameServerDeny, 1u);
            }
            if (mIPCFailure != null)
            {
                Module1.DeleteIPCFailureCallback(mIPCFailure, 1u);
            }
            if (mValidateAuthTicketResponse != null)
            {
                Module1.DeleteValidateAuthTicketResponseCallback(mValidateAuthTicketResponse, 1u);
            }
            if (mGSClientApprove != null)
            {
                Module1.DeleteGSClientApproveCallback(mGSClientApprove, 1u);
            }
            if (mGSClientDeny != null)
            {
                Module1.DeleteGSClientDenyCallback(mGSClientDeny, 1u);
            }
            if (mGSClientKick != null)
            {
                Module1.DeleteGSClientKickCallback(mGSClientKick, 1u);
            }
            if (mGSClientAchievementStatus != null)
            {
                Module1.DeleteGSClientAchievementStatusCallback(mGSClientAchievementStatus, 1u);
            }
            if (mGSPolicyResponse != null)
            {
                Module1.DeleteGSPolicyResponseCallback(mGSPolicyResponse, 1u);
            }
            if (mGSGameplayStats != null)
            {
                Module1.DeleteGSGameplayStatsCallback(mGSGameplayStats, 1u);
            }
            if (mGSClientGroupStatus != null)
            {
                Module1.DeleteGSClientGroupStatusCallback(mGSClientGroupStatus, 1u);
            }
            if (mGSReputation != null)
            {
                Module1.DeleteGSReputationCallback(mGSReputation, 1u);
            }
            // The overlay, server-change and lobby-join objects are deleted in the order Init
            // created them.
            if (mGameOverlayActivated != null)
            {
                Module1.DeleteGameOverlayActivatedCallback(mGameOverlayActivated, 1u);
            }
            if (mGameServerChangeRequested != null)
            {
                Module1.DeleteGameServerChangeRequestedCallback(mGameServerChangeRequested, 1u);
            }
            if (mGameLobbyJoinRequested != null)
            {
                Module1.DeleteGameLobbyJoinRequestedCallback(mGameLobbyJoinRequested, 1u);
            }
            if (mLobbyDataUpdate != null)
            {
                Module1.DeleteLobbyDataUpdateCallback(mLobbyDataUpdate, 1u);
            }
            if (mLobbyChatUpdate != null)
            {
                Module1.DeleteLobbyChatUpdateCallback(mLobbyChatUpdate, 1u);
            }
            if (mLobbyChatMsg != null)
            {
                Module1.DeleteLobbyChatMsgCallback(mLobbyChatMsg, 1u);
            }
            // The DlcInstalled object is deleted before the GamepadTextInputDismissed one,
            // mirroring Init, where GamepadTextInputDismissed was registered after DlcInstalled.
            if (mDlcInstalled != null)
            {
                Module1.DeleteDlcInstalledCallback(mDlcInstalled, 1u);
            }
            if (mGamepadTextInputDismissed != null)
            {
                Module1.DeleteGamepadTextInputDismissedCallback(mGamepadTextInputDismissed, 1u);
            }
        }
        /// <summary>
        /// Forwards to the native dispatch call and adds no logic of its own. When the native side
        /// calls an On* method during this call, the raise_* method invokes its handlers directly,
        /// so they run before the native call returns.
        /// </summary>
        public static void RunCallbacks()
        {
            // Handler exceptions have no catch anywhere on the path from an On* method up to this
            // call.
            Module1.SteamAPI_RunCallbacks();

            return;
        }

        #endregion
    }
}
