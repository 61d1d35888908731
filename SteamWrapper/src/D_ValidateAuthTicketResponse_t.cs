/*
 * Delegate signature receiving a pointer to a native ValidateAuthTicketResponse_t struct.
 */
namespace SteamWrapper {
    internal unsafe delegate void D_ValidateAuthTicketResponse_t(ValidateAuthTicketResponse_t* iValue);
}
