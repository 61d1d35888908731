namespace Magicka.GameLogic.GameStates.Menu.Main
{
    /// <summary>Which servers the server list asks for.</summary>
    public enum Scope
    {
        LAN = 0,
        WAN = 1,
        FriendsOnly = 2
    }

    /// <summary>The server-list filter: the scope and the highest latency, 0 meaning any.</summary>
    public struct FilterData
    {
        public Scope Scope;
        /// <summary>Milliseconds, a multiple of 50 up to 500; 0 is any.</summary>
        public short MaxLatency;
    }
}
