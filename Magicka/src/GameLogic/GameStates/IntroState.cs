using Microsoft.Xna.Framework;
using Magicka.Graphics;

namespace Magicka.GameLogic.GameStates
{
    /// <summary>
    /// Reached only through Instance, since the constructor is private, so every caller shares one
    /// intro state.
    /// </summary>
    class IntroState : GameState
    {
        private static IntroState mSingelton = null;
        private static volatile object mSingeltonLock = new object();
        
        /// <summary>
        /// Gets the singleton instance of this state.
        /// </summary>
        public static IntroState Instance
        {
            get
            {
                if (mSingelton == null)
                {
                    // The second null check inside the lock stops two threads that both saw null
                    // from each creating an instance.
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new IntroState();
                    }
                }

                return mSingelton;
            }
        }

        /// <summary>
        /// The camera sits at the origin facing forward with a fixed 16:9 aspect ratio and a near
        /// plane of 100 and far plane of 500, so anything closer than 100 units is clipped.
        /// </summary>
        private IntroState()
            : base(new PolygonHead.Camera(Vector3.Zero, Vector3.Forward, Vector3.Up, MagickCamera.DEFAULTFOV, 1.7777778f, 100.0f, 500.0f))
        {
        }

        /// <summary>
        /// Called when this state is entered.
        /// </summary>
        public override void OnEnter()
        {
        }

        /// <summary>
        /// Called when this state exits.
        /// </summary>
        public override void OnExit()
        {
        
        }

        /// <summary>
        /// Enables non-latent update logic.
        /// </summary>
        /// <param name="iDataChannel">
        /// The data channel to write data to.
        /// </param>
        /// <param name="iDeltaTime">
        /// The number of seconds since the last call to this method.
        /// </param>
        public override void Update(PolygonHead.DataChannel iDataChannel, float iDeltaTime)
        {
            base.Update(iDataChannel, iDeltaTime);
        }
    }
}
