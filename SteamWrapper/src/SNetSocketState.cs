/*
 * Network socket states with non-contiguous values. Connected is 1, the connect-phase states are
 * 10 to 15, and the disconnect or failure states are 21 to 25.
 */
namespace SteamWrapper {
    public enum SNetSocketState : int {
        ConnectionBroken = 25,
        RemoteEndDisconnected = 24,
        TimeoutDuringConnect = 23,
        LocalDisconnect = 22,
        Disconnecting = 21,
        ChallengeHandshake = 15,
        ReceivedRemoteCandidates = 12,
        LocalCandidatesFound = 11,
        Initiated = 10,
        Connected = 1,
        Invalid = 0,
    }
}
