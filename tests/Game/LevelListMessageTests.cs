/*
 * Checks that a level-list network message writes a four-byte count followed by each level's
 * 16-byte hash sum, and that it reads back the same sums in order. It also checks that reading
 * rejects an all-ones count and a count larger than the bytes present.
 */
using System.IO;
using Magicka.Levels;
using Magicka.Levels.Campaign;
using Magicka.Network;
using Xunit;

namespace Tests.Game
{
    public class LevelListMessageTests
    {
        private static LevelListMessage ReadBack(byte[] iBytes)
        {
            LevelListMessage message = new LevelListMessage();
            using (BinaryReader reader = new BinaryReader(new MemoryStream(iBytes)))
                message.Read(reader);
            return message;
        }

        private static byte[] Written(ISendable iMessage)
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream))
                iMessage.Write(writer);
            // ToArray still works after the writer has closed the stream.
            return stream.ToArray();
        }

        [Fact]
        public void LevelSumsReadBackInOrder()
        {
            GameHelpers.EnsureGame();
            LevelNode[] levels = LevelManager.Instance.Versus;
            LevelListMessage message = new LevelListMessage(levels);
            Assert.Equal(PacketType.LevelList, ((ISendable)message).PacketType);

            byte[] bytes = Written(message);

            // For example, three levels give 4 + 48 = 52 bytes.
            Assert.Equal(4 + 16 * levels.Length, bytes.Length);
            LevelListMessage read = ReadBack(bytes);
            Assert.Equal(levels.Length, read.HashSums.Length);
            for (int i = 0; i < levels.Length; i++)
            {
                Assert.Equal(16, levels[i].HashSum.Length);
                Assert.Equal(levels[i].HashSum, read.HashSums[i]);
            }
            // Two distinct sums make the in-order comparison meaningful.
            Assert.NotEqual(levels[0].HashSum, levels[1].HashSum);
        }

        [Fact]
        public void EmptyListReadsBackEmpty()
        {
            Assert.Empty(ReadBack(Written(new LevelListMessage(new LevelNode[0]))).HashSums);
        }

        [Fact]
        public void BadCountsAreRejected()
        {
            // An all-ones count is refused as invalid data, while a count the bytes cannot satisfy
            // fails only when the reader runs out.
            Assert.Throws<InvalidDataException>(() => ReadBack(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }));
            // Two sums announced, room for one.
            byte[] bytes = new byte[4 + 16];
            bytes[0] = 2;
            Assert.Throws<EndOfStreamException>(() => ReadBack(bytes));
        }
    }
}
