using System;
using System.Runtime.InteropServices;

namespace SteamWrapper
{
	/// <summary>
	/// Base class for receiving one server's ping answer; subclasses implement the two abstract
	/// handlers, reached through the native object in mBase.
	/// </summary>
	public abstract class SteamMatchmakingPingResponse : IDisposable
	{
        unsafe internal MatchmakingPingResponse* mBase;
		unsafe void iServerResponded(gameserveritem_t* server)
		{
			// Wraps the native server record in a managed GameServerItem before handing it to the
			// subclass.
			ServerResponded(GameServerItem.GetInstance(server));
		}
		void iServerFailedToRespond()
		{
			ServerFailedToRespond();
		}
		/// <summary>
		/// Delegate fields keep the forwarding delegates reachable while native code may still call
		/// them.
		/// </summary>
		DPingResponded mResponded;
		DPingFailed mFailedToRespond;
		public abstract void ServerResponded(GameServerItem server);
		public abstract void ServerFailedToRespond();
        /// <summary>
        /// Both branches delete the native object and clear the pointer, so disposal from a
        /// finalizer path frees it as well and a second Dispose does not delete it again.
        /// </summary>
        protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Module1.delete(mBase);
                mBase = null;
                return;
            }

            Module1.delete(mBase);
            mBase = null;
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
