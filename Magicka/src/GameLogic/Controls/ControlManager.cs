/*
 * Gives one shared ControlManager, created on first access. Its menu controller is a keyboard and
 * mouse controller built together with the manager, and every read returns that same object.
 */
using System;

namespace Magicka.GameLogic.Controls
{
    /// <summary>
    /// Keeps the controllers; the menus answer to MenuController, the keyboard and mouse.
    /// </summary>
    class ControlManager
    {
        private static ControlManager mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        private Controller mMenuController = new KeyboardMouseController();

        public static ControlManager Instance
        {
            get
            {
                // The lock is taken only while no instance exists, and the second test inside it
                // stops racing threads from building two.
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new ControlManager();
                    }
                }

                return mSingelton;
            }
        }

        public Controller MenuController
        {
            get { return mMenuController; }
        }
    }
}
