// Stand-in for the platform client itself: what the platform would send. Queue puts a native
// notification struct on the client's or the game server's side; the RunCallbacks of that side
// hands each queued struct, in order, to the callback objects registered there for its type.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static unsafe class SteamClient
{
	public struct AppUsageEvent
	{
		public ulong GameID;
		public int Event;
		public string ExtraInfo;

		public AppUsageEvent(ulong iGameID, int iEvent, string iExtraInfo)
		{
			GameID = iGameID;
			Event = iEvent;
			ExtraInfo = iExtraInfo;
		}
	}

	private class Registration
	{
		public Type Payload;
		public IntPtr Func;
		public bool GameServer;
	}

	private struct Notification
	{
		public Type Payload;
		public byte[] Data;
	}

	private static readonly object sLock = new object();
	private static readonly bool[] sRunning = new bool[2];
	private static readonly Queue<Notification>[] sQueues = { new Queue<Notification>(), new Queue<Notification>() };
	private static readonly Dictionary<IntPtr, Registration> sRegistrations = new Dictionary<IntPtr, Registration>();

	/// <summary>The usage events the client received, in order.</summary>
	public static readonly List<AppUsageEvent> AppUsageEvents = new List<AppUsageEvent>();

	/// <summary>
	/// Queues one notification for the client (or, with iGameServer, for the game server). Nothing
	/// is queued for a side that is not running.
	/// </summary>
	public static void Queue<T>(T iValue, bool iGameServer = false) where T : unmanaged
	{
		byte[] data = new byte[sizeof(T)];
		fixed (byte* ptr = data)
			*(T*)ptr = iValue;
		lock (sLock)
		{
			if (sRunning[iGameServer ? 1 : 0])
				sQueues[iGameServer ? 1 : 0].Enqueue(new Notification { Payload = typeof(T), Data = data });
		}
	}

	internal static bool Start(bool iGameServer)
	{
		lock (sLock)
			sRunning[iGameServer ? 1 : 0] = true;
		return true;
	}

	/// <summary>Stops a side: its pending notifications and its registrations are dropped.</summary>
	internal static void Stop(bool iGameServer)
	{
		lock (sLock)
		{
			sRunning[iGameServer ? 1 : 0] = false;
			sQueues[iGameServer ? 1 : 0].Clear();
			foreach (KeyValuePair<IntPtr, Registration> registration in new List<KeyValuePair<IntPtr, Registration>>(sRegistrations))
			{
				if (registration.Value.GameServer == iGameServer)
					Release((void*)registration.Key);
			}
		}
	}

	internal static TCallback* Register<TCallback, TPayload>(IntPtr iFunc, bool iGameServer) where TCallback : unmanaged where TPayload : unmanaged
	{
		TCallback* callback = (TCallback*)NativeMemory.AllocZeroed((nuint)sizeof(TCallback));
		lock (sLock)
			sRegistrations.Add((IntPtr)callback, new Registration { Payload = typeof(TPayload), Func = iFunc, GameServer = iGameServer });
		return callback;
	}

	internal static void Release(void* iObject)
	{
		lock (sLock)
		{
			if (sRegistrations.Remove((IntPtr)iObject))
				NativeMemory.Free(iObject);
		}
	}

	/// <summary>
	/// Hands every notification queued for the side so far to the function of each callback object
	/// registered on that side for its struct type.
	/// </summary>
	internal static void Dispatch(bool iGameServer)
	{
		Notification[] pending;
		lock (sLock)
		{
			if (!sRunning[iGameServer ? 1 : 0])
				return;
			pending = sQueues[iGameServer ? 1 : 0].ToArray();
			sQueues[iGameServer ? 1 : 0].Clear();
		}
		foreach (Notification notification in pending)
		{
			List<IntPtr> targets = new List<IntPtr>();
			lock (sLock)
			{
				foreach (Registration registration in sRegistrations.Values)
				{
					if (registration.GameServer == iGameServer && registration.Payload == notification.Payload)
						targets.Add(registration.Func);
				}
			}
			fixed (byte* data = notification.Data)
			{
				foreach (IntPtr func in targets)
					((delegate* unmanaged<void*, void>)func)(data);
			}
		}
	}
}
