/*
 * Tests the versus options page, whose rows are level, mode, time limit, score limit, balanced
 * teams, continue and back, with option texts for the first five. Each test writes the versus
 * settings into the shared GlobalSettings before building the page. It then drives the page with
 * controller calls and checks the shown texts, the highlighted row, the settings and the menu
 * stack kept by Tome. OnEnter puts the highlight back on the level row, and MoveTo relies on this.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Magicka;
using Magicka.GameLogic.Controls;
using Magicka.GameLogic.GameStates.Menu;
using Magicka.GameLogic.GameStates.Menu.Main;
using Magicka.GameLogic.UI;
using Magicka.Storage;
using Xunit;

namespace Tests.Game
{
    public class VersusOptionsTests
    {
        private static SubMenuVersusOptions NewPage(VersusMode iMode, int iTimeLimit, int iScoreLimit)
        {
            GameHelpers.EnsureGame();
            GlobalSettings.Instance.VersusMode = iMode;
            GlobalSettings.Instance.VersusTimeLimit = iTimeLimit;
            GlobalSettings.Instance.VersusScoreLimit = iScoreLimit;
            GlobalSettings.Instance.BalancedTeams = true;
            // Built after the settings are written, since its first option texts come from them.
            return new SubMenuVersusOptions();
        }

        private static string[] Values(SubMenuVersusOptions iPage)
        {
            return GameHelpers.Field<List<MenuTextItem>>(iPage, "mMenuOptions").Select(o => o.Name).ToArray();
        }

        private static bool[] Highlighted(SubMenuVersusOptions iPage)
        {
            return GameHelpers.Field<List<MenuItem>>(iPage, "mMenuItems").Select(i => i.Selected).ToArray();
        }

        /// <summary>
        /// OnEnter resets the highlight to the level row, so iRow counts Downs from there.
        /// </summary>
        private static void MoveTo(SubMenuVersusOptions iPage, int iRow)
        {
            iPage.OnEnter();
            for (int i = 0; i < iRow; i++)
                iPage.ControllerDown(GameHelpers.Menu);
        }

        [Fact]
        public void ChangedSettingsAreSavedOnBackAndReadByFreshSettings()
        {
            // Removed first so the settings read back below can only come from this test's save.
            File.Delete(SaveManager.SETTINGS_FILE);
            SubMenuVersusOptions page = NewPage(VersusMode.Deathmatch, 10, 20);
            SubMenu below = new SubMenuOnline();
            Controller c = GameHelpers.Menu;
            // A page underneath gives back a menu to return to.
            Tome.Instance.PushMenu(below, 1);
            Tome.Instance.PushMenu(page, 1);
            Assert.Equal(new[] { "Courtyard", "Deathmatch", "10", "20", "On" }, Values(page));
            bool[] levelHighlighted = { true, false, false, false, false, false, false };
            Assert.Equal(levelHighlighted, Highlighted(page));
            try
            {
                // Right steps the mode from Deathmatch to Brawl, Left lowers time from 10 to 9, A
                // on the score row raises 20 to 25, and Right turns balanced teams off.
                page.ControllerDown(c);
                page.ControllerRight(c);
                page.ControllerDown(c);
                page.ControllerLeft(c);
                page.ControllerDown(c);
                page.ControllerA(c);
                page.ControllerDown(c);
                page.ControllerRight(c);
                Assert.Equal(new[] { "Courtyard", "Brawl", "9", "25", "Off" }, Values(page));

                // Up from the top wraps to the last row, back.
                page.OnEnter();
                page.ControllerUp(c);
                page.ControllerA(c);

                Assert.Same(below, Tome.Instance.CurrentMenu);
                // A fresh GlobalSettings loads from the file that back saved.
                GlobalSettings read = new GlobalSettings();
                Assert.Equal(VersusMode.Brawl, read.VersusMode);
                Assert.Equal(9, read.VersusTimeLimit);
                Assert.Equal(25, read.VersusScoreLimit);
                Assert.False(read.BalancedTeams);

                // Entered again, the page highlights the level row it acts on, not the back it was left by.
                Tome.Instance.PushMenu(page, 1);
                Assert.Equal(levelHighlighted, Highlighted(page));
                Tome.Instance.PopMenu();
            }
            finally
            {
                // On the normal path back has already removed the options page, so this pops the
                // one below it.
                Tome.Instance.PopMenu();
                File.Delete(SaveManager.SETTINGS_FILE);
            }
        }

        [Fact]
        public void LevelPickedInTheDialogIsShownAndHandedOnByContinue()
        {
            SubMenuVersusOptions page = NewPage(VersusMode.TeamBrawl, 5, 10);
            page.OnEnter();
            // A on the level row opens the level dialog.
            page.ControllerA(GameHelpers.Menu);
            Assert.False(LevelMessageBox.Instance.Dead);

            LevelMessageBox.Instance.OnMove(GameHelpers.Menu, ControllerDirection.Up);
            LevelMessageBox.Instance.OnMove(GameHelpers.Menu, ControllerDirection.Down);
            LevelMessageBox.Instance.OnMove(GameHelpers.Menu, ControllerDirection.Down);
            LevelMessageBox.Instance.OnSelect(GameHelpers.Menu);

            Assert.True(LevelMessageBox.Instance.Dead);
            // The picked level, index 1, is shown as Bridge.
            Assert.Equal("Bridge", Values(page)[0]);

            // Row 5 is continue, which pushes character select with the level index and the mode
            // from the settings.
            MoveTo(page, 5);
            page.ControllerA(GameHelpers.Menu);
            try
            {
                Assert.Same(SubMenuCharacterSelect.Instance, Tome.Instance.CurrentMenu);
                Assert.Equal(1, GameHelpers.Field<int>(SubMenuCharacterSelect.Instance, "mLevel"));
                Assert.Equal(VersusMode.TeamBrawl, GameHelpers.Field<VersusMode>(SubMenuCharacterSelect.Instance, "mVersusMode"));
            }
            finally
            {
                // Pops the character select that continue pushed.
                Tome.Instance.PopMenu();
            }
        }

        [Fact]
        public void ModeWrapsBothWays()
        {
            SubMenuVersusOptions page = NewPage(VersusMode.Deathmatch, 10, 20);
            MoveTo(page, 1);

            // Left from the first mode wraps to the last, Team Brawl, and Right wraps back; each
            // step writes GlobalSettings at once.
            page.ControllerLeft(GameHelpers.Menu);
            Assert.Equal(VersusMode.TeamBrawl, GlobalSettings.Instance.VersusMode);
            Assert.Equal("Team Brawl", Values(page)[1]);

            page.ControllerRight(GameHelpers.Menu);
            Assert.Equal(VersusMode.Deathmatch, GlobalSettings.Instance.VersusMode);
            Assert.Equal("Deathmatch", Values(page)[1]);
        }

        [Fact]
        public void LimitsClampAtNoLimitAndAtTheirCaps()
        {
            // A limit of 0 means no limit and shows as ∞.
            string[] noLimits = Values(NewPage(VersusMode.Deathmatch, 0, 0));
            Assert.Equal("∞", noLimits[2]);
            Assert.Equal("∞", noLimits[3]);

            SubMenuVersusOptions page = NewPage(VersusMode.Deathmatch, 1, 3);
            MoveTo(page, 2);
            // Time steps by 1: 1 goes to 0, and a second Left stays at 0.
            page.ControllerLeft(GameHelpers.Menu);
            page.ControllerLeft(GameHelpers.Menu);
            Assert.Equal(0, GlobalSettings.Instance.VersusTimeLimit);
            Assert.Equal("∞", Values(page)[2]);
            // Set directly to the cap; Right then leaves it there.
            GlobalSettings.Instance.VersusTimeLimit = Defines.MAXTIMELIMIT;
            page.ControllerRight(GameHelpers.Menu);
            Assert.Equal(Defines.MAXTIMELIMIT, GlobalSettings.Instance.VersusTimeLimit);

            page.ControllerDown(GameHelpers.Menu);
            // Score steps by 5: Left from 3 clamps to 0, and Right from 0 gives 5.
            page.ControllerLeft(GameHelpers.Menu);
            Assert.Equal(0, GlobalSettings.Instance.VersusScoreLimit);
            Assert.Equal("∞", Values(page)[3]);
            page.ControllerRight(GameHelpers.Menu);
            Assert.Equal("5", Values(page)[3]);
            // From two below the cap, a step of 5 stops at the cap instead of passing it.
            GlobalSettings.Instance.VersusScoreLimit = Defines.MAXSCORELIMIT - 2;
            page.ControllerRight(GameHelpers.Menu);
            Assert.Equal(Defines.MAXSCORELIMIT, GlobalSettings.Instance.VersusScoreLimit);
            Assert.Equal(Defines.MAXSCORELIMIT.ToString(), Values(page)[3]);
        }
    }
}
