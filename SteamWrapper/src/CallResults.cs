/*
 * Five internal classes with identical logic, each connecting one native call result type to a
 * managed Action callback. When the native side invokes Func with a pointer to the result struct,
 * Func wraps it in the matching managed type, passes it to the stored Action, and removes the
 * instance from that class's static sInstances list. Each instance owns a native callback object
 * that Dispose frees. The classes share no state with each other: every class keeps its own static
 * list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace SteamWrapper {
    /// <summary>
    /// Handles a UserStatsReceived_t result. The other four classes below repeat this class line
    /// for line with a different struct type.
    /// </summary>
    unsafe internal class UserStatsReceivedCallResult  :  IDisposable {
        unsafe private delegate void D_Func(UserStatsReceived_t* iParam);
        /// <summary>
        /// This list is static, so it is shared by every UserStatsReceivedCallResult but not by the
        /// other classes. An entry stays listed until its Func has run.
        /// </summary>
        static private List<UserStatsReceivedCallResult> sInstances;
        D_Func mFuncCallback;
        Action<UserStatsReceived> mCallback;
        /// <summary>
        /// A native object owned by this instance. Dispose deletes it and then sets the field to
        /// null.
        /// </summary>
        UserStatsReceived_t.Native* mNativeCallback;
        /// <summary>
        /// Wraps the raw pointer in a new UserStatsReceived before calling mCallback, then
        /// unregisters this instance. Because unregistering happens after the callback, an
        /// exception thrown by mCallback leaves the instance in sInstances.
        /// </summary>
        unsafe void Func(UserStatsReceived_t* iParam) {
            mCallback(new UserStatsReceived(iParam));
            sInstances.Remove(this);

            // When the last pending entry has been removed, the list reference is set to null
            // instead of being kept as an empty list.
            if (sInstances.Count == 0) {
                sInstances = null;
            }

            return;
        }
/// <summary>
/// Both branches do the same work, so the native object is freed whether disposal is explicit or
/// not. Clearing the pointer means a repeated call passes null to delete rather than the already
/// freed address.
/// </summary>
protected unsafe virtual void Dispose( [MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Module1.delete(mNativeCallback);
                mNativeCallback = null;
                return;
            }

            Module1.delete(mNativeCallback);
            mNativeCallback = null;
            return;
        }
/// <summary>
/// Frees the native object first and then tells the GC to skip finalization for this instance.
/// </summary>
public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }
    }

    /// <summary>
    /// Same pattern as UserStatsReceivedCallResult, for LeaderboardFindResult_t results wrapped as
    /// LeaderboardFindResult.
    /// </summary>
    unsafe internal class LeaderboardFindResultCallResult  :  IDisposable {
        unsafe private delegate void D_Func(LeaderboardFindResult_t* iParam);
        static private List<LeaderboardFindResultCallResult> sInstances;
        D_Func mFuncCallback;
        Action<LeaderboardFindResult> mCallback;
        LeaderboardFindResult_t.Native* mNativeCallback;
        unsafe void Func(LeaderboardFindResult_t* iParam) {
            mCallback(new LeaderboardFindResult(iParam));
            sInstances.Remove(this);

            if (sInstances.Count == 0) {
                sInstances = null;
            }

            return;
        }
protected unsafe virtual void Dispose( [MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Module1.delete(mNativeCallback);
                mNativeCallback = null;
                return;
            }

            Module1.delete(mNativeCallback);
            mNativeCallback = null;
            return;
        }
public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }
    }

    /// <summary>
    /// Same pattern, for LeaderboardScoresDownloaded_t results wrapped as
    /// LeaderboardScoresDownloaded.
    /// </summary>
    unsafe internal class LeaderboardScoresDownloadedCallResult  :  IDisposable {
        unsafe private delegate void D_Func(LeaderboardScoresDownloaded_t* iParam);
        static private List<LeaderboardScoresDownloadedCallResult> sInstances;
        D_Func mFuncCallback;
        Action<LeaderboardScoresDownloaded> mCallback;
        LeaderboardScoresDownloaded_t.Native* mNativeCallback;
        unsafe void Func(LeaderboardScoresDownloaded_t* iParam) {
            mCallback(new LeaderboardScoresDownloaded(iParam));
            sInstances.Remove(this);

            if (sInstances.Count == 0) {
                sInstances = null;
            }

            return;
        }
protected unsafe virtual void Dispose( [MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Module1.delete(mNativeCallback);
                mNativeCallback = null;
                return;
            }

            Module1.delete(mNativeCallback);
            mNativeCallback = null;
            return;
        }
public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }
    }

    /// <summary>
    /// Same pattern, for LeaderboardScoreUploaded_t results wrapped as LeaderboardScoreUploaded.
    /// </summary>
    unsafe internal class LeaderboardScoreUploadedCallResult  :  IDisposable {
        unsafe private delegate void D_Func(LeaderboardScoreUploaded_t* iParam);
        static private List<LeaderboardScoreUploadedCallResult> sInstances;
        D_Func mFuncCallback;
        Action<LeaderboardScoreUploaded> mCallback;
        LeaderboardScoreUploaded_t.Native* mNativeCallback;
        unsafe void Func(LeaderboardScoreUploaded_t* iParam) {
            mCallback(new LeaderboardScoreUploaded(iParam));
            sInstances.Remove(this);

            if (sInstances.Count == 0) {
                sInstances = null;
            }

            return;
        }
protected unsafe virtual void Dispose( [MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Module1.delete(mNativeCallback);
                mNativeCallback = null;
                return;
            }

            Module1.delete(mNativeCallback);
            mNativeCallback = null;
            return;
        }
public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }
    }

    /// <summary>
    /// Same pattern, for NumberOfCurrentPlayers_t results wrapped as NumberOfCurrentPlayers.
    /// </summary>
    unsafe internal class NumberOfCurrentPlayersCallResult  :  IDisposable {
        unsafe private delegate void D_Func(NumberOfCurrentPlayers_t* iParam);
        static private List<NumberOfCurrentPlayersCallResult> sInstances;
        D_Func mFuncCallback;
        Action<NumberOfCurrentPlayers> mCallback;
        NumberOfCurrentPlayers_t.Native* mNativeCallback;
        unsafe void Func(NumberOfCurrentPlayers_t* iParam) {
            mCallback(new NumberOfCurrentPlayers(iParam));
            sInstances.Remove(this);

            if (sInstances.Count == 0) {
                sInstances = null;
            }

            return;
        }
protected unsafe virtual void Dispose( [MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Module1.delete(mNativeCallback);
                mNativeCallback = null;
                return;
            }

            Module1.delete(mNativeCallback);
            mNativeCallback = null;
            return;
        }
public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }
    }
}
