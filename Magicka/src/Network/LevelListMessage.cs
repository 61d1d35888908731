/*
 * Carries the hash sums of a list of campaign levels as a LevelList packet. The constructor stores
 * each level's HashSum in level order. Write sends an entry count and then each hash's raw bytes,
 * and Read rebuilds the list from that layout.
 */
using Magicka.Levels.Campaign;
using System.Collections.Generic;
using System.IO;

namespace Magicka.Network
{
    internal struct LevelListMessage : ISendable
    {
        /// <summary>
        /// Holds one entry per level, in the order the levels were given.
        /// </summary>
        public byte[][] HashSums;

        public LevelListMessage(LevelNode[] iLevels)
        {
            this.HashSums = new byte[iLevels.Length][];
            for (int i = 0; i < iLevels.Length; i++)
            {
                this.HashSums[i] = iLevels[i].HashSum;
            }
        }

        #region ISendable Members

        public PacketType PacketType
        {
            get { return PacketType.LevelList; }
        }

        public void Write(BinaryWriter iWriter)
        {
            iWriter.Write(this.HashSums.Length);
            for (int i = 0; i < this.HashSums.Length; i++)
            {
                iWriter.Write(this.HashSums[i]);
            }
        }

        public void Read(BinaryReader iReader)
        {
            int count = iReader.ReadInt32();
            if (count < 0)
            {
                throw new InvalidDataException();
            }
            Stream stream = iReader.BaseStream;
            // On a seekable stream, this rejects counts that need more bytes than remain. For
            // example, 40 bytes left allows at most 2 entries, since 40 / 16 = 2.
            if (stream.CanSeek && count > (stream.Length - stream.Position) / 16)
            {
                throw new EndOfStreamException();
            }
            List<byte[]> hashSums = new List<byte[]>();
            for (int i = 0; i < count; i++)
            {
                // Each entry is read as a fixed 16 bytes, because Write puts no length in front of
                // each hash.
                byte[] hashSum = new byte[16];
                for (int j = 0; j < 16; j++)
                {
                    hashSum[j] = iReader.ReadByte();
                }
                hashSums.Add(hashSum);
            }
            this.HashSums = hashSums.ToArray();
        }

        #endregion
    }
}
