using System;
using Magicka.GameLogic.GameStates.Menu.Main;
using Magicka.Storage;

namespace Magicka
{
    /// <summary>
    /// The player's settings. They start from their defaults and are read back from the settings
    /// file that SaveManager writes, when there is one.
    /// </summary>
    class GlobalSettings
    {
        private static GlobalSettings mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        public static GlobalSettings Instance
        {
            get
            {
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new GlobalSettings();
                    }
                }

                return mSingelton;
            }
        }

        public GlobalSettings()
        {
            VersusMode = VersusMode.Deathmatch;
            VersusTimeLimit = 10;
            VersusScoreLimit = 20;
            BalancedTeams = true;
            Filter = new FilterData { Scope = Scope.WAN, MaxLatency = 0 };
            SaveManager.Instance.LoadSettings(this);
        }

        public VersusMode VersusMode { get; set; }
        /// <summary>Minutes; 0 is no limit.</summary>
        public int VersusTimeLimit { get; set; }
        /// <summary>0 is no limit.</summary>
        public int VersusScoreLimit { get; set; }
        public bool BalancedTeams { get; set; }
        /// <summary>The server-list filter.</summary>
        public FilterData Filter { get; set; }
        /// <summary>Whether the server list shows password-protected servers.</summary>
        public bool FilterPassword { get; set; }
    }
}
