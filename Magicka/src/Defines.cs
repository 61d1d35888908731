/*
 * Holds game-wide constants: the ceilings for the versus limits, the robe palette as RGB vectors
 * with components in the 0 to 1 range, and the default message box colour.
 */
using Microsoft.Xna.Framework;

namespace Magicka
{
    static class Defines
    {
        /// <summary>Versus limits; 0 means no limit.</summary>
        public const int MAXTIMELIMIT = 60;
        public const int MAXSCORELIMIT = 100;

        /// <summary>The robe colours a gamer can pick, the first PLAYERCOLORS_UNLOCKED of PLAYERCOLORS.</summary>
        public const int PLAYERCOLORS_UNLOCKED = 8;
        /// <summary>
        /// All eight entries fall within PLAYERCOLORS_UNLOCKED, so every colour can be picked, and
        /// an index past 7 throws.
        /// </summary>
        public static readonly Vector3[] PLAYERCOLORS = new Vector3[]
        {
            new Vector3(0.2f, 0.3f, 0.9f),
            new Vector3(0.9f, 0.2f, 0.2f),
            new Vector3(0.2f, 0.8f, 0.3f),
            new Vector3(0.9f, 0.8f, 0.2f),
            new Vector3(0.6f, 0.2f, 0.8f),
            new Vector3(0.9f, 0.5f, 0.1f),
            new Vector3(0.2f, 0.8f, 0.9f),
            new Vector3(0.9f, 0.9f, 0.9f),
        };

        /// <summary>
        /// These are the same RGBA values as MenuItem.COLOR, fully opaque.
        /// </summary>
        public static readonly Vector4 MESSAGEBOX_COLOR_DEFAULT = new Vector4(0.2f, 0.15f, 0.1f, 1f);
    }
}
