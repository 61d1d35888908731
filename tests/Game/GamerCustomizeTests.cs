/*
 * Tests the singleton dialog that creates, edits and deletes gamers by feeding it typed
 * characters, controller moves and mouse events, and reads its private fields by reflection. A
 * test shows the box either with a preferred avatar name, for a new gamer that starts in name
 * entry, or with an existing Gamer to edit. It then drives the box and checks
 * Profile.Instance.Gamers, the gamer passed to Complete, the number of completions, Dead and
 * licence results. Its rows, top to bottom, are cancel or delete, name, avatar, colour and OK.
 * Dispose unsubscribes and empties the profile, since the box and the profile outlive each test.
 */
using System;
using Magicka.Achievements;
using Magicka.DRM;
using Magicka.GameLogic.Controls;
using Magicka.GameLogic.GameStates.Menu;
using Magicka.GameLogic.UI;
using Magicka.Gamers;
using Microsoft.Xna.Framework.Input;
using PolygonHead;
using SteamWrapper;
using Xunit;

namespace Tests.Game
{
    public class GamerCustomizeTests : IDisposable
    {
        private GamerCustomizeMessageBox mBox;
        private Controller mController = GameHelpers.Menu;
        private Gamer mCompleted;
        private int mCompletions;

        public GamerCustomizeTests()
        {
            GameHelpers.EnsureGame();
            mBox = GamerCustomizeMessageBox.Instance;
            // The box is given the controller the tests send their moves from.
            mBox.AllowedController = mController;
            mBox.Complete += OnComplete;
        }

        public void Dispose()
        {
            mBox.Complete -= OnComplete;
            Profile.Instance.Gamers.Clear();
        }

        /// <summary>
        /// Records the last gamer passed and counts the calls; a delete passes null.
        /// </summary>
        private void OnComplete(Controller iSender, Gamer iGamer)
        {
            mCompleted = iGamer;
            mCompletions++;
        }

        /// <summary>
        /// Each character goes in as typed text; the tests use a backspace character to remove the
        /// last one.
        /// </summary>
        private void Type(string iText)
        {
            foreach (char c in iText)
                mBox.OnTextInput(c);
        }

        private void Press(ControllerDirection iDirection, int iTimes)
        {
            for (int i = 0; i < iTimes; i++)
            {
                mBox.OnMove(mController, iDirection);
                // A frame passes between presses, in which the avatar slide settles.
                mBox.Draw(1f);
            }
        }

        private string ShownError()
        {
            // Null when no error is flagged, whatever text the error item still holds.
            return GameHelpers.Field<bool>(mBox, "mShowError") ? GameHelpers.Field<Text>(mBox, "mErrorText").ToString() : null;
        }

        private static Gamer AddGamer(string iTag, string iAvatar, byte iColor)
        {
            // Added straight to the profile, bypassing the box, to set up edits and name clashes.
            Gamer gamer = new Gamer(iTag) { Avatar = Profile.Instance.Avatars[iAvatar], Color = iColor };
            Profile.Instance.Add(gamer);
            return gamer;
        }

        /// <summary>Ends name entry, goes down to OK on the preferred avatar moved iSteps, and presses it.</summary>
        private void AcceptNameAndOk(int iAvatarSteps)
        {
            mBox.OnSelect(mController);
            mBox.Draw(1f);
            Press(ControllerDirection.Down, 1);
            Press(iAvatarSteps < 0 ? ControllerDirection.Left : ControllerDirection.Right, Math.Abs(iAvatarSteps));
            // Two rows down from the avatar, past colour, is OK.
            Press(ControllerDirection.Down, 2);
            mBox.OnSelect(mController);
        }

        [Fact]
        public void CreatesATypedGamer()
        {
            mBox.Show(false, "apprentice");
            // A new gamer opens with an empty name, so the empty-name error shows at once.
            Assert.Equal("Type a name.", ShownError());
            Type("Mertx");
            // The two backspaces drop "tx" to leave "Mer", and "in" makes "Merin".
            Type("\b\bin");

            AcceptNameAndOk(0);

            Gamer gamer = Profile.Instance.Gamers["Merin"];
            Assert.Same(gamer, mCompleted);
            Assert.Equal("apprentice", gamer.Avatar.Name);
            // A new gamer gets a colour below the unlocked-colour count.
            Assert.True(gamer.Color < Magicka.Defines.PLAYERCOLORS_UNLOCKED);
            Assert.True(mBox.Dead);
        }

