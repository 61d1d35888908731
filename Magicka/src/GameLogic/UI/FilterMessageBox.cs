/*
 * A singleton dialog lets the player edit a server-search filter (scope, maximum latency and a
 * password-display flag) and then either search or cancel. Show reloads the filter from
 * GlobalSettings and writes its values into the right-hand option labels before the box appears.
 * OnMove and OnSelect change the current row or cycle that row's value, and every change rewrites
 * the matching label at once. Mouse hover and click map the pointer onto the same row index and
 * reuse OnSelect. Choosing Search raises Complete with the edited filter and closes the box;
 * Cancel only closes it.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using Magicka.GameLogic.Controls;
using Magicka.GameLogic.GameStates.Menu;
using Magicka.GameLogic.GameStates.Menu.Main;
using Magicka.Localization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PolygonHead;
#endregion


namespace Magicka.GameLogic.UI
{
    class FilterMessageBox : MessageBox
    {
        #region ENUMS

        /// <summary>
        /// Row ids for the dialog. Each value is used directly as an index into mMenuItems, and the
        /// first three also index mMenuOptions, so the order here must match the order in which the
        /// constructor adds the items.
        /// </summary>
        private enum Selections : int
        {
            Scope = 0,
            Latency,
            Password,
            SearchButton,
            CancelButton,

            /// <summary>
            /// Count of real rows (5). Down-navigation wraps back to Scope when the next index
            /// reaches this value.
            /// </summary>
            NrOfSelections
        }

        #endregion

        #region STATIC FIELDS

        /// <summary>
        /// Localization key id for the dialog title. It is resolved through LanguageManager when
        /// the box is built, on language change and on Show.
        /// </summary>
        public static readonly int LOC_FILTER = Helper.GetHashCodeCustom("#network_28");

        private static FilterMessageBox sSingelton = null;
        private static volatile object sSingeltonLock = new object();

        /// <summary>
        /// Latency labels indexed by MaxLatency / 50, so 150 maps to index 3, "&lt; 150", and 500
        /// maps to index 10. Index 0 is never read by this class, because a MaxLatency of 0 is
        /// shown with the localized "any" text instead.
        /// </summary>
        public static readonly string[] sLatencyLookup = 
            new[] 
            {
                "∞", 
                "< 50",
                "< 100",
                "< 150",
                "< 200",
                "< 250",
                "< 300",
                "< 350",
                "< 400",
                "< 450",
                "< 500",
            };

        #endregion

        #region STATIC PROPERTIES

        /// <summary>
        /// Creates the dialog lazily on first access, using double-checked locking so that
        /// concurrent first calls build only one instance.
        /// </summary>
        public static FilterMessageBox Instance
        {
            get
            {
                if (sSingelton == null)
                {
                    lock (sSingeltonLock)
                    {
                        if (sSingelton == null)
                        {
                            sSingelton = new FilterMessageBox();
                        }
                    }
                }
                return sSingelton;
            }
        }

        #endregion

        #region PRIVATE FIELDS

        /// <summary>
        /// Filter being edited, read from GlobalSettings.Instance.Filter. Scope and MaxLatency
        /// changes go here, and Complete receives it.
        /// </summary>
        private FilterData mFilter;

        /// <summary>
        /// Current row. It starts as Scope, the enum default, and keyboard, controller and mouse
        /// input all update it.
        /// </summary>
        private Selections mSelection;

        /// <summary>
        /// Five clickable rows (three labels and two buttons) in Selections order. Highlighting and
        /// hit-testing loop over this list.
        /// </summary>
        private List<MenuTextItem> mMenuItems;
        /// <summary>
        /// Value labels drawn to the right of the first three rows. Their text is always written by
        /// code, never left to the item's own key.
        /// </summary>
        private List<MenuTextItem> mMenuOptions;

        #endregion

        #region EVENTS

        /// <summary>
        /// Raised only when Search is chosen, with mFilter as the argument, just before the box is
        /// killed.
        /// </summary>
        public event Action<FilterData> Complete;

        #endregion

        #region STATIC METHODS

        /// <summary>
        /// Maps a scope to its localized short label. Any value other than LAN or FriendsOnly falls
        /// through to the WAN ("online") text.
        /// </summary>
        public static string GetScopeString(Scope iScope)
        {
            switch (iScope)
            {
                case Scope.LAN:
                    return LanguageManager.Instance.GetString(SubMenuOnline.LOC_LAN_ABBR);

                case Scope.FriendsOnly:
                    return LanguageManager.Instance.GetString(SubMenuOnline.LOC_FRIENDS);

                default:
                case Scope.WAN:
                    return LanguageManager.Instance.GetString(SubMenuOnline.LOC_ONLINE);
            }
        }

        #endregion

        #region CONSTRUCTOR

        private FilterMessageBox()
            :   base(LanguageManager.Instance.GetString(FilterMessageBox.LOC_FILTER))
        {
            mMenuItems = new List<MenuTextItem>();
            mMenuOptions = new List<MenuTextItem>();

            // Layout: labels are right-aligned 16 px left of centre and values are left-aligned 16
            // px right of centre, forming two columns around a 32 px gap. Rows start 20% of the
            // box height above centre and step down by one line each.
            Vector2 cPos = new Vector2();
            cPos.X = mCenter.X - 16.0f;
            cPos.Y = mCenter.Y - mSize.Y * 0.2f;
            mMenuItems.Add(new MenuTextItem(
                SubMenuOnline.LOC_SCOPE,
                cPos,
                this.FontBig,
                TextAlign.Right));

            cPos.Y = cPos.Y + this.FontBig.LineHeight;

            mMenuItems.Add(new MenuTextItem(
                SubMenuOnline.LOC_LATENCY,
                cPos,
                this.FontBig,
                TextAlign.Right));

            cPos.Y = cPos.Y + this.FontBig.LineHeight;

            mMenuItems.Add(new MenuTextItem(
                SubMenuOnline.LOC_SETTINGS_PASSWORD,
                cPos,
                this.FontBig,
                TextAlign.Right));

            cPos.Y = cPos.Y + this.FontBig.LineHeight;

            cPos.X = mCenter.X - 16.0f;
            // The button row sits one line height plus a 16 px margin above the bottom edge
            // (centre plus half the height). Search is right-aligned left of centre and Cancel is
            // left-aligned right of centre.
            cPos.Y = mCenter.Y + mSize.Y * 0.5f - 16.0f - this.FontBig.LineHeight;

            mMenuItems.Add(new MenuTextItem(
                SubMenuOnline.LOC_SEARCH,
                cPos,
                this.FontBig,
                TextAlign.Right));

            cPos.X = mCenter.X + 16.0f;
            mMenuItems.Add(new MenuTextItem(
                SubMenu.LOC_CANCEL,
                cPos,
                this.FontBig,
                TextAlign.Left));


            // The value column restarts at the same Y as the first label, so each option lines up
            // with its row.
            cPos.X = mCenter.X + 16.0f;
            cPos.Y = mCenter.Y - mSize.Y * 0.2f;
            // Placeholder text; it is replaced by the scope string below.
            mMenuOptions.Add(new MenuTextItem(
                SubMenu.LOC_ON,
                cPos,
                this.FontBig,
                TextAlign.Left));

            cPos.Y = cPos.Y + this.FontBig.LineHeight;
            // Placeholder text; it is replaced by the latency text below.
            mMenuOptions.Add(new MenuTextItem(
                SubMenu.LOC_ON,
                cPos,
                this.FontBig,
                TextAlign.Left));

            cPos.Y = cPos.Y + this.FontBig.LineHeight;
            mMenuOptions.Add(new MenuTextItem(
                SubMenuOnline.LOC_SETTINGS_SHOW,
                cPos,
                this.FontBig,
                TextAlign.Left));

            // Fills in the current scope and latency so the labels are valid even before Show
            // runs.
            mFilter = GlobalSettings.Instance.Filter;

            mMenuOptions[(int)Selections.Scope].SetText(
                FilterMessageBox.GetScopeString(mFilter.Scope));

            // A MaxLatency of 0 means no limit, so it gets the localized "any" text instead of a
            // table entry.
            if (mFilter.MaxLatency == 0)
            {
                mMenuOptions[(int)Selections.Latency].SetText(
                    LanguageManager.Instance.GetString(SubMenu.LOC_ANY));
            }
            else
            {
                mMenuOptions[(int)Selections.Latency].SetText(
                    FilterMessageBox.sLatencyLookup[mFilter.MaxLatency / 50]);
            }

            // Grey tint for these items when disabled. Latency and Cancel keep their default
            // disabled colour.
            mMenuItems[(int)Selections.Scope].ColorDisabled = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
            mMenuItems[(int)Selections.Password].ColorDisabled = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
            mMenuItems[(int)Selections.SearchButton].ColorDisabled = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);

            mMenuOptions[(int)Selections.Scope].ColorDisabled = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
            mMenuOptions[(int)Selections.Password].ColorDisabled = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Re-localizes the title and every item, then rewrites the computed option texts. These
        /// are done last so that the scope, latency and password values are the final text on the
        /// options.
        /// </summary>
        public override void LanguageChanged()
        {
            base.LanguageChanged();

            this.mMessage.SetText(LanguageManager.Instance.GetString(FilterMessageBox.LOC_FILTER));

            for (int i = 0; i < this.mMenuItems.Count; i++)
                this.mMenuItems[i].LanguageChanged();
            for (int i = 0; i < this.mMenuOptions.Count; i++)
                this.mMenuOptions[i].LanguageChanged();

            this.mMenuOptions[(int)Selections.Scope].SetText(
                FilterMessageBox.GetScopeString(mFilter.Scope));

            if (mFilter.MaxLatency == 0)
            {
                mMenuOptions[(int)Selections.Latency].SetText(
                    LanguageManager.Instance.GetString(SubMenu.LOC_ANY));
            }
            else
            {
                mMenuOptions[(int)Selections.Latency].SetText(
                    FilterMessageBox.sLatencyLookup[mFilter.MaxLatency / 50]);
            }

            // The password option shows "hide" while the global flag is true and "show" while it
            // is false, matching the toggle in OnMove.
            if (GlobalSettings.Instance.FilterPassword)
            {
                mMenuOptions[(int)Selections.Password].SetText(
                    LanguageManager.Instance.GetString(SubMenuOnline.LOC_SETTINGS_HIDE));
            }
            else
            {
                mMenuOptions[(int)Selections.Password].SetText(
                    LanguageManager.Instance.GetString(SubMenuOnline.LOC_SETTINGS_SHOW));
            }
        }

        /// <summary>
        /// Typed characters are ignored; this dialog has no text field.
        /// </summary>
        public override void OnTextInput(char iChar)
        {
        }

        /// <summary>
        /// Right and Left change the value of the current row, or swap between Search and Cancel on
        /// the button row. Up and Down move between rows with wrap-around. Afterwards, the
        /// highlight is reset so that only the selected row is marked.
        /// </summary>
        public override void OnMove(Controller iSender, ControllerDirection iDirection)
        {
            switch (iDirection)
            {
                case ControllerDirection.Right:
                    switch (mSelection)
                    {
                        case Selections.Scope:
                            // Steps the scope forward. Any result above 2 is set to Scope.WAN, so
                            // this assumes scope values run from 0 to 2.
                            int nextScope = (int)mFilter.Scope + 1;
                            if (nextScope > 2)
                                mFilter.Scope = Scope.WAN;
                            else
                                mFilter.Scope = (Scope)nextScope;

                            mMenuOptions[(int)Selections.Scope].SetText(
                                FilterMessageBox.GetScopeString(mFilter.Scope));
                            break;

                        case Selections.Latency:
                            // Steps the limit up by 50, and anything over 500 wraps to 0. For
                            // example, 500 becomes 550 and then 0 (shown as "any"), and 0 becomes
                            // 50 ("< 50"). The value always stays between 0 and 500, so it fits in
                            // a short.
                            int nextLatency = mFilter.MaxLatency + 50;
                            if (nextLatency > 500)
                                nextLatency = 0;

                            mFilter.MaxLatency = (short)nextLatency;

                            if (nextLatency == 0)
                            {
                                mMenuOptions[(int)Selections.Latency].SetText(
                                    LanguageManager.Instance.GetString(SubMenu.LOC_ANY));
                            }
                            else
                            {
                                mMenuOptions[(int)Selections.Latency].SetText(
                                    FilterMessageBox.sLatencyLookup[nextLatency / 50]);
                            }
                            break;

                        case Selections.Password:
                            // The password flag lives in GlobalSettings rather than mFilter, so
                            // toggling writes it straight back at once, whether or not the box
                            // later ends with Search.
                            bool showPassword = !GlobalSettings.Instance.FilterPassword;
                            if (showPassword)
                            {
                                mMenuOptions[(int)Selections.Password].SetText(
                                    LanguageManager.Instance.GetString(SubMenuOnline.LOC_SETTINGS_HIDE));
                            }
                            else
                            {
                                mMenuOptions[(int)Selections.Password].SetText(
                                    LanguageManager.Instance.GetString(SubMenuOnline.LOC_SETTINGS_SHOW));
                            }

                            GlobalSettings.Instance.FilterPassword = showPassword;
                            break;

                        // On the button row, Right simply swaps the highlight to the other button;
                        // it never moves onto the value rows.
                        case Selections.SearchButton:
                            this.mSelection = Selections.CancelButton;
                            this.mMenuItems[(int)Selections.CancelButton].Selected = true;
                            this.mMenuItems[(int)Selections.SearchButton].Selected = false;
                            break;

                        case Selections.CancelButton:
                            this.mSelection = Selections.SearchButton;
                            this.mMenuItems[(int)Selections.CancelButton].Selected = false;
                            this.mMenuItems[(int)Selections.SearchButton].Selected = true;
                            break;
                    }
                    break;

                case ControllerDirection.Left:
                    switch (mSelection)
                    {
                        case Selections.Scope:
                            // Steps the scope back. A negative result is set to Scope.LAN.
                            int scope = (int)mFilter.Scope - 1;
                            if (scope < 0)
                                mFilter.Scope = Scope.LAN;
                            else
                                mFilter.Scope = (Scope)scope;

                            mMenuOptions[(int)Selections.Scope].SetText(
                                FilterMessageBox.GetScopeString(mFilter.Scope));
                            break;

                        case Selections.Latency:
                            // Steps the limit down by 50, and anything below 0 wraps to 500. For
                            // example, 0 becomes -50 and then 500 ("< 500"), and 50 becomes 0
                            // ("any").
                            int latency = mFilter.MaxLatency - 50;
                            if (latency < 0)
                                latency = 500;

                            mFilter.MaxLatency = (short)latency;

                            if(latency == 0)
                            {
                                mMenuOptions[(int)Selections.Latency].SetText(
                                    LanguageManager.Instance.GetString(SubMenu.LOC_ANY));
                            }
                            else
                            {
                                mMenuOptions[(int)Selections.Latency].SetText(
                                    FilterMessageBox.sLatencyLookup[latency / 50]);
                            }
                            break;

                        case Selections.Password:
                            // Same toggle as the Right case: pressing either direction flips the
                            // flag.
                            bool res = !GlobalSettings.Instance.FilterPassword;
                            if (res)
                            {
                                mMenuOptions[(int)Selections.Password].SetText(
                                    LanguageManager.Instance.GetString(SubMenuOnline.LOC_SETTINGS_HIDE));
                            }
                            else
                            {
                                mMenuOptions[(int)Selections.Password].SetText(
                                    LanguageManager.Instance.GetString(SubMenuOnline.LOC_SETTINGS_SHOW));
                            }

                            GlobalSettings.Instance.FilterPassword = res;
                            break;

                        case Selections.SearchButton:
                            this.mSelection = Selections.CancelButton;
                            this.mMenuItems[(int)Selections.CancelButton].Selected = true;
                            this.mMenuItems[(int)Selections.SearchButton].Selected = false;
                            break;

                        case Selections.CancelButton:
                            this.mSelection = Selections.SearchButton;
                            this.mMenuItems[(int)Selections.CancelButton].Selected = false;
                            this.mMenuItems[(int)Selections.SearchButton].Selected = true;
                            break;
                    }
                    break;

                case ControllerDirection.Up:
                    // Moves up one row. From Scope (0) the result is -1, which wraps to
                    // CancelButton.
                    int selection = (int)mSelection - 1;

                    if (selection < 0)
                        mSelection = Selections.CancelButton;
                    else
                        mSelection = (Selections)selection;

                    break;

                case ControllerDirection.Down:
                    // Moves down one row. From CancelButton (4) the result is 5, which equals
                    // NrOfSelections and wraps to Scope.
                    selection = (int)mSelection + 1;

                    if (selection >= (int)Selections.NrOfSelections)
                        mSelection = Selections.Scope;
                    else
                        mSelection = (Selections)selection;

                    break;

                // Diagonal input is ignored. Any other direction not listed also leaves the
                // selection unchanged.
                case ControllerDirection.UpRight:
                    break;
            }

            // Marks only the item whose index equals the selection. This relies on the Selections
            // order matching the order of mMenuItems.
            for (int i = 0; i < this.mMenuItems.Count; i++)
                this.mMenuItems[i].Selected = (int)this.mSelection == i;
        }

        /// <summary>
        /// Reloads the filter and password flag from GlobalSettings and rebuilds all value texts
        /// before base.Show, so the box opens showing the current settings.
        /// </summary>
        public override void Show()
        {
            mFilter = GlobalSettings.Instance.Filter;

            mMenuOptions[(int)Selections.Scope].SetText(
                FilterMessageBox.GetScopeString(mFilter.Scope));

            if (mFilter.MaxLatency == 0)
            {
                mMenuOptions[(int)Selections.Latency].SetText(
                    LanguageManager.Instance.GetString(SubMenu.LOC_ANY));
            }
            else
            {
                mMenuOptions[(int)Selections.Latency].SetText(
                    FilterMessageBox.sLatencyLookup[mFilter.MaxLatency / 50]);
            }

            if (GlobalSettings.Instance.FilterPassword)
            {
                mMenuOptions[(int)Selections.Password].SetText(
                    LanguageManager.Instance.GetString(SubMenuOnline.LOC_SETTINGS_HIDE));
            }
            else
            {
                mMenuOptions[(int)Selections.Password].SetText(
                    LanguageManager.Instance.GetString(SubMenuOnline.LOC_SETTINGS_SHOW));
            }


            // Re-resolves the title and the Search label in case the language changed while the
            // box was hidden.
            mMessage.SetText(LanguageManager.Instance.GetString(FilterMessageBox.LOC_FILTER));
            mMenuItems[(int)Selections.SearchButton].SetText(
                LanguageManager.Instance.GetString(SubMenuOnline.LOC_SEARCH));

            base.Show();
        }

        /// <summary>
        /// On a value row, selecting acts like pressing Right and cycles that value forward. On the
        /// button row, it either completes or just closes.
        /// </summary>
        public override void OnSelect(Controller iSender)
        {
            switch (mSelection)
            {
                case Selections.Scope:
                case Selections.Password:
                case Selections.Latency:
                    OnMove(iSender, ControllerDirection.Right);
                    break;

                case Selections.SearchButton:
                    // The event is checked for null because it may have no subscribers. The filter
                    // is passed as it stands; this method does not write it back to
                    // GlobalSettings.
                    if (Complete != null)
                        Complete(mFilter);
                    Kill();
                    break;

                case Selections.CancelButton:
                    // Closes without raising Complete. A password flag already toggled stays
                    // changed in GlobalSettings.
                    Kill();
                    break;
            }
        }

        /// <summary>
        /// Hover-select: the enabled item under the cursor becomes the selection, and all others
        /// are unhighlighted. If the cursor is over no item, every highlight is cleared but
        /// mSelection keeps its last value.
        /// </summary>
        public override void OnMouseMove(MouseState iNewState, MouseState iOldState)
        {
            for (int i = 0; i < this.mMenuItems.Count; i++)
            {
                if (this.mMenuItems[i].Enabled && this.mMenuItems[i].InsideBounds(iNewState))
                {
                    this.mMenuItems[i].Selected = true;
                    this.mSelection = (Selections)i;
                }
                else
                {
                    this.mMenuItems[i].Selected = false;
                }
            }
        }

        public override void OnMouseClick(MouseState iNewState, MouseState iOldState)
        {

            // Calls where the left button is still down in the new state are ignored, so a click
            // takes effect only once the button is up.
            if (iNewState.LeftButton == ButtonState.Pressed)
                return;

            // The first enabled item under the cursor becomes the selection and is activated
            // through OnSelect with the menu controller. The loop returns at once, so at most one
            // item reacts per click.
            for (int i = 0; i < this.mMenuItems.Count; i++)
            {
                if (this.mMenuItems[i].Enabled && this.mMenuItems[i].InsideBounds(iNewState))
                {
                    this.mSelection = (Selections)i;
                    this.OnSelect(ControlManager.Instance.MenuController);

                    return;
                }
            }
        }

        /// <summary>
        /// Draws the base box first, then both item lists on top.
        /// </summary>
        public override void Draw(float iDeltaTime)
        {
            base.Draw(iDeltaTime);

            for (int i = 0; i < this.mMenuItems.Count; i++)
            {
                // Copies the box's current alpha into each item's colour so that the labels fade
                // in and out with the dialog.
                Vector4 c = this.mMenuItems[i].Color;
                c.W = this.mAlpha;
                this.mMenuItems[i].Color = c;
                this.mMenuItems[i].Draw(MessageBox.sGUIBasicEffect);
            }

            for (int i = 0; i < this.mMenuOptions.Count; i++)
            {
                Vector4 c = this.mMenuOptions[i].Color;
                c.W = this.mAlpha;
                this.mMenuOptions[i].Color = c;
                this.mMenuOptions[i].Draw(MessageBox.sGUIBasicEffect);
            }

            // Ends the shared GUI effect's first pass and the effect itself after all items are
            // drawn. Any new drawing with this effect must come before these calls.
            FilterMessageBox.sGUIBasicEffect.CurrentTechnique.Passes[0].End();
            FilterMessageBox.sGUIBasicEffect.End();
        }

        #endregion
    }
}
