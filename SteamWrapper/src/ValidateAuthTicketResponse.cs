/*
 * Copies the native ticket-validation result: the user ID from offset 0, and the 32-bit code at
 * offset 8 cast to AuthSessionResponse.
 */
namespace SteamWrapper
{
    public struct ValidateAuthTicketResponse
    {
        public SteamID mSteamID;
        public AuthSessionResponse mAuthSessionResponse;

        public unsafe ValidateAuthTicketResponse(ValidateAuthTicketResponse_t* iValue)
        {
            SteamID lSteamID = new SteamID(*(CSteamID*)((byte*)iValue + 0));
            mSteamID = lSteamID;
            mAuthSessionResponse = (AuthSessionResponse)(*(int*)((byte*)iValue + 8));
        }
    }
}
