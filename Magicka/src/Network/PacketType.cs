namespace Magicka.Network
{
    public enum PacketType : byte
    {
        /// <summary>
        /// LevelList has value 0, and the byte base limits the enum to 256 values.
        /// </summary>
        LevelList
    }
}
