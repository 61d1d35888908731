/*
 * Exposes a native Steam game server API to managed code as static events, and wraps a few native
 * callback and response objects so they can be disposed. SteamGameServer.Init starts the server
 * and registers one native callback per notification. Each callback enters a private On* method,
 * which wraps the raw struct pointer in a managed type and raises the matching public event.
 * Shutdown stops the server and deletes those registrations, and RunCallbacks is the pump the host
 * calls to let pending notifications through. The lobby callback classes and
 * SteamMatchmakingServerListResponse each own one native object and free it through the standard
 * Dispose pattern.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SteamWrapper
{
	/// <summary>
	/// Every member is static, so the process has one set of subscriptions and one set of native
	/// registrations. A single notification type uses three fields that work together: an mXEvent
	/// holding the managed subscribers, an mX pointer to the native registration, and an mOnX
	/// delegate that the native side calls back through.
	/// </summary>
	public static class SteamGameServer
	{
		/// <summary>
		/// Backing fields for the public events. While no one is subscribed a field is null, and
		/// the raise_ methods then drop the notification.
		/// </summary>
		private static Action<P2PSessionRequest> mP2PSessionRequestEvent;

		private static Action<P2PSessionConnectFail> mP2PSessionConnectFailEvent;

		private static Action<SocketStatusCallback> mSocketStatusCallbackEvent;

		private static Action<SteamServersConnected> mSteamServersConnectedEvent;

		private static Action<SteamServerConnectFailure> mSteamServerConnectFailureEvent;

		private static Action<SteamServersDisconnected> mSteamServersDisconnectedEvent;

		private static Action<ClientGameServerDeny> mClientGameServerDenyEvent;

		private static Action<IPCFailure> mIPCFailureEvent;

		private static Action<ValidateAuthTicketResponse> mValidateAuthTicketResponseEvent;

		private static Action<GSClientApprove> mGSClientApproveEvent;

		private static Action<GSClientDeny> mGSClientDenyEvent;

		private static Action<GSClientKick> mGSClientKickEvent;

		private static Action<GSClientAchievementStatus> mGSClientAchievementStatusEvent;

		private static Action<GSPolicyResponse> mGSPolicyResponseEvent;

		private static Action<GSGameplayStats> mGSGameplayStatsEvent;

		private static Action<GSClientGroupStatus> mGSClientGroupStatusEvent;

		private static Action<GSReputation> mGSReputationEvent;

		/// <summary>
		/// Native registration handles created in Init, one for each event. They stay null if Init
		/// was never called or returned false, and Shutdown relies on that to skip them.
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

		/// <summary>
		/// The delegates whose function pointers are handed to native code. They are kept in static
		/// fields so they remain reachable; a delegate that is collected while native code still
		/// holds its pointer would crash on the next callback.
		/// </summary>
		private static D_P2PSessionRequest_t mOnP2PSessionRequest;

		private static D_P2PSessionConnectFail_t mOnP2PSessionConnectFail;

		private static D_SocketStatusCallback_t mOnSocketStatusCallback;

		private static D_SteamServersConnected_t mOnSteamServersConnected;

		private static D_SteamServerConnectFailure_t mOnSteamServerConnectFailure;

		private static D_SteamServersDisconnected_t mOnSteamServersDisconnected;

		private static D_ClientGameServerDeny_t mOnClientGameServerDeny;

		private static D_IPCFailure_t mOnIPCFailure;

		private static D_ValidateAuthTicketResponse_t mOnValidateAuthTicketResponse;

		private static D_GSClientApprove_t mOnGSClientApprove;

		private static D_GSClientDeny_t mOnGSClientDeny;

		private static D_GSClientKick_t mOnGSClientKick;

		private static D_GSClientAchievementStatus_t mOnGSClientAchievementStatus;

		private static D_GSPolicyResponse_t mOnGSPolicyResponse;

		private static D_GSGameplayStats_t mOnGSGameplayStats;

		private static D_GSClientGroupStatus_t mOnGSClientGroupStatus;

		private static D_GSReputation_t mOnGSReputation;

		/// <summary>
		/// Public subscription point, fed from OnP2PSessionRequest. Every other event on this class
		/// follows the same add, remove and raise pattern.
		/// </summary>
		public static event Action<P2PSessionRequest> P2PSessionRequest
		{
			// Synchronized on a static accessor locks on the type object, so concurrent adds and
			// removes across all events in this class are serialized and none is lost in a
			// read-modify-write race.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Delegate.Combine builds a new immutable multicast delegate rather than changing
				// the old one. Adding the same handler twice makes it run twice per notification.
				mP2PSessionRequestEvent = (Action<P2PSessionRequest>)Delegate.Combine(mP2PSessionRequestEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				// Delegate.Remove takes off the last matching occurrence. Removing a handler that
				// was never added leaves the field unchanged, and removing the only handler sets
				// the field back to null.
				mP2PSessionRequestEvent = (Action<P2PSessionRequest>)Delegate.Remove(mP2PSessionRequestEvent, value);
			}
		}

		/// <summary>
		/// Called only from the matching On* method. Subscribers run synchronously, in the order
		/// they were added, on whatever thread the native side uses to invoke the callback.
		/// </summary>
		[SpecialName]
		private static void raise_P2PSessionRequest(P2PSessionRequest iValue)
		{
			// The ?. reads the field once, so a handler removed on another thread between the null
			// check and Invoke cannot cause a NullReferenceException. With no
			// subscribers, the notification is simply dropped.
			mP2PSessionRequestEvent?.Invoke(iValue);
		}

		/// <summary>
		/// Raised from OnP2PSessionConnectFail when the native registration created in Init fires.
		/// </summary>
		public static event Action<P2PSessionConnectFail> P2PSessionConnectFail
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mP2PSessionConnectFailEvent = (Action<P2PSessionConnectFail>)Delegate.Combine(mP2PSessionConnectFailEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mP2PSessionConnectFailEvent = (Action<P2PSessionConnectFail>)Delegate.Remove(mP2PSessionConnectFailEvent, value);
			}
		}

		[SpecialName]
		private static void raise_P2PSessionConnectFail(P2PSessionConnectFail iValue)
		{
			mP2PSessionConnectFailEvent?.Invoke(iValue);
		}

		public static event Action<SocketStatusCallback> SocketStatusCallback
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mSocketStatusCallbackEvent = (Action<SocketStatusCallback>)Delegate.Combine(mSocketStatusCallbackEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mSocketStatusCallbackEvent = (Action<SocketStatusCallback>)Delegate.Remove(mSocketStatusCallbackEvent, value);
			}
		}

		[SpecialName]
		private static void raise_SocketStatusCallback(SocketStatusCallback iValue)
		{
			mSocketStatusCallbackEvent?.Invoke(iValue);
		}

		/// <summary>
		/// Fed by OnSteamServersConnected. As with every event here, a handler added after a
		/// notification has gone out does not see that notification.
		/// </summary>
		public static event Action<SteamServersConnected> SteamServersConnected
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mSteamServersConnectedEvent = (Action<SteamServersConnected>)Delegate.Combine(mSteamServersConnectedEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mSteamServersConnectedEvent = (Action<SteamServersConnected>)Delegate.Remove(mSteamServersConnectedEvent, value);
			}
		}

		[SpecialName]
		private static void raise_SteamServersConnected(SteamServersConnected iValue)
		{
			mSteamServersConnectedEvent?.Invoke(iValue);
		}

		public static event Action<SteamServerConnectFailure> SteamServerConnectFailure
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mSteamServerConnectFailureEvent = (Action<SteamServerConnectFailure>)Delegate.Combine(mSteamServerConnectFailureEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mSteamServerConnectFailureEvent = (Action<SteamServerConnectFailure>)Delegate.Remove(mSteamServerConnectFailureEvent, value);
			}
		}

		[SpecialName]
		private static void raise_SteamServerConnectFailure(SteamServerConnectFailure iValue)
		{
			mSteamServerConnectFailureEvent?.Invoke(iValue);
		}

		public static event Action<SteamServersDisconnected> SteamServersDisconnected
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mSteamServersDisconnectedEvent = (Action<SteamServersDisconnected>)Delegate.Combine(mSteamServersDisconnectedEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mSteamServersDisconnectedEvent = (Action<SteamServersDisconnected>)Delegate.Remove(mSteamServersDisconnectedEvent, value);
			}
		}

		[SpecialName]
		private static void raise_SteamServersDisconnected(SteamServersDisconnected iValue)
		{
			mSteamServersDisconnectedEvent?.Invoke(iValue);
		}

		public static event Action<ClientGameServerDeny> ClientGameServerDeny
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mClientGameServerDenyEvent = (Action<ClientGameServerDeny>)Delegate.Combine(mClientGameServerDenyEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mClientGameServerDenyEvent = (Action<ClientGameServerDeny>)Delegate.Remove(mClientGameServerDenyEvent, value);
			}
		}

		[SpecialName]
		private static void raise_ClientGameServerDeny(ClientGameServerDeny iValue)
		{
			mClientGameServerDenyEvent?.Invoke(iValue);
		}

		/// <summary>
		/// Fed by OnIPCFailure. Handlers share the same type lock as all the other events for add
		/// and remove, but not while being invoked.
		/// </summary>
		public static event Action<IPCFailure> IPCFailure
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mIPCFailureEvent = (Action<IPCFailure>)Delegate.Combine(mIPCFailureEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mIPCFailureEvent = (Action<IPCFailure>)Delegate.Remove(mIPCFailureEvent, value);
			}
		}

		[SpecialName]
		private static void raise_IPCFailure(IPCFailure iValue)
		{
			mIPCFailureEvent?.Invoke(iValue);
		}

		/// <summary>
		/// Fed by OnValidateAuthTicketResponse, whose native registration is created ninth in Init.
		/// </summary>
		public static event Action<ValidateAuthTicketResponse> ValidateAuthTicketResponse
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mValidateAuthTicketResponseEvent = (Action<ValidateAuthTicketResponse>)Delegate.Combine(mValidateAuthTicketResponseEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mValidateAuthTicketResponseEvent = (Action<ValidateAuthTicketResponse>)Delegate.Remove(mValidateAuthTicketResponseEvent, value);
			}
		}

		[SpecialName]
		private static void raise_ValidateAuthTicketResponse(ValidateAuthTicketResponse iValue)
		{
			mValidateAuthTicketResponseEvent?.Invoke(iValue);
		}

		/// <summary>
		/// Fed by OnGSClientApprove. The event argument wraps the native struct pointer received by
		/// that method.
		/// </summary>
		public static event Action<GSClientApprove> GSClientApprove
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mGSClientApproveEvent = (Action<GSClientApprove>)Delegate.Combine(mGSClientApproveEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mGSClientApproveEvent = (Action<GSClientApprove>)Delegate.Remove(mGSClientApproveEvent, value);
			}
		}

		[SpecialName]
		private static void raise_GSClientApprove(GSClientApprove iValue)
		{
			mGSClientApproveEvent?.Invoke(iValue);
		}

		public static event Action<GSClientDeny> GSClientDeny
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mGSClientDenyEvent = (Action<GSClientDeny>)Delegate.Combine(mGSClientDenyEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mGSClientDenyEvent = (Action<GSClientDeny>)Delegate.Remove(mGSClientDenyEvent, value);
			}
		}

		[SpecialName]
		private static void raise_GSClientDeny(GSClientDeny iValue)
		{
			mGSClientDenyEvent?.Invoke(iValue);
		}

		public static event Action<GSClientKick> GSClientKick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mGSClientKickEvent = (Action<GSClientKick>)Delegate.Combine(mGSClientKickEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mGSClientKickEvent = (Action<GSClientKick>)Delegate.Remove(mGSClientKickEvent, value);
			}
		}

		[SpecialName]
		private static void raise_GSClientKick(GSClientKick iValue)
		{
			mGSClientKickEvent?.Invoke(iValue);
		}

		public static event Action<GSClientAchievementStatus> GSClientAchievementStatus
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mGSClientAchievementStatusEvent = (Action<GSClientAchievementStatus>)Delegate.Combine(mGSClientAchievementStatusEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mGSClientAchievementStatusEvent = (Action<GSClientAchievementStatus>)Delegate.Remove(mGSClientAchievementStatusEvent, value);
			}
		}

		[SpecialName]
		private static void raise_GSClientAchievementStatus(GSClientAchievementStatus iValue)
		{
			mGSClientAchievementStatusEvent?.Invoke(iValue);
		}

		public static event Action<GSPolicyResponse> GSPolicyResponse
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mGSPolicyResponseEvent = (Action<GSPolicyResponse>)Delegate.Combine(mGSPolicyResponseEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mGSPolicyResponseEvent = (Action<GSPolicyResponse>)Delegate.Remove(mGSPolicyResponseEvent, value);
			}
		}

		[SpecialName]
		private static void raise_GSPolicyResponse(GSPolicyResponse iValue)
		{
			mGSPolicyResponseEvent?.Invoke(iValue);
		}

		public static event Action<GSGameplayStats> GSGameplayStats
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mGSGameplayStatsEvent = (Action<GSGameplayStats>)Delegate.Combine(mGSGameplayStatsEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mGSGameplayStatsEvent = (Action<GSGameplayStats>)Delegate.Remove(mGSGameplayStatsEvent, value);
			}
		}

		[SpecialName]
		private static void raise_GSGameplayStats(GSGameplayStats iValue)
		{
			mGSGameplayStatsEvent?.Invoke(iValue);
		}

		public static event Action<GSClientGroupStatus> GSClientGroupStatus
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mGSClientGroupStatusEvent = (Action<GSClientGroupStatus>)Delegate.Combine(mGSClientGroupStatusEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mGSClientGroupStatusEvent = (Action<GSClientGroupStatus>)Delegate.Remove(mGSClientGroupStatusEvent, value);
			}
		}

		[SpecialName]
		private static void raise_GSClientGroupStatus(GSClientGroupStatus iValue)
		{
			mGSClientGroupStatusEvent?.Invoke(iValue);
		}

		/// <summary>
		/// Fed by OnGSReputation. Its registration is created last in Init and deleted first in
		/// Shutdown.
		/// </summary>
		public static event Action<GSReputation> GSReputation
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mGSReputationEvent = (Action<GSReputation>)Delegate.Combine(mGSReputationEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mGSReputationEvent = (Action<GSReputation>)Delegate.Remove(mGSReputationEvent, value);
			}
		}

		[SpecialName]
		private static void raise_GSReputation(GSReputation iValue)
		{
			mGSReputationEvent?.Invoke(iValue);
		}

		/// <summary>
		/// Starts the native game server, then creates the native registration of every
		/// notification on this class, each calling back into its On* method through the delegate
		/// kept in its mOn* field. Returns false, creating nothing, if the game server does not
		/// start.
		/// </summary>
		public unsafe static bool Init()
		{
			// When the native server fails to start, nothing is registered. All mX pointers stay
			// null, so a later Shutdown deletes nothing.
			if (!Module1.SteamGameServer_Init())
			{
				return false;
			}
			// The delegate is stored in its field before its function pointer is taken, so it is
			// already reachable by the time native code receives the pointer. The same two-step
			// order repeats for each notification below.
			mOnP2PSessionRequest = new D_P2PSessionRequest_t(OnP2PSessionRequest);
			// The returned handle is kept so that Shutdown can delete exactly this registration.
			mP2PSessionRequest = Module1.CreateP2PSessionRequestCallback(Marshal.GetFunctionPointerForDelegate(mOnP2PSessionRequest), true);
			mOnP2PSessionConnectFail = new D_P2PSessionConnectFail_t(OnP2PSessionConnectFail);
			mP2PSessionConnectFail = Module1.CreateP2PSessionConnectFailCallback(Marshal.GetFunctionPointerForDelegate(mOnP2PSessionConnectFail), true);
			mOnSocketStatusCallback = new D_SocketStatusCallback_t(OnSocketStatusCallback);
			mSocketStatusCallback = Module1.CreateSocketStatusCallbackCallback(Marshal.GetFunctionPointerForDelegate(mOnSocketStatusCallback), true);
			mOnSteamServersConnected = new D_SteamServersConnected_t(OnSteamServersConnected);
			mSteamServersConnected = Module1.CreateSteamServersConnectedCallback(Marshal.GetFunctionPointerForDelegate(mOnSteamServersConnected), true);
			mOnSteamServerConnectFailure = new D_SteamServerConnectFailure_t(OnSteamServerConnectFailure);
			mSteamServerConnectFailure = Module1.CreateSteamServerConnectFailureCallback(Marshal.GetFunctionPointerForDelegate(mOnSteamServerConnectFailure), true);
			mOnSteamServersDisconnected = new D_SteamServersDisconnected_t(OnSteamServersDisconnected);
			mSteamServersDisconnected = Module1.CreateSteamServersDisconnectedCallback(Marshal.GetFunctionPointerForDelegate(mOnSteamServersDisconnected), true);
			mOnClientGameServerDeny = new D_ClientGameServerDeny_t(OnClientGameServerDeny);
			mClientGameServerDeny = Module1.CreateClientGameServerDenyCallback(Marshal.GetFunctionPointerForDelegate(mOnClientGameServerDeny), true);
			mOnIPCFailure = new D_IPCFailure_t(OnIPCFailure);
			mIPCFailure = Module1.CreateIPCFailureCallback(Marshal.GetFunctionPointerForDelegate(mOnIPCFailure), true);
			mOnValidateAuthTicketResponse = new D_ValidateAuthTicketResponse_t(OnValidateAuthTicketResponse);
			mValidateAuthTicketResponse = Module1.CreateValidateAuthTicketResponseCallback(Marshal.GetFunctionPointerForDelegate(mOnValidateAuthTicketResponse), true);
			mOnGSClientApprove = new D_GSClientApprove_t(OnGSClientApprove);
			mGSClientApprove = Module1.CreateGSClientApproveCallback(Marshal.GetFunctionPointerForDelegate(mOnGSClientApprove), true);
			mOnGSClientDeny = new D_GSClientDeny_t(OnGSClientDeny);
			mGSClientDeny = Module1.CreateGSClientDenyCallback(Marshal.GetFunctionPointerForDelegate(mOnGSClientDeny), true);
			mOnGSClientKick = new D_GSClientKick_t(OnGSClientKick);
			mGSClientKick = Module1.CreateGSClientKickCallback(Marshal.GetFunctionPointerForDelegate(mOnGSClientKick), true);
			mOnGSClientAchievementStatus = new D_GSClientAchievementStatus_t(OnGSClientAchievementStatus);
			mGSClientAchievementStatus = Module1.CreateGSClientAchievementStatusCallback(Marshal.GetFunctionPointerForDelegate(mOnGSClientAchievementStatus), true);
			mOnGSPolicyResponse = new D_GSPolicyResponse_t(OnGSPolicyResponse);
			mGSPolicyResponse = Module1.CreateGSPolicyResponseCallback(Marshal.GetFunctionPointerForDelegate(mOnGSPolicyResponse), true);
			mOnGSGameplayStats = new D_GSGameplayStats_t(OnGSGameplayStats);
			mGSGameplayStats = Module1.CreateGSGameplayStatsCallback(Marshal.GetFunctionPointerForDelegate(mOnGSGameplayStats), true);
			mOnGSClientGroupStatus = new D_GSClientGroupStatus_t(OnGSClientGroupStatus);
			mGSClientGroupStatus = Module1.CreateGSClientGroupStatusCallback(Marshal.GetFunctionPointerForDelegate(mOnGSClientGroupStatus), true);
			mOnGSReputation = new D_GSReputation_t(OnGSReputation);
			mGSReputation = Module1.CreateGSReputationCallback(Marshal.GetFunctionPointerForDelegate(mOnGSReputation), true);
			// Reaching here means every one of the registrations has been created.
			return true;
		}

		/// <summary>
		/// Counterpart to Init. It stops the native server, then deletes each registration that
		/// Init created.
		/// </summary>
		public unsafe static void Shutdown()
		{
			// The server is shut down before the registrations are removed, so the wrapper
			// delegates still exist during shutdown.
			Module1.SteamGameServer_Shutdown();
			// Deletion runs in the reverse of the creation order in Init. Each null check skips a
			// registration that was never created, for example when Init returned false.
			if (mGSReputation != null)
			{
				Module1.DeleteGSReputationCallback(mGSReputation, 1u);
			}
			if (mGSClientGroupStatus != null)
			{
				Module1.DeleteGSClientGroupStatusCallback(mGSClientGroupStatus, 1u);
			}
			if (mGSGameplayStats != null)
			{
				Module1.DeleteGSGameplayStatsCallback(mGSGameplayStats, 1u);
			}
			if (mGSPolicyResponse != null)
			{
				Module1.DeleteGSPolicyResponseCallback(mGSPolicyResponse, 1u);
			}
			if (mGSClientAchievementStatus != null)
			{
				Module1.DeleteGSClientAchievementStatusCallback(mGSClientAchievementStatus, 1u);
			}
			if (mGSClientKick != null)
			{
				Module1.DeleteGSClientKickCallback(mGSClientKick, 1u);
			}
			if (mGSClientDeny != null)
			{
				Module1.DeleteGSClientDenyCallback(mGSClientDeny, 1u);
			}
			if (mGSClientApprove != null)
			{
				Module1.DeleteGSClientApproveCallback(mGSClientApprove, 1u);
			}
			if (mValidateAuthTicketResponse != null)
			{
				Module1.DeleteValidateAuthTicketResponseCallback(mValidateAuthTicketResponse, 1u);
			}
			if (mIPCFailure != null)
			{
				Module1.DeleteIPCFailureCallback(mIPCFailure, 1u);
			}
			if (mClientGameServerDeny != null)
			{
				Module1.DeleteClientGameServerDenyCallback(mClientGameServerDeny, 1u);
			}
			if (mSteamServersDisconnected != null)
			{
				Module1.DeleteSteamServersDisconnectedCallback(mSteamServersDisconnected, 1u);
			}
			if (mSteamServerConnectFailure != null)
			{
				Module1.DeleteSteamServerConnectFailureCallback(mSteamServerConnectFailure, 1u);
			}
			if (mSteamServersConnected != null)
			{
				Module1.DeleteSteamServersConnectedCallback(mSteamServersConnected, 1u);
			}
			if (mSocketStatusCallback != null)
			{
				Module1.DeleteSocketStatusCallbackCallback(mSocketStatusCallback, 1u);
			}
			if (mP2PSessionConnectFail != null)
			{
				Module1.DeleteP2PSessionConnectFailCallback(mP2PSessionConnectFail, 1u);
			}
			if (mP2PSessionRequest != null)
			{
				Module1.DeleteP2PSessionRequestCallback(mP2PSessionRequest, 1u);
			}
		}

		/// <summary>
		/// Steamworks dispatches queued callbacks from inside this call. As a result, the On*
		/// methods and therefore the public events fire on the thread that calls RunCallbacks, so
		/// the host must call it regularly.
		/// </summary>
		public static void RunCallbacks()
		{
			Module1.SteamGameServer_RunCallbacks();
		}

		/// <summary>
		/// Entry point for native code, reached through mOnP2PSessionRequest. It turns the raw
		/// pointer into the managed event argument and hands it to the subscribers.
		/// </summary>
		private unsafe static void OnP2PSessionRequest(P2PSessionRequest_t* iValue)
		{
			// The wrapper is built from the pointer while the callback is still running. The other
			// On* methods below follow the same one-line pattern, each for its own event.
			raise_P2PSessionRequest(new P2PSessionRequest(iValue));
		}

		private unsafe static void OnP2PSessionConnectFail(P2PSessionConnectFail_t* iValue)
		{
			raise_P2PSessionConnectFail(new P2PSessionConnectFail(iValue));
		}

		private unsafe static void OnSocketStatusCallback(SocketStatusCallback_t* iValue)
		{
			raise_SocketStatusCallback(new SocketStatusCallback(iValue));
		}

		private unsafe static void OnSteamServersConnected(SteamServersConnected_t* iValue)
		{
			raise_SteamServersConnected(new SteamServersConnected(iValue));
		}

		private unsafe static void OnSteamServerConnectFailure(SteamServerConnectFailure_t* iValue)
		{
			raise_SteamServerConnectFailure(new SteamServerConnectFailure(iValue));
		}

		private unsafe static void OnSteamServersDisconnected(SteamServersDisconnected_t* iValue)
		{
			raise_SteamServersDisconnected(new SteamServersDisconnected(iValue));
		}

		private unsafe static void OnClientGameServerDeny(ClientGameServerDeny_t* iValue)
		{
			raise_ClientGameServerDeny(new ClientGameServerDeny(iValue));
		}

		/// <summary>
		/// A new wrapper object is created for each notification, even when nothing is subscribed
		/// to the event.
		/// </summary>
		private unsafe static void OnIPCFailure(IPCFailure_t* iValue)
		{
			raise_IPCFailure(new IPCFailure(iValue));
		}

		private unsafe static void OnValidateAuthTicketResponse(ValidateAuthTicketResponse_t* iValue)
		{
			raise_ValidateAuthTicketResponse(new ValidateAuthTicketResponse(iValue));
		}

		private unsafe static void OnGSClientApprove(GSClientApprove_t* iValue)
		{
			raise_GSClientApprove(new GSClientApprove(iValue));
		}

		private unsafe static void OnGSClientDeny(GSClientDeny_t* iValue)
		{
			raise_GSClientDeny(new GSClientDeny(iValue));
		}

		private unsafe static void OnGSClientKick(GSClientKick_t* iValue)
		{
			raise_GSClientKick(new GSClientKick(iValue));
		}

		private unsafe static void OnGSClientAchievementStatus(GSClientAchievementStatus_t* iValue)
		{
			raise_GSClientAchievementStatus(new GSClientAchievementStatus(iValue));
		}

		private unsafe static void OnGSPolicyResponse(GSPolicyResponse_t* iValue)
		{
			raise_GSPolicyResponse(new GSPolicyResponse(iValue));
		}

		private unsafe static void OnGSGameplayStats(GSGameplayStats_t* iValue)
		{
			raise_GSGameplayStats(new GSGameplayStats(iValue));
		}

		private unsafe static void OnGSClientGroupStatus(GSClientGroupStatus_t* iValue)
		{
			raise_GSClientGroupStatus(new GSClientGroupStatus(iValue));
		}

		/// <summary>
		/// Last of the native entry points. It pairs with mOnGSReputation and the GSReputation
		/// event.
		/// </summary>
		private unsafe static void OnGSReputation(GSReputation_t* iValue)
		{
			raise_GSReputation(new GSReputation(iValue));
		}
	}
	/// <summary>
	/// Each method returns a fixed result and keeps no state. Adding an address therefore never
	/// changes what GetNumMasterServers or GetMasterServerAddress report.
	/// </summary>
	public static class SteamMasterServerUpdater
	{
		/// <summary>
		/// UnmanagedType.U1 marshals the bool return as a single byte for callers across an interop
		/// boundary.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool AddMasterServer(string pServerAddress)
		{
			// Reports success for any address, including null.
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool RemoveMasterServer(string pServerAddress)
		{
			return true;
		}

		/// <summary>
		/// Always 0, so a caller looping from 0 to this count never calls GetMasterServerAddress.
		/// </summary>
		public static int GetNumMasterServers()
		{
			return 0;
		}

		/// <summary>
		/// Returns an empty string for any index, with no range check.
		/// </summary>
		public static string GetMasterServerAddress(int iServer)
		{
			return "";
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public static void NotifyShutdown()
		{
		}
	}
	/// <summary>
	/// Owns one native callback object for a lobby match list result and forwards the result to a
	/// managed Action once.
	/// </summary>
	internal class LobbyMatchListCallback : IDisposable
	{
		/// <summary>
		/// Signature of the managed method that the native callback object invokes, taking the raw
		/// result struct pointer.
		/// </summary>
		private unsafe delegate void D_Func(LobbyMatchList_t* iParam);

		/// <summary>
		/// Static list shared by every instance of this class. Func removes the instance that
		/// fired, and the list is dropped to null once it is empty.
		/// </summary>
		private static List<LobbyMatchListCallback> sInstances;

		private D_Func mFuncCallback;

		private Action<LobbyMatchList> mCallback;

		/// <summary>
		/// The native callback object. It is deleted at most once, because both free paths clear it
		/// afterwards.
		/// </summary>
		private unsafe LobbyMatchList_t.Native* mNativeCallback;

		/// <summary>
		/// Hands the wrapped result to the caller's Action before any bookkeeping. If that Action
		/// throws, the instance is not removed from sInstances.
		/// </summary>
		private unsafe void Func(LobbyMatchList_t* iParam)
		{
			mCallback(new LobbyMatchList(iParam));
			// Once it has fired, this instance is no longer held by the shared list.
			sInstances.Remove(this);
			// When the last pending instance has fired, the list itself is released rather than
			// kept empty.
			if (sInstances.Count == 0)
			{
				sInstances = null;
			}
		}

		/// <summary>
		/// Same effect as FreeOnDispose: delete the native object if present, then clear the
		/// pointer so a repeated call does nothing.
		/// </summary>
		private unsafe void FreeOnFinalize()
		{
			if (mNativeCallback != null)
			{
				Module1.delete(mNativeCallback, 1u);
			}
			mNativeCallback = null;
		}

		private unsafe void FreeOnDispose()
		{
			if (mNativeCallback != null)
			{
				Module1.delete(mNativeCallback, 1u);
			}
			mNativeCallback = null;
		}

		/// <summary>
		/// Standard dispose split. True comes from Dispose(), false from a finalizer path. In this
		/// class both branches free only the native object.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				FreeOnDispose();
				return;
			}
			FreeOnFinalize();
		}

		/// <summary>
		/// Frees the native object now and suppresses finalization, because nothing remains for a
		/// finalizer to release.
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Same lifecycle as LobbyMatchListCallback, but for a lobby-created result wrapped as
	/// LobbyCreated.
	/// </summary>
	internal class LobbyCreatedCallback : IDisposable
	{
		private unsafe delegate void D_Func(LobbyCreated_t* iParam);

		private static List<LobbyCreatedCallback> sInstances;

		private D_Func mFuncCallback;

		private Action<LobbyCreated> mCallback;

		private unsafe LobbyCreated_t.Native* mNativeCallback;

		/// <summary>
		/// Invokes the caller's Action with the wrapped result, then removes this instance from the
		/// shared list, clearing the list once it is empty.
		/// </summary>
		private unsafe void Func(LobbyCreated_t* iParam)
		{
			mCallback(new LobbyCreated(iParam));
			sInstances.Remove(this);
			if (sInstances.Count == 0)
			{
				sInstances = null;
			}
		}

		private unsafe void FreeOnFinalize()
		{
			if (mNativeCallback != null)
			{
				Module1.delete(mNativeCallback, 1u);
			}
			// The pointer is cleared whether or not a delete happened, so a later Dispose is a
			// no-op.
			mNativeCallback = null;
		}

		private unsafe void FreeOnDispose()
		{
			if (mNativeCallback != null)
			{
				Module1.delete(mNativeCallback, 1u);
			}
			mNativeCallback = null;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				FreeOnDispose();
				return;
			}
			FreeOnFinalize();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Same lifecycle as the other two lobby callback classes, for a lobby-enter result wrapped as
	/// LobbyEnter.
	/// </summary>
	internal class LobbyEnterCallback : IDisposable
	{
		private unsafe delegate void D_Func(LobbyEnter_t* iParam);

		private static List<LobbyEnterCallback> sInstances;

		private D_Func mFuncCallback;

		private Action<LobbyEnter> mCallback;

		private unsafe LobbyEnter_t.Native* mNativeCallback;

		/// <summary>
		/// This runs once per fired native callback. The removal from sInstances runs only if
		/// mCallback returns normally.
		/// </summary>
		private unsafe void Func(LobbyEnter_t* iParam)
		{
			mCallback(new LobbyEnter(iParam));
			sInstances.Remove(this);
			if (sInstances.Count == 0)
			{
				sInstances = null;
			}
		}

		private unsafe void FreeOnFinalize()
		{
			if (mNativeCallback != null)
			{
				Module1.delete(mNativeCallback, 1u);
			}
			mNativeCallback = null;
		}

		private unsafe void FreeOnDispose()
		{
			if (mNativeCallback != null)
			{
				Module1.delete(mNativeCallback, 1u);
			}
			mNativeCallback = null;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				FreeOnDispose();
				return;
			}
			FreeOnFinalize();
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// A base class for receiving server list refresh results. Subclasses implement the three
	/// abstract methods, and native code reaches them through the private i* adapters.
	/// </summary>
	public abstract class SteamMatchmakingServerListResponse : IDisposable
	{
		/// <summary>
		/// The native response object this instance owns. Both free paths delete it and then set it
		/// to null.
		/// </summary>
		internal unsafe MatchmakingServerListResponse* mBase;

		/// <summary>
		/// Delegate fields of the types that the native response object calls back through, one for
		/// each adapter method below.
		/// </summary>
		private DServerResponse mResponded;

		private DServerResponse mFailedToRespond;

		private DRefreshComplete mComplete;

		/// <summary>
		/// Called once for each server that answered. iServer is the index the native side reports
		/// for that server within the request.
		/// </summary>
		public abstract void ServerResponded(ServerListRequest hRequest, int iServer);

		public abstract void ServerFailedToRespond(ServerListRequest hRequest, int iServer);

		/// <summary>
		/// Called when the refresh for hRequest has finished. The response argument carries the
		/// native result code, converted to the managed enum.
		/// </summary>
		public abstract void RefreshComplete(ServerListRequest hRequest, MatchMakingServerResponse response);

		/// <summary>
		/// Wraps the untyped native request handle in a ServerListRequest before handing it to the
		/// subclass.
		/// </summary>
		private unsafe void iServerResponded(void* hRequest, int iServer)
		{
			ServerResponded(new ServerListRequest(hRequest), iServer);
		}

		private unsafe void iServerFailedToRespond(void* hRequest, int iServer)
		{
			ServerFailedToRespond(new ServerListRequest(hRequest), iServer);
		}

		/// <summary>
		/// The native enum is converted to MatchMakingServerResponse by a value cast, so a native
		/// value with no named managed member still passes through as a number.
		/// </summary>
		private unsafe void iRefreshComplete(void* hRequest, EMatchMakingServerResponse response)
		{
			RefreshComplete(new ServerListRequest(hRequest), (MatchMakingServerResponse)response);
		}

		/// <summary>
		/// mBase is cleared after the delete, so a second Dispose does not delete the same pointer
		/// again.
		/// </summary>
		private unsafe void FreeOnDispose()
		{
			Module1.delete(mBase);
			mBase = null;
		}

		/// <summary>
		/// Identical to FreeOnDispose. The pointer is cleared after the delete so it is never freed
		/// twice through this object.
		/// </summary>
		private unsafe void FreeOnFinalize()
		{
			Module1.delete(mBase);
			mBase = null;
		}

		/// <summary>
		/// Either branch deletes mBase. The disposing flag only selects which of the two identical
		/// helpers runs.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				FreeOnDispose();
				return;
			}
			FreeOnFinalize();
		}

		/// <summary>
		/// Releases the native response object deterministically and suppresses finalization for
		/// this instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}
	}
}
