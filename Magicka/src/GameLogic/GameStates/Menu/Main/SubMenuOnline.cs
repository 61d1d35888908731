/*
 * Gives the online page and its dialogs their text ids. Each id is computed by GetHashCodeCustom
 * from a string key once, when the class is first initialised, not on each use.
 */
using PolygonHead;

namespace Magicka.GameLogic.GameStates.Menu.Main
{
    /// <summary>
    /// The online page: the texts it and its dialogs show.
    /// </summary>
    class SubMenuOnline : SubMenu
    {
        /// <summary>
        /// These are int text ids of the kind that MenuTextItem and MenuImageTextItem accept in
        /// place of a literal string.
        /// </summary>
        public static readonly int LOC_SCOPE = "#network_scope".GetHashCodeCustom();
        public static readonly int LOC_LATENCY = "#network_latency".GetHashCodeCustom();
        public static readonly int LOC_SETTINGS_PASSWORD = "#network_password".GetHashCodeCustom();
        public static readonly int LOC_SETTINGS_SHOW = "#network_show".GetHashCodeCustom();
        public static readonly int LOC_SETTINGS_HIDE = "#network_hide".GetHashCodeCustom();
        public static readonly int LOC_SEARCH = "#network_search".GetHashCodeCustom();
        public static readonly int LOC_LAN_ABBR = "#network_lan".GetHashCodeCustom();
        public static readonly int LOC_ONLINE = "#network_online".GetHashCodeCustom();
        public static readonly int LOC_FRIENDS = "#network_friends".GetHashCodeCustom();
    }
}
