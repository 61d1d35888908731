/*
 * Records awarded achievements by name in one shared instance, which Instance creates on first
 * use. Awarding a name that is already present leaves a single entry, and IsAwarded answers from
 * the same set.
 */
using System;
using System.Collections.Generic;
using Magicka.GameLogic.GameStates;

namespace Magicka.Achievements
{
    /// <summary>Keeps the achievements the player was awarded.</summary>
    class AchievementsManager
    {
        private static AchievementsManager mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        /// <summary>
        /// This uses the default ordinal, case-sensitive string comparer, so names differing only
        /// in case count as different achievements.
        /// </summary>
        private HashSet<string> mAwarded = new HashSet<string>();

        public static AchievementsManager Instance
        {
            get
            {
                // The check is repeated inside the lock so that two threads that both pass this
                // first test still build only one instance.
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new AchievementsManager();
                    }
                }

                return mSingelton;
            }
        }

        /// <param name="iPlayState">The level being played, or null outside play.</param>
        public void AwardAchievement(PlayState iPlayState, string iAchievement)
        {
            mAwarded.Add(iAchievement);
        }

        public bool IsAwarded(string iAchievement)
        {
            return mAwarded.Contains(iAchievement);
        }
    }
}
