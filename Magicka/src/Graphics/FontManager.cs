using System;
using PolygonHead;

namespace Magicka.Graphics
{
    /// <summary>
    /// Keeps one font of each MagickaFont, made on first use: its line height in pixels and a
    /// character advance of half of that.
    /// </summary>
    class FontManager
    {
        private static FontManager mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        private static readonly int[] LINE_HEIGHTS = new int[] { 40, 30, 14, 16, 20 };

        private BitmapFont[] mFonts = new BitmapFont[LINE_HEIGHTS.Length];

        public static FontManager Instance
        {
            get
            {
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new FontManager();
                    }
                }

                return mSingelton;
            }
        }

        public BitmapFont GetFont(MagickaFont iFont)
        {
            int index = (int)iFont;
            if (mFonts[index] == null)
                mFonts[index] = new BitmapFont(LINE_HEIGHTS[index], LINE_HEIGHTS[index] * 0.5f);
            return mFonts[index];
        }
    }
}
