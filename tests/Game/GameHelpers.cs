using System.Reflection;
using Magicka.GameLogic.Controls;
using Magicka.GameLogic.GameStates.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Tests.Game
{
    /// <summary>
    /// Drives the game's screens as the game does, and reads what they show.
    /// </summary>
    static class GameHelpers
    {
        /// <summary>The screens load their content through the running game; one is made for them.</summary>
        public static void EnsureGame()
        {
            if (Magicka.Game.Instance == null)
                new Magicka.Game();
        }

        public static Controller Menu
        {
            get { return ControlManager.Instance.MenuController; }
        }

        public static T Field<T>(object iObject, string iName)
        {
            return (T)iObject.GetType().GetField(iName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(iObject);
        }

        public static MouseState Mouse(Vector2 iAt, ButtonState iLeft)
        {
            return new MouseState((int)iAt.X, (int)iAt.Y, 0, iLeft, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        /// <summary>A point just inside the item's bottom-right corner.</summary>
        public static Vector2 Inside(MenuItem iItem)
        {
            return iItem.BottomRight - new Vector2(1f, 1f);
        }
    }
}
