using System;
using Magicka.DRM;
using Magicka.GameLogic.GameStates;
using Microsoft.Xna.Framework;
using PolygonHead;
using SteamWrapper;

namespace Magicka
{
    /// <summary>
    /// The game: starts the platform wrapper, enters the intro state, then every frame pumps the
    /// platform's notifications and updates the current state; it shuts the wrapper down on exit.
    /// </summary>
    class Game : Microsoft.Xna.Framework.Game
    {
        private static Game mSingelton;

        private GameState mCurrentState;

        public static Game Instance
        {
            get { return mSingelton; }
        }

        public GameState CurrentState
        {
            get { return mCurrentState; }
        }

        public Game()
        {
            mSingelton = this;
        }

        protected override void Initialize()
        {
            base.Initialize();
            SteamAPI.Init();
            HackHelper.Initialize();
            mCurrentState = IntroState.Instance;
            mCurrentState.OnEnter();
        }

        protected override void Update(GameTime iGameTime)
        {
            SteamAPI.RunCallbacks();
            mCurrentState.Update(DataChannel.A, (float)iGameTime.ElapsedGameTime.TotalSeconds);
            base.Update(iGameTime);
        }

        protected override void OnExiting(object iSender, EventArgs iArgs)
        {
            mCurrentState.OnExit();
            SteamAPI.Shutdown();
            base.OnExiting(iSender, iArgs);
        }
    }
}
