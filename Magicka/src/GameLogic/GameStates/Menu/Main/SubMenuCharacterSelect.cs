/*
 * Keeps, in one lazily created page, the match settings handed over by SetSettings, and defines a
 * vertex layout for quads that carry two sets of texture coordinates. Creating the instance runs
 * the SubMenu constructor, which reads the content manager and graphics device of Game.Instance.
 * Instance must therefore not be read before the game object exists.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Magicka.GameLogic.GameStates.Menu.Main
{
    /// <summary>
    /// The character select page: it keeps the settings of the game that is about to start.
    /// </summary>
    class SubMenuCharacterSelect : SubMenu
    {
        /// <summary>A 2D position with two texture coordinates, 24 bytes.</summary>
        public struct VertexPositionTextureTexture
        {
            public Vector2 Position;
            public Vector2 TexCoord0;
            public Vector2 TexCoord1;

            /// <summary>
            /// The offsets 0, 8 and 16 follow the three 8-byte Vector2 fields, which gives a
            /// 24-byte stride. Usage indices 0 and 1 tell the two texture coordinates apart.
            /// </summary>
            public static readonly VertexElement[] VertexElements = new VertexElement[]
            {
                new VertexElement(0, 0, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.Position, 0),
                new VertexElement(0, 8, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
                new VertexElement(0, 16, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 1),
            };
        }

        private static SubMenuCharacterSelect mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        private GameType mGameType;
        private int mLevel;
        private bool mCustomLevel;
        private VersusMode mVersusMode;
        private int mTimeLimit;
        private int mScoreLimit;

        public static SubMenuCharacterSelect Instance
        {
            get
            {
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new SubMenuCharacterSelect();
                    }
                }

                return mSingelton;
            }
        }

        /// <summary>
        /// SetSettings overwrites all six values at once and does no checking. Nothing here clamps
        /// the limits to the maxima in Defines.
        /// </summary>
        public void SetSettings(GameType iGameType, int iLevel, bool iCustomLevel, VersusMode iVersusMode, int iTimeLimit, int iScoreLimit)
        {
            mGameType = iGameType;
            mLevel = iLevel;
            mCustomLevel = iCustomLevel;
            mVersusMode = iVersusMode;
            mTimeLimit = iTimeLimit;
            mScoreLimit = iScoreLimit;
        }
    }
}
