namespace SteamWrapper
{
    /// <summary>
    /// The halves of the id and address wrappers that are built from the native types.
    /// </summary>
    public partial struct SteamID
    {
        internal unsafe SteamID(CSteamID iSteamID)
        {
            this.value = GlobalFunctions.GetInternalValue(&iSteamID);
        }
    }

    public partial struct ServerNetAddress
    {
        internal ServerNetAddress(servernetadr_t iAddress)
        {
            this.mConnectionPort = iAddress.ConnectionPort;
            this.mQueryPort = iAddress.QueryPort;
            this.mIP = iAddress.IP;
        }
    }
}
