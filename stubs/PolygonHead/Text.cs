// Stand-in for the in-house engine PolygonHead: text and bitmap fonts. A text holds its characters;
// a font measures and wraps text with a fixed advance per character. Drawing is a no-op.
using System;
using System.Text;
using Microsoft.Xna.Framework;
using PolygonHead.Effects;

namespace PolygonHead
{
    public enum TextAlign
    {
        Left,
        Center,
        Right
    }

    public static class Helper
    {
        /// <summary>A hash of the string that is the same on every run and machine (32-bit FNV-1a).</summary>
        public static int GetHashCodeCustom(this string iString)
        {
            uint hash = 2166136261;
            for (int i = 0; i < iString.Length; i++)
            {
                hash ^= iString[i];
                hash *= 16777619;
            }
            return (int)hash;
        }
    }

    public class BitmapFont
    {
        private readonly int mLineHeight;
        private readonly float mAdvance;

        public BitmapFont(int iLineHeight, float iAdvance)
        {
            mLineHeight = iLineHeight;
            mAdvance = iAdvance;
        }

        public int LineHeight { get { return mLineHeight; } }

        /// <summary>Width of the longest line and height of all lines.</summary>
        public Vector2 MeasureText(string iText)
        {
            string[] lines = iText.Split('\n');
            int longest = 0;
            foreach (string line in lines)
                longest = Math.Max(longest, line.Length);
            return new Vector2(longest * mAdvance, lines.Length * mLineHeight);
        }

        /// <summary>
        /// Breaks the text into lines no wider than iWidth at the spaces; with iBreakWords a word too
        /// wide for a line of its own is broken too.
        /// </summary>
        public string Wrap(string iText, int iWidth, bool iBreakWords)
        {
            int perLine = Math.Max(1, (int)(iWidth / mAdvance));
            StringBuilder result = new StringBuilder();
            int lineLength = 0;
            foreach (string word in iText.Split(' '))
            {
                string rest = word;
                if (lineLength > 0 && lineLength + 1 + rest.Length > perLine)
                {
                    result.Append('\n');
                    lineLength = 0;
                }
                else if (lineLength > 0)
                {
                    result.Append(' ');
                    lineLength++;
                }
                while (iBreakWords && lineLength + rest.Length > perLine)
                {
                    result.Append(rest, 0, perLine - lineLength).Append('\n');
                    rest = rest.Substring(perLine - lineLength);
                    lineLength = 0;
                }
                result.Append(rest);
                lineLength += rest.Length;
            }
            return result.ToString();
        }
    }

    public class Text
    {
        private readonly char[] mCharacters;
        private int mLength;
        private readonly BitmapFont mFont;
        private readonly TextAlign mAlignment;
        private readonly bool mWorldSpace;

        public Text(int iMaxLength, BitmapFont iFont, TextAlign iAlignment, bool iWorldSpace)
        {
            mCharacters = new char[iMaxLength];
            mFont = iFont;
            mAlignment = iAlignment;
            mWorldSpace = iWorldSpace;
        }

        public BitmapFont Font { get { return mFont; } }
        public Vector4 DefaultColor { get; set; }

        /// <summary>Keeps as many characters of iText as the text holds.</summary>
        public void SetText(string iText)
        {
            mLength = Math.Min(iText.Length, mCharacters.Length);
            iText.CopyTo(0, mCharacters, 0, mLength);
        }

        public void Draw(GUIBasicEffect iEffect, float iX, float iY)
        {
        }

        public override string ToString()
        {
            return new string(mCharacters, 0, mLength);
        }
    }
}
