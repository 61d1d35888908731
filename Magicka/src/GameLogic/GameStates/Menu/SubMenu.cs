/*
 * Base of the tome's pages. It lays text items out in a column under mPosition, keeps one of them
 * selected, and draws the title and the items into the right-hand viewport. Subclasses add items
 * and override the controller hooks, while up and down are handled here through Select. Select
 * sets Selected on the item at the new index and clears it on every other item. The constructor
 * needs Game.Instance with its content manager and graphics device, and it loads the shared pages
 * texture only for the first page built.
 */
using System.Collections.Generic;
using Magicka.GameLogic.Controls;
using Magicka.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PolygonHead;
using PolygonHead.Effects;

namespace Magicka.GameLogic.GameStates.Menu
{
    /// <summary>
    /// A page of the tome: a title and a column of items, one of them selected at
    /// mSelectedPosition. Up and down move the selection over the items, wrapping at the ends.
    /// </summary>
    abstract class SubMenu
    {
        /// <summary>
        /// Text ids for the shared button labels, computed once from their string keys with
        /// GetHashCodeCustom.
        /// </summary>
        public static readonly int LOC_OK = "#menu_ok".GetHashCodeCustom();
        public static readonly int LOC_CANCEL = "#menu_cancel".GetHashCodeCustom();
        public static readonly int LOC_DELETE = "#menu_delete".GetHashCodeCustom();
        public static readonly int LOC_ANY = "#menu_any".GetHashCodeCustom();
        public static readonly int LOC_ON = "#menu_opt_alt_01".GetHashCodeCustom();

        /// <summary>The back button in the page corner, cut from the pages texture.</summary>
        protected static readonly Vector2 BACK_POSITION = new Vector2(96f, 640f);
        /// <summary>
        /// An offset of (0, 0.875) with a scale of 0.125 selects the cell spanning u 0 to 0.125 and
        /// v 0.875 to 1 of the pages texture.
        /// </summary>
        protected static readonly Vector2 BACK_UVOFFSET = new Vector2(0f, 0.875f);
        protected static readonly Vector2 BACK_UVSCALE = new Vector2(0.125f, 0.125f);
        protected static readonly Vector2 BACK_SIZE = new Vector2(64f, 64f);
        protected static readonly TextAlign BACK_TEXT_ALIGN = TextAlign.Center;
        protected const MagickaFont BACK_FONT = MagickaFont.MenuOption;

        protected static Texture2D sPagesTexture;

        protected int mSelectedPosition;
        protected List<MenuItem> mMenuItems;
        protected Text mMenuTitle;
        protected Vector2 mPosition;
        protected GUIBasicEffect mEffect;

        protected SubMenu()
        {
            if (sPagesTexture == null)
                sPagesTexture = Game.Instance.Content.Load<Texture2D>("UI/Menu/Pages");
            mEffect = new GUIBasicEffect(Game.Instance.GraphicsDevice);
            mPosition = new Vector2(320f, 192f);
            mMenuItems = new List<MenuItem>();
            mMenuTitle = new Text(40, FontManager.Instance.GetFont(MagickaFont.MenuTitle), TextAlign.Center, false);
        }

        public virtual void AddMenuTextItem(int iText)
        {
            BitmapFont font = FontManager.Instance.GetFont(MagickaFont.MenuOption);
            Vector2 position = mPosition;
            // Each new item sits one line below the previous one. With a line height of 40, the
            // third item (Count 2) lands at y 192 + 80 = 272.
            position.Y += font.LineHeight * mMenuItems.Count;
            mMenuItems.Add(new MenuTextItem(iText, position, font, TextAlign.Center));
        }

        public virtual void ControllerUp(Controller iSender)
        {
            // Count is added before the modulo because C#'s % keeps the sign of the dividend, and
            // adding it keeps the index non-negative. With 4 items, moving up from 0 gives (0 + 3)
            // % 4 = 3. An empty item list divides by zero and throws.
            Select((mSelectedPosition + mMenuItems.Count - 1) % mMenuItems.Count);
        }

        public virtual void ControllerDown(Controller iSender)
        {
            Select((mSelectedPosition + 1) % mMenuItems.Count);
        }

        private void Select(int iPosition)
        {
            mSelectedPosition = iPosition;
            for (int i = 0; i < mMenuItems.Count; i++)
                mMenuItems[i].Selected = i == mSelectedPosition;
        }

        /// <summary>Highlights the selected row, and only it; the tome calls it once the page is entered.</summary>
        internal void HighlightSelected()
        {
            Select(mSelectedPosition);
        }

        public virtual void ControllerA(Controller iSender)
        {
        }

        public virtual void ControllerRight(Controller iSender)
        {
        }

        public virtual void ControllerLeft(Controller iSender)
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        public virtual void Draw(Viewport iLeftSide, Viewport iRightSide)
        {
            mEffect.GraphicsDevice.Viewport = iRightSide;
            mEffect.Begin();
            mEffect.CurrentTechnique.Passes[0].Begin();
            // The title is centred over the column at a fixed y of 96, above the first item at y
            // 192.
            mMenuTitle.Draw(mEffect, mPosition.X, 96.0f);
            foreach (MenuItem item in mMenuItems)
                item.Draw(mEffect);
            mEffect.CurrentTechnique.Passes[0].End();
            mEffect.End();
        }
    }
}
