/*
 * Drives the singleton server-filter dialog with controller moves, mouse moves and clicks, and
 * reads its private row and option lists by reflection. Each test instance sets the stored filter
 * to LAN scope, a latency cap of 100 and passwords shown, then shows the box, and it collects
 * every filter the box raises through Complete. The rows are scope (0), latency (1), password (2),
 * search (3) and cancel (4). The tests check the option texts, which row is selected, the
 * collected filters, Dead and the stored settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Magicka;
using Magicka.GameLogic.Controls;
using Magicka.GameLogic.GameStates.Menu;
using Magicka.GameLogic.GameStates.Menu.Main;
using Magicka.GameLogic.UI;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests.Game
{
    public class FilterMessageBoxTests : IDisposable
    {
        private FilterMessageBox mBox;
        private Controller mController = GameHelpers.Menu;
        /// <summary>
        /// Filled by Complete, so an empty list after the box closes means it was cancelled.
        /// </summary>
        private List<FilterData> mSearches = new List<FilterData>();

        public FilterMessageBoxTests()
        {
            GameHelpers.EnsureGame();
            // Written before Show, which turns the stored filter into the option texts checked
            // below.
            GlobalSettings.Instance.Filter = new FilterData { Scope = Scope.LAN, MaxLatency = 100 };
            GlobalSettings.Instance.FilterPassword = false;
            mBox = FilterMessageBox.Instance;
            mBox.Complete += mSearches.Add;
            mBox.Show();
        }

        public void Dispose()
        {
            // The box is a singleton reused by every test, so a handler left attached would keep
            // adding to a finished test's list.
            mBox.Complete -= mSearches.Add;
        }

        /// <summary>
        /// Option texts in row order; the two button rows have no option, so only three texts come
        /// back.
        /// </summary>
        private string[] Options()
        {
            return GameHelpers.Field<List<MenuTextItem>>(mBox, "mMenuOptions").Select(o => o.Name).ToArray();
        }

        private MenuTextItem Item(int iRow)
        {
            return GameHelpers.Field<List<MenuTextItem>>(mBox, "mMenuItems")[iRow];
        }

        /// <summary>Moves the selection to a row the way a hovering mouse does.</summary>
        private void Hover(int iRow)
        {
            MouseState at = GameHelpers.Mouse(GameHelpers.Inside(Item(iRow)), ButtonState.Released);
            mBox.OnMouseMove(at, at);
        }

        private void Press(ControllerDirection iDirection, int iTimes)
        {
            for (int i = 0; i < iTimes; i++)
                mBox.OnMove(mController, iDirection);
        }

        [Fact]
        public void SearchRaisesTheChosenFilterAndCloses()
        {
            Assert.Equal(new[] { "LAN", "< 100", "Show" }, Options());
            Assert.False(mBox.Dead);

            // Right turns LAN to Online, Left lowers latency from 100 to 50, and select raises it
            // back to 100; then select on the password row turns Show to Hide.
            Hover(0);
            Press(ControllerDirection.Right, 1);
            Press(ControllerDirection.Down, 1);
            Press(ControllerDirection.Left, 1);
            mBox.OnSelect(mController);
            Press(ControllerDirection.Down, 1);
            mBox.OnSelect(mController);
            Assert.Equal(new[] { "Online", "< 100", "Hide" }, Options());
            Assert.True(Item(2).Selected);

            // Down reaches search, and select raises the filter, with Online held as Scope.WAN.
            Press(ControllerDirection.Down, 1);
            mBox.OnSelect(mController);

            FilterData filter = Assert.Single(mSearches);
            Assert.Equal(Scope.WAN, filter.Scope);
            Assert.Equal(100, filter.MaxLatency);
            Assert.True(mBox.Dead);
            // The stored filter changes only when the listener takes the result.
            Assert.Equal(Scope.LAN, GlobalSettings.Instance.Filter.Scope);
        }

        [Fact]
        public void CancelClosesWithoutAFilterButKeepsThePasswordSetting()
        {
            Hover(2);
            // On the password row Left toggles too, and the setting is written at once, before
            // either button is pressed.
            Press(ControllerDirection.Left, 1);
            Assert.Equal("Hide", Options()[2]);
            Assert.True(GlobalSettings.Instance.FilterPassword);

            // Between the two buttons left and right swap; down from cancel wraps to scope.
            Press(ControllerDirection.Down, 1);
            Press(ControllerDirection.Right, 1);
            Assert.True(Item(4).Selected);
            Press(ControllerDirection.Down, 1);
            Assert.True(Item(0).Selected);
            // Up from scope wraps back to cancel.
            Press(ControllerDirection.Up, 1);
            mBox.OnSelect(mController);

            // Cancel raises nothing and leaves the password setting as toggled.
            Assert.Empty(mSearches);
            Assert.True(mBox.Dead);
            Assert.True(GlobalSettings.Instance.FilterPassword);
        }

        [Fact]
        public void MouseClickSelectsAndPressesTheItems()
        {
            // A press alone changes nothing; the option steps when the button is released over it
            // with the previous state pressed, here from 100 to 150.
            MouseState pressed = GameHelpers.Mouse(GameHelpers.Inside(Item(1)), ButtonState.Pressed);
            mBox.OnMouseClick(pressed, pressed);
            Assert.Equal("< 100", Options()[1]);

            MouseState released = GameHelpers.Mouse(GameHelpers.Inside(Item(1)), ButtonState.Released);
            mBox.OnMouseClick(released, pressed);
            Assert.Equal("< 150", Options()[1]);

            // Hovering moves the highlight off the latency row, and a release over search raises
            // the filter with the stepped latency.
            Hover(3);
            Assert.True(Item(3).Selected);
            Assert.False(Item(1).Selected);
            released = GameHelpers.Mouse(GameHelpers.Inside(Item(3)), ButtonState.Released);
            mBox.OnMouseClick(released, pressed);

            Assert.Equal(150, Assert.Single(mSearches).MaxLatency);
            Assert.True(mBox.Dead);
        }

        [Fact]
        public void ScopeStepsRightWrappingToOnlineAndLeftStoppingAtLan()
        {
            // Right never returns to LAN and alternates Online with Friends Only; of the three
            // Lefts from Friends Only, the second reaches LAN and the third stays there.
            Hover(0);
            string[] shown = new string[4];
            for (int i = 0; i < 4; i++)
            {
                Press(ControllerDirection.Right, 1);
                shown[i] = Options()[0];
            }
            Assert.Equal(new[] { "Online", "Friends Only", "Online", "Friends Only" }, shown);

            Press(ControllerDirection.Left, 3);
            Assert.Equal("LAN", Options()[0]);
        }

        [Fact]
        public void LatencyWrapsFromFiveHundredToAnyAndBack()
        {
            GlobalSettings.Instance.Filter = new FilterData { Scope = Scope.WAN, MaxLatency = 450 };
            // Shown again so the box picks up the new stored filter.
            mBox.Show();
            Hover(1);
            // Latency steps by 50: 450 to 500, then 500 to Any, which is stored as 0; Left from
            // Any returns to 500.
            Press(ControllerDirection.Right, 1);
            Assert.Equal("< 500", Options()[1]);
            Press(ControllerDirection.Right, 1);
            Assert.Equal("Any", Options()[1]);
            Press(ControllerDirection.Left, 1);
            Assert.Equal("< 500", Options()[1]);
            // Ten Lefts from 500 reach 50 in nine steps, and the tenth lands on Any.
            Press(ControllerDirection.Left, 10);
            Assert.Equal("Any", Options()[1]);

            Hover(3);
            mBox.OnSelect(mController);
            // Any is raised as a MaxLatency of 0.
            Assert.Equal(0, Assert.Single(mSearches).MaxLatency);
        }
    }
}
