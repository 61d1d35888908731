using System.Collections.Generic;
using Magicka.Gamers;
using SteamWrapper;

namespace Magicka.DRM
{
    /// <summary>
    /// Tells whether the player may use an avatar: the game's own are licensed, a DLC's only once
    /// the platform has reported that DLC installed, and a user-made one is custom content.
    /// </summary>
    static class HackHelper
    {
        public enum License
        {
            No,
            Yes,
            Custom
        }

        private static readonly HashSet<uint> sInstalledDlcs = new HashSet<uint>();

        /// <summary>
        /// Hears every DLC that the platform reports from now on, once however often it is called; the
        /// game calls it when it starts the wrapper.
        /// </summary>
        public static void Initialize()
        {
            SteamAPI.DlcInstalled -= OnDlcInstalled;
            SteamAPI.DlcInstalled += OnDlcInstalled;
        }

        private static void OnDlcInstalled(DlcInstalled iValue)
        {
            sInstalledDlcs.Add(iValue.mAppID);
        }

        public static License CheckLicense(Profile.PlayableAvatar iAvatar)
        {
            if (iAvatar.Custom)
                return License.Custom;
            if (iAvatar.Dlc != 0 && !sInstalledDlcs.Contains(iAvatar.Dlc))
                return License.No;
            return License.Yes;
        }
    }
}
