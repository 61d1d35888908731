using System.Runtime.InteropServices;


namespace SteamWrapper
{
/// <summary>
/// Base class for receiving the rules of one server from a matchmaking query; subclasses implement
/// the three abstract handlers and the native object in mBase forwards to the private i-methods.
/// </summary>
public abstract class SteamMatchmakingRulesResponse : System.IDisposable
	{
	unsafe internal MatchmakingRulesResponse* mBase;
	/// <summary>
	/// Converts the two native ANSI strings to managed strings before the handler sees them, so the
	/// handler never holds the native pointers.
	/// </summary>
	unsafe void iRulesResponded(sbyte* pchRule, sbyte* pchValue)
		{
		RulesResponded(Marshal.PtrToStringAnsi((System.IntPtr) pchRule), Marshal.PtrToStringAnsi((System.IntPtr) pchValue));
		}
	void iRulesFailedToRespond()
		{
		RulesFailedToRespond();
		}
	void iRulesRefreshComplete()
		{
		RulesRefreshComplete();
		}

	/// <summary>
	/// Delegate fields keep the forwarding delegates reachable while native code may still call
	/// them.
	/// </summary>
	DRulesResponded mResponded;
	DRulesComplete mFailedToRespond;
	DRulesComplete mComplete;
	public abstract void RulesResponded(string pchRule, string pchValue);
	public abstract void RulesFailedToRespond();
	public abstract void RulesRefreshComplete();
	/// <summary>
	/// Both branches delete the native object and clear the pointer, so disposal from a finalizer
	/// path frees it as well and a second Dispose does not delete it again.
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