        [Fact]
        public void CancelAddsNoGamer()
        {
            int gamers = Profile.Instance.Gamers.Count;
            mBox.Show(false, "wizard");
            // Select ends name entry, and Up then reaches cancel.
            mBox.OnSelect(mController);
            Press(ControllerDirection.Up, 1);
            mBox.OnSelect(mController);

            Assert.True(mBox.Dead);
            Assert.Equal(gamers, Profile.Instance.Gamers.Count);
            // Cancel does not call Complete at all.
            Assert.Equal(0, mCompletions);
        }

        [Fact]
        public void EditRenamesAndASecondColourOnlySaveAwardsTheAchievement()
        {
            Gamer gamer = AddGamer("Edith", "elder", 1);
            mBox.Show(false, gamer);
            // Select starts name entry on the existing tag, so "a" is appended and Edith becomes
            // Editha.
            mBox.OnSelect(mController);
            Type("a");
            AcceptNameAndOk(0);
            // The same Gamer is re-keyed under the new tag, and the old key is gone.
            Assert.Same(gamer, Profile.Instance.Gamers["Editha"]);
            Assert.False(Profile.Instance.Gamers.ContainsKey("Edith"));
            Assert.Equal("Editha", gamer.GamerTag);

            // Each pass moves to the colour row, steps right and saves, so colour 1 becomes 2 and
            // then 3. The achievement is checked absent before each save, so only the second
            // colour-only save awards it, and the earlier rename save does not count.
            for (int save = 0; save < 2; save++)
            {
                Assert.False(AchievementsManager.Instance.IsAwarded("bluenoyelloooow"));
                mBox.Show(false, gamer);
                Press(ControllerDirection.Down, 2);
                Press(ControllerDirection.Right, 1);
                Press(ControllerDirection.Down, 1);
                mBox.OnSelect(mController);
            }
            Assert.Equal(3, gamer.Color);
            Assert.Equal("elder", gamer.Avatar.Name);
            Assert.True(AchievementsManager.Instance.IsAwarded("bluenoyelloooow"));
        }

        [Fact]
        public void DeleteRemovesTheGamer()
        {
            Gamer gamer = AddGamer("Morgana", "wizard", 0);
            mBox.Show(false, gamer);
            // On an edit, the row above the name is delete.
            Press(ControllerDirection.Up, 1);
            mBox.OnSelect(mController);

            Assert.False(Profile.Instance.Gamers.ContainsKey("Morgana"));
            // Delete calls Complete once, with a null gamer.
            Assert.Equal(1, mCompletions);
            Assert.Null(mCompleted);
            Assert.True(mBox.Dead);
        }

        [Fact]
        public void DlcReportedAfterTheGameStartsIsLicensedAndOfferedFromTheFirstCheck()
        {
            // A separate game is started and ticked so the platform wrapper runs; the queued
            // install arrives on the second Tick.
            Magicka.Game game = new Magicka.Game();
            game.Tick();
            try
            {
                SteamClient.Queue(new DlcInstalled_t { AppID = Profile.Instance.Avatars["acolyte"].Dlc });
                game.Tick();
            }
            finally
            {
                // Exit runs in finally, so the wrapper shuts down even if a tick throws.
                game.Exit();
            }

            // Only the avatar whose DLC was reported becomes licensed; fire_mage stays unlicensed.
            Assert.Equal(HackHelper.License.Yes, HackHelper.CheckLicense(Profile.Instance.Avatars["acolyte"]));
            Assert.Equal(HackHelper.License.No, HackHelper.CheckLicense(Profile.Instance.Avatars["fire_mage"]));
            // With its licence in place, the preferred acolyte is kept rather than falling back to
            // the wizard.
            mBox.Show(false, "acolyte");
            AcceptNameAndOk(0);
            Assert.Equal("acolyte", mCompleted.Avatar.Name);
        }

