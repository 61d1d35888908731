// Stand-in for the native half of the wrapper: the callback objects that the managed wrapper
// creates and deletes, and the module functions it calls. Each callback object registers one
// function pointer for one notification struct, on the client's or the game server's side.
using System;

public struct P2PSessionRequestCallback
{
}

public struct P2PSessionConnectFailCallback
{
}

public struct SocketStatusCallbackCallback
{
}

public struct SteamServersConnectedCallback
{
}

public struct SteamServerConnectFailureCallback
{
}

public struct SteamServersDisconnectedCallback
{
}

public struct ClientGameServerDenyCallback
{
}

public struct IPCFailureCallback
{
}

public struct ValidateAuthTicketResponseCallback
{
}

public struct GSClientApproveCallback
{
}

public struct GSClientDenyCallback
{
}

public struct GSClientKickCallback
{
}

public struct GSClientAchievementStatusCallback
{
}

public struct GSPolicyResponseCallback
{
}

public struct GSGameplayStatsCallback
{
}

public struct GSClientGroupStatusCallback
{
}

public struct GSReputationCallback
{
}

public struct GameOverlayActivatedCallback
{
}

public struct GameServerChangeRequestedCallback
{
}

public struct GameLobbyJoinRequestedCallback
{
}

public struct LobbyDataUpdateCallback
{
}

public struct LobbyChatUpdateCallback
{
}

public struct LobbyChatMsgCallback
{
}

public struct DlcInstalledCallback
{
}

public struct GamepadTextInputDismissedCallback
{
}

