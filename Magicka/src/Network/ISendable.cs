using System.IO;

namespace Magicka.Network
{
    /// <summary>A message that goes over the network as a packet of its type.</summary>
    interface ISendable
    {
        PacketType PacketType { get; }

        void Write(BinaryWriter iWriter);

        void Read(BinaryReader iReader);
    }
}