        [Fact]
        public void MouseHoverAndClickSelectAndPressTheItems()
        {
            mBox.Show(false, "elder");
            Type("Hover");
            mBox.OnSelect(mController);
            mBox.Draw(1f);
            MouseState released = GameHelpers.Mouse(new Microsoft.Xna.Framework.Vector2(640f, 300f), ButtonState.Released);
            mBox.OnMouseMove(released, released);
            mBox.Draw(1f);

            MenuImageItem right = GameHelpers.Field<MenuImageItem>(mBox, "mRightArrow");
            // The click counts as the release of a press on the arrow: the current state is
            // released and the previous one pressed.
            mBox.OnMouseClick(GameHelpers.Mouse(right.Position, ButtonState.Released), GameHelpers.Mouse(right.Position, ButtonState.Pressed));
            mBox.Draw(1f);

            MenuTextItem ok = GameHelpers.Field<MenuTextItem>(mBox, "mOkItem");
            mBox.OnMouseMove(GameHelpers.Mouse(GameHelpers.Inside(ok), ButtonState.Released), released);
            // Hovering OK sets the box's selection to the OK button.
            Assert.True(GameHelpers.Field<object>(mBox, "mSelection").ToString() == "OkButton");
            mBox.OnMouseClick(GameHelpers.Mouse(GameHelpers.Inside(ok), ButtonState.Released), GameHelpers.Mouse(GameHelpers.Inside(ok), ButtonState.Pressed));

            // The right arrow stepped from elder past the unlicensed DLC avatar and the custom one.
            Assert.Equal("wizard", Profile.Instance.Gamers["Hover"].Avatar.Name);
            Assert.True(mBox.Dead);
        }

        [Fact]
        public void DuplicateNamesAreRefusedWhateverTheirCase()
        {
            AddGamer("Merlin", "wizard", 0);
            mBox.Show(false, "wizard");
            // The clash is found as the name is typed, ignoring case, so MERLIN matches Merlin.
            Type("MERLIN");
            Assert.Equal("A gamer of that name already exists.", ShownError());
            // OK is refused while the error stands; the box stays open and no gamer is added.
            AcceptNameAndOk(0);
            Assert.False(mBox.Dead);
            Assert.False(Profile.Instance.Gamers.ContainsKey("MERLIN"));

            // Typing still edits the name after the refusal; dropping the N clears the clash, and
            // MERLI is accepted.
            Type("\b");
            Assert.Null(ShownError());
            AcceptNameAndOk(0);
            Assert.True(Profile.Instance.Gamers.ContainsKey("MERLI"));
        }

        [Fact]
        public void EmptyNameTakesTheFirstFreeWizardName()
        {
            // A gamer named wizard in lower case makes the plain name taken, so the first free one
            // is Wizard0.
            AddGamer("wizard", "wizard", 0);
            mBox.Show(false, "wizard");
            // Typing x and then a backspace leaves the name empty, and the empty-name error
            // returns.
            Type("x\b");
            Assert.Equal("Type a name.", ShownError());
            AcceptNameAndOk(0);
            Assert.Equal("Wizard0", mCompleted.GamerTag);
        }

        [Fact]
        public void EditedNameEmptiedTakesTheWizardNameShown()
        {
            Gamer gamer = AddGamer("Edith", "elder", 1);
            mBox.Show(false, gamer);
            mBox.OnSelect(mController);
            // Five backspaces empty Edith. On OK the box takes the name it shows, Wizard, which is
            // free here, and re-keys the gamer under it.
            Type("\b\b\b\b\b");
            AcceptNameAndOk(0);
            Assert.Equal("Wizard", gamer.GamerTag);
            Assert.Same(gamer, Profile.Instance.Gamers["Wizard"]);
        }

        [Fact]
        public void NamesStopAtFifteenCharacters()
        {
            mBox.Show(false, "wizard");
            // Twenty letters are typed; the five past the fifteenth are dropped.
            Type("Abcdefghijklmnopqrst");
            Assert.Equal("Abcdefghijklmno", GameHelpers.Field<MenuTextItem>(mBox, "mName").Name);
        }

        [Fact]
        public void LicenceWalkSkipsUnlicensedAvatarsAndCustomOnesUnlessAllowed()
        {
            mBox.Show(false, "elder");
            // Without custom avatars allowed, one step right from elder lands on wizard.
            AcceptNameAndOk(1);
            Assert.Equal("wizard", mCompleted.Avatar.Name);
            Profile.Instance.Remove(mCompleted.GamerTag);

            mBox.Show(true, "elder");
            // With them allowed, the same step lands on scarecrow, a custom-licensed avatar.
            AcceptNameAndOk(1);
            Assert.Equal("scarecrow", mCompleted.Avatar.Name);
            Assert.Equal(HackHelper.License.Custom, HackHelper.CheckLicense(mCompleted.Avatar));
            Profile.Instance.Remove(mCompleted.GamerTag);

            // A preferred avatar that is not licensed falls back to the wizard.
            mBox.Show(true, "fire_mage");
            AcceptNameAndOk(0);
            Assert.Equal("wizard", mCompleted.Avatar.Name);
            Profile.Instance.Remove(mCompleted.GamerTag);
        }
    }
}
