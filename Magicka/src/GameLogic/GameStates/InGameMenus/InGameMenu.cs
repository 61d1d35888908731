using PolygonHead;

namespace Magicka.GameLogic.GameStates.InGameMenus
{
    /// <summary>
    /// The in-game menus: the sound cues that menus play.
    /// </summary>
    abstract class InGameMenu
    {
        public static readonly int SOUND_MOVE = "ui_menu_move".GetHashCodeCustom();
        public static readonly int SOUND_INCREASE = "ui_menu_increase".GetHashCodeCustom();
        public static readonly int SOUND_DECREASE = "ui_menu_decrease".GetHashCodeCustom();
    }
}
