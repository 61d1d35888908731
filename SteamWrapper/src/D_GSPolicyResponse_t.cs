/*
 * Delegate signature receiving a pointer to a native GSPolicyResponse_t struct.
 */
namespace SteamWrapper {
    internal unsafe delegate void D_GSPolicyResponse_t(GSPolicyResponse_t* iValue);
}
