using PolygonHead;

namespace Magicka.GameLogic.GameStates
{
    /// <summary>
    /// The state of a level being played. Play itself is not part of this build.
    /// </summary>
    class PlayState : GameState
    {
        public PlayState(Camera iCamera)
            : base(iCamera)
        {
        }

        public override void OnEnter()
        {
        }

        public override void OnExit()
        {
        }
    }
}
