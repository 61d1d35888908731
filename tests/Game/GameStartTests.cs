/*
 * Starts a game and ticks it into the intro state, then checks that a queued platform event
 * reaches GameOverlayActivated only when a later Tick pumps callbacks, and not after Exit.
 */
using System;
using Magicka.GameLogic.GameStates;
using SteamWrapper;
using Xunit;

namespace Tests.Game
{
    public class GameStartTests
    {
        [Fact]
        public void GameEntersTheIntroStateAndPumpsThePlatformEveryFrameUntilItExits()
        {
            Magicka.Game game = new Magicka.Game();
            int arrived = 0;
            Action<GameOverlayActivated> onOverlay = e => arrived++;
            SteamAPI.GameOverlayActivated += onOverlay;
            try
            {
                game.Tick();
                game.Tick();
                Assert.Same(IntroState.Instance, game.CurrentState);

                SteamClient.Queue(new GameOverlayActivated_t { Active = 1 });
                // Queueing alone delivers nothing; the next Tick does.
                Assert.Equal(0, arrived);
                game.Tick();
                Assert.Equal(1, arrived);

                // Exiting shuts the platform wrapper down: nothing arrives any more.
                game.Exit();
                SteamClient.Queue(new GameOverlayActivated_t { Active = 1 });
                SteamAPI.RunCallbacks();
                Assert.Equal(1, arrived);
            }
            finally
            {
                // The event is static, so the handler must not outlive the test.
                SteamAPI.GameOverlayActivated -= onOverlay;
            }
        }
    }
}
