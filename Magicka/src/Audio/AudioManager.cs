// Plain stand-in for the game's sound: no sound device is available here, so a cue is not played.
using System;

namespace Magicka.Audio
{
    class AudioManager
    {
        private static AudioManager mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        public static AudioManager Instance
        {
            get
            {
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new AudioManager();
                    }
                }

                return mSingelton;
            }
        }

        public void PlayCue(Banks iBank, int iCue)
        {
        }
    }
}
