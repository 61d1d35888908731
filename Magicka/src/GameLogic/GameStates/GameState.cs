using PolygonHead;

namespace Magicka.GameLogic.GameStates
{
    /// <summary>
    /// A state of the game, seen through its own camera; the game enters one, updates it every
    /// frame and leaves it.
    /// </summary>
    abstract class GameState
    {
        protected Camera mCamera;

        protected GameState(Camera iCamera)
        {
            mCamera = iCamera;
        }

        public abstract void OnEnter();

        public abstract void OnExit();

        /// <param name="iDataChannel">The data channel to write data to.</param>
        /// <param name="iDeltaTime">The number of seconds since the last call to this method.</param>
        public virtual void Update(DataChannel iDataChannel, float iDeltaTime)
        {
        }
    }
}
