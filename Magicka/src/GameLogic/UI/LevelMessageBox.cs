/*
 * Shows a dialog that lists every versus level from LevelManager as one MenuTextItem each, with
 * the first selected when it opens. Show rebuilds the list on every call and replaces the game
 * type and callback from any earlier call. Draw ends the pass and the effect itself, so it relies
 * on base.Draw leaving the shared effect begun.
 */
using System;
using System.Collections.Generic;
using Magicka.GameLogic.Controls;
using Magicka.GameLogic.GameStates.Menu;
using Magicka.Levels;
using Magicka.Levels.Campaign;
using Magicka.Localization;
using Microsoft.Xna.Framework;
using PolygonHead;

namespace Magicka.GameLogic.UI
{
    /// <summary>
    /// Picks a level: the levels are listed by name, moving picks one (wrapping at the ends), and
    /// selecting hands its index to the callback and closes the dialog.
    /// </summary>
    class LevelMessageBox : MessageBox
    {
        private static readonly int LOC_SELECT_LEVEL = "#menu_level_select".GetHashCodeCustom();

        private static LevelMessageBox sSingelton = null;
        private static volatile object sSingeltonLock = new object();

        public static LevelMessageBox Instance
        {
            get
            {
                if (sSingelton == null)
                {
                    lock (sSingeltonLock)
                    {
                        if (sSingelton == null)
                            sSingelton = new LevelMessageBox();
                    }
                }
                return sSingelton;
            }
        }

        private GameType mGameType;
        private Action<Controller, GameType, int, bool> mCallback;
        private List<MenuTextItem> mLevelItems = new List<MenuTextItem>();
        private int mSelected;

        private LevelMessageBox()
            : base(LanguageManager.Instance.GetString(LOC_SELECT_LEVEL))
        {
        }

        /// <summary>
        /// Lists the versus levels, the only level list of this build; it holds no custom levels,
        /// so iAllowCustom finds none to add.
        /// </summary>
        public void Show(GameType iGameType, bool iAllowCustom, Action<Controller, GameType, int, bool> iCallback)
        {
            mGameType = iGameType;
            mCallback = iCallback;
            mLevelItems.Clear();
            LevelNode[] levels = LevelManager.Instance.Versus;
            // The first row starts three big-font lines below the box's top edge, which is the
            // centre y minus half the height. Each later row sits one line lower.
            Vector2 position = new Vector2(mCenter.X, mCenter.Y - mSize.Y * 0.5f + FontBig.LineHeight * 3f);
            for (int i = 0; i < levels.Length; i++)
            {
                // The level name is hashed into a text id, so it acts as the localisation key for
                // the row label.
                mLevelItems.Add(new MenuTextItem(levels[i].Name.GetHashCodeCustom(), position, FontBig, TextAlign.Center));
                position.Y += FontBig.LineHeight;
            }
            Select(0);
            base.Show();
        }

        private void Select(int iLevel)
        {
            // Adding Count lets a single step past either end wrap around. With 5 levels, -1
            // becomes 4 and 5 becomes 0. With no levels, the modulo by zero throws.
            mSelected = (iLevel + mLevelItems.Count) % mLevelItems.Count;
            for (int i = 0; i < mLevelItems.Count; i++)
                mLevelItems[i].Selected = i == mSelected;
        }

        public override void OnMove(Controller iSender, ControllerDirection iDirection)
        {
            // Only the four pure directions move the highlight; a combined value such as UpRight
            // (3) matches none of them and is ignored.
            if (iDirection == ControllerDirection.Up || iDirection == ControllerDirection.Left)
                Select(mSelected - 1);
            else if (iDirection == ControllerDirection.Down || iDirection == ControllerDirection.Right)
                Select(mSelected + 1);
        }

        public override void OnSelect(Controller iSender)
        {
            // The last argument is always false here, and the callback runs before Kill.
            mCallback(iSender, mGameType, mSelected, false);
            Kill();
        }

        public override void Draw(float iDeltaTime)
        {
            base.Draw(iDeltaTime);
            foreach (MenuTextItem item in mLevelItems)
            {
                Vector4 c = item.Color;
                // Setting the alpha to the box's fade value makes the rows fade along with the
                // box. DrawColor keeps this alpha even for rows that are selected or disabled.
                c.W = mAlpha;
                item.Color = c;
                item.Draw(sGUIBasicEffect);
            }
            sGUIBasicEffect.CurrentTechnique.Passes[0].End();
            sGUIBasicEffect.End();
        }
    }
}
