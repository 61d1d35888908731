using System.Security.Cryptography;
using System.Text;

namespace Magicka.Levels.Campaign
{
    /// <summary>
    /// A level: its name (a string id) and file, and the 16-byte sum that tells peers whether they
    /// have the same level. The level scenes are not part of this build, so the sum is taken over
    /// the level's file name.
    /// </summary>
    class LevelNode
    {
        public readonly string Name;
        public readonly string FileName;
        public readonly byte[] HashSum;

        public LevelNode(string iName, string iFileName)
        {
            Name = iName;
            FileName = iFileName;
            HashSum = MD5.HashData(Encoding.UTF8.GetBytes(iFileName));
        }
    }
}
