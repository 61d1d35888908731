using System;

namespace Magicka
{
    static class MagickaMath
    {
        /// <summary>
        /// One shared generator, created once when the class is first used.
        /// </summary>
        public static readonly Random Random = new Random();
    }
}
