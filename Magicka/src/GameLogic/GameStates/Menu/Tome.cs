using System;
using System.Collections.Generic;

namespace Magicka.GameLogic.GameStates.Menu
{
    /// <summary>
    /// The menu book: a stack of pages, the top one current.
    /// </summary>
    class Tome
    {
        private static Tome mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        private Stack<SubMenu> mMenus = new Stack<SubMenu>();

        public static Tome Instance
        {
            get
            {
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new Tome();
                    }
                }

                return mSingelton;
            }
        }

        /// <summary>The page shown, or null when the tome is closed.</summary>
        public SubMenu CurrentMenu
        {
            get { return mMenus.Count > 0 ? mMenus.Peek() : null; }
        }

        /// <summary>
        /// Turns to iMenu, which becomes the current page, entered with its selected row
        /// highlighted. iPages is how many pages the turn flips, for the page animation, which the
        /// renderer draws.
        /// </summary>
        public void PushMenu(SubMenu iMenu, int iPages)
        {
            mMenus.Push(iMenu);
            iMenu.OnEnter();
            iMenu.HighlightSelected();
        }

        /// <summary>Leaves the current page for the one below it.</summary>
        public void PopMenu()
        {
            mMenus.Pop().OnExit();
        }
    }
}
