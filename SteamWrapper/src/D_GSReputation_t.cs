/*
 * Delegate signature receiving a pointer to a native GSReputation_t struct.
 */
namespace SteamWrapper {
    internal unsafe delegate void D_GSReputation_t(GSReputation_t* iValue);
}