public static unsafe partial class Module1
{
	public static P2PSessionRequestCallback* CreateP2PSessionRequestCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<P2PSessionRequestCallback, P2PSessionRequest_t>(iFunc, iGameServer); }
	public static void* DeleteP2PSessionRequestCallback(P2PSessionRequestCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static P2PSessionConnectFailCallback* CreateP2PSessionConnectFailCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<P2PSessionConnectFailCallback, P2PSessionConnectFail_t>(iFunc, iGameServer); }
	public static void* DeleteP2PSessionConnectFailCallback(P2PSessionConnectFailCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static SocketStatusCallbackCallback* CreateSocketStatusCallbackCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<SocketStatusCallbackCallback, SocketStatusCallback_t>(iFunc, iGameServer); }
	public static void* DeleteSocketStatusCallbackCallback(SocketStatusCallbackCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static SteamServersConnectedCallback* CreateSteamServersConnectedCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<SteamServersConnectedCallback, SteamServersConnected_t>(iFunc, iGameServer); }
	public static void* DeleteSteamServersConnectedCallback(SteamServersConnectedCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static SteamServerConnectFailureCallback* CreateSteamServerConnectFailureCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<SteamServerConnectFailureCallback, SteamServerConnectFailure_t>(iFunc, iGameServer); }
	public static void* DeleteSteamServerConnectFailureCallback(SteamServerConnectFailureCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static SteamServersDisconnectedCallback* CreateSteamServersDisconnectedCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<SteamServersDisconnectedCallback, SteamServersDisconnected_t>(iFunc, iGameServer); }
	public static void* DeleteSteamServersDisconnectedCallback(SteamServersDisconnectedCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static ClientGameServerDenyCallback* CreateClientGameServerDenyCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<ClientGameServerDenyCallback, ClientGameServerDeny_t>(iFunc, iGameServer); }
	public static void* DeleteClientGameServerDenyCallback(ClientGameServerDenyCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static IPCFailureCallback* CreateIPCFailureCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<IPCFailureCallback, IPCFailure_t>(iFunc, iGameServer); }
	public static void* DeleteIPCFailureCallback(IPCFailureCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static ValidateAuthTicketResponseCallback* CreateValidateAuthTicketResponseCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<ValidateAuthTicketResponseCallback, ValidateAuthTicketResponse_t>(iFunc, iGameServer); }
	public static void* DeleteValidateAuthTicketResponseCallback(ValidateAuthTicketResponseCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GSClientApproveCallback* CreateGSClientApproveCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GSClientApproveCallback, GSClientApprove_t>(iFunc, iGameServer); }
	public static void* DeleteGSClientApproveCallback(GSClientApproveCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GSClientDenyCallback* CreateGSClientDenyCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GSClientDenyCallback, GSClientDeny_t>(iFunc, iGameServer); }
	public static void* DeleteGSClientDenyCallback(GSClientDenyCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GSClientKickCallback* CreateGSClientKickCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GSClientKickCallback, GSClientKick_t>(iFunc, iGameServer); }
	public static void* DeleteGSClientKickCallback(GSClientKickCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GSClientAchievementStatusCallback* CreateGSClientAchievementStatusCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GSClientAchievementStatusCallback, GSClientAchievementStatus_t>(iFunc, iGameServer); }
	public static void* DeleteGSClientAchievementStatusCallback(GSClientAchievementStatusCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GSPolicyResponseCallback* CreateGSPolicyResponseCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GSPolicyResponseCallback, GSPolicyResponse_t>(iFunc, iGameServer); }
	public static void* DeleteGSPolicyResponseCallback(GSPolicyResponseCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GSGameplayStatsCallback* CreateGSGameplayStatsCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GSGameplayStatsCallback, GSGameplayStats_t>(iFunc, iGameServer); }
	public static void* DeleteGSGameplayStatsCallback(GSGameplayStatsCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GSClientGroupStatusCallback* CreateGSClientGroupStatusCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GSClientGroupStatusCallback, GSClientGroupStatus_t>(iFunc, iGameServer); }
	public static void* DeleteGSClientGroupStatusCallback(GSClientGroupStatusCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GSReputationCallback* CreateGSReputationCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GSReputationCallback, GSReputation_t>(iFunc, iGameServer); }
	public static void* DeleteGSReputationCallback(GSReputationCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GameOverlayActivatedCallback* CreateGameOverlayActivatedCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GameOverlayActivatedCallback, GameOverlayActivated_t>(iFunc, iGameServer); }
	public static void* DeleteGameOverlayActivatedCallback(GameOverlayActivatedCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GameServerChangeRequestedCallback* CreateGameServerChangeRequestedCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GameServerChangeRequestedCallback, GameServerChangeRequested_t>(iFunc, iGameServer); }
	public static void* DeleteGameServerChangeRequestedCallback(GameServerChangeRequestedCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GameLobbyJoinRequestedCallback* CreateGameLobbyJoinRequestedCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GameLobbyJoinRequestedCallback, GameLobbyJoinRequested_t>(iFunc, iGameServer); }
	public static void* DeleteGameLobbyJoinRequestedCallback(GameLobbyJoinRequestedCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static LobbyDataUpdateCallback* CreateLobbyDataUpdateCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<LobbyDataUpdateCallback, LobbyDataUpdate_t>(iFunc, iGameServer); }
	public static void* DeleteLobbyDataUpdateCallback(LobbyDataUpdateCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static LobbyChatUpdateCallback* CreateLobbyChatUpdateCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<LobbyChatUpdateCallback, LobbyChatUpdate_t>(iFunc, iGameServer); }
	public static void* DeleteLobbyChatUpdateCallback(LobbyChatUpdateCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static LobbyChatMsgCallback* CreateLobbyChatMsgCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<LobbyChatMsgCallback, LobbyChatMsg_t>(iFunc, iGameServer); }
	public static void* DeleteLobbyChatMsgCallback(LobbyChatMsgCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static DlcInstalledCallback* CreateDlcInstalledCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<DlcInstalledCallback, DlcInstalled_t>(iFunc, iGameServer); }
	public static void* DeleteDlcInstalledCallback(DlcInstalledCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
	public static GamepadTextInputDismissedCallback* CreateGamepadTextInputDismissedCallback(IntPtr iFunc, bool iGameServer) { return SteamClient.Register<GamepadTextInputDismissedCallback, GamepadTextInputDismissed_t>(iFunc, iGameServer); }
	public static void* DeleteGamepadTextInputDismissedCallback(GamepadTextInputDismissedCallback* iCallback, uint iFlags) { return delete(iCallback, iFlags); }
}
