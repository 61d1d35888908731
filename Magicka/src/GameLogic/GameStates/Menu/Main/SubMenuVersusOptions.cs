/*
 * Builds and runs the versus settings page. It has a column of right-aligned labels and, 50 pixels
 * to the right, a column of left-aligned values, where value i belongs to label i. Level, mode,
 * time limit, score limit and team balance are read from GlobalSettings when the page is built.
 * Each change is written straight back there, and the shown text is updated in the same step.
 * Confirm opens a level picker on the level row and steps a value on rows 1 to 4. Continue passes
 * the level and limits to character select, and leaving the page saves the settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Magicka.Graphics;
using Magicka.Localization;
using Magicka.GameLogic.Controls;
using Magicka.GameLogic.UI;
using Magicka.Levels.Campaign;
using Magicka.Levels;
using Magicka.Storage;
using Magicka.Network;
using PolygonHead;

namespace Magicka.GameLogic.GameStates.Menu.Main
{
    class SubMenuVersusOptions : SubMenu
    {
        #region Fields

        /// <summary>
        /// Localisation keys are hashed once when the type loads; the menu items and
        /// LanguageManager.GetString work with these integer hashes rather than with the key
        /// strings.
        /// </summary>
        private static readonly int LOC_VERSUS_SETTINGS = "#menu_vs_01".GetHashCodeCustom();
        private static readonly int LOC_MODE = "#menu_vs_02".GetHashCodeCustom();
        private static readonly int LOC_TIME_LIMIT = "#menu_vs_03".GetHashCodeCustom();
        private static readonly int LOC_SCORE_LIMIT = "#menu_vs_04".GetHashCodeCustom();
        private static readonly int LOC_DEATHMATCH = "#menu_vs_05".GetHashCodeCustom();
        private static readonly int LOC_BRAWL = "#menu_vs_06".GetHashCodeCustom();
        private static readonly int LOC_TEAM_DEATHMATCH = "#menu_vs_07".GetHashCodeCustom();
        private static readonly int LOC_TEAM_BRAWL = "#menu_vs_08".GetHashCodeCustom();
        private static readonly int LOC_TEAMS = "#menu_vs_09".GetHashCodeCustom();
        private static readonly int LOC_NO_TEAMS = "#menu_vs_10".GetHashCodeCustom();
        private static readonly int LOC_RESPAWN_TIME = "#menu_vs_11".GetHashCodeCustom();
        private static readonly int LOC_BALANCE_TEAMS = "#menu_vs_12".GetHashCodeCustom();
        private static readonly int LOC_LEVEL = "#menu_vs_13".GetHashCodeCustom();
        private static readonly int LOC_CONTINUE = "#menu_vs_cont".GetHashCodeCustom();
        /// <summary>
        /// Indexed by the VersusMode value, so its order must match that enum.
        /// </summary>
        public static readonly int[] MODE_HASHES = new int[(int)VersusMode.NrOfModes] { LOC_DEATHMATCH, LOC_BRAWL, LOC_TEAM_DEATHMATCH, LOC_TEAM_BRAWL };
        /// <summary>
        /// Shared page, created on first use; mSingeltonLock guards its creation in Instance.
        /// </summary>
        private static SubMenuVersusOptions mSingelton = null;
        private static volatile object mSingeltonLock = new Object();

        /// <summary>
        /// Value column shown beside the first five labels: index 0 is level, 1 mode, 2 time limit,
        /// 3 score limit and 4 team balance. The controller handlers rewrite these entries by
        /// index, so the order in the constructor must stay in step with the switch cases.
        /// </summary>
        private List<MenuTextItem> mMenuOptions;

        #endregion Fields

        #region Properties

        public static SubMenuVersusOptions Instance
        {
            get {
                // The outer check skips the lock once the page exists. The inner check stops a
                // second construction when two threads both saw null before one of them took the
                // lock.
                if (mSingelton == null)
                {
                    lock (mSingeltonLock)
                    {
                        if (mSingelton == null)
                            mSingelton = new SubMenuVersusOptions();
                    }
                }

                return mSingelton;
            }
        }

        #endregion Properties

        #region Constructors

        public SubMenuVersusOptions()
        {
            mSelectedPosition = 0;
            // Each row is placed by how many items this list already holds. The order of the
            // AddMenuTextItem calls below therefore fixes each row's height and its selection
            // index: 0 for level through 5 for continue, and 6 for back.
            mMenuItems = new List<MenuItem>();

            mMenuTitle = new Text(
                40,
                FontManager.Instance.GetFont(MagickaFont.MenuTitle),
                TextAlign.Center,
                false);
            mMenuTitle.SetText(LanguageManager.Instance.GetString(LOC_VERSUS_SETTINGS));
            mMenuTitle.DefaultColor = Defines.MESSAGEBOX_COLOR_DEFAULT;

            AddMenuTextItem(LOC_LEVEL);
            AddMenuTextItem(LOC_MODE);
            AddMenuTextItem(LOC_TIME_LIMIT);
            AddMenuTextItem(LOC_SCORE_LIMIT);
            AddMenuTextItem(LOC_BALANCE_TEAMS);
            
            // Must exist before AddMenuOptions runs, because each value's height comes from this
            // list's count.
            mMenuOptions = new List<MenuTextItem>();
            // The level row starts on the first versus level. This matches the default mLevel of 0
            // and mCustomLevel of false, so Continue without picking a level uses that level.
            AddMenuOptions(LevelManager.Instance.Versus[0].Name.GetHashCodeCustom());
            AddMenuOptions(MODE_HASHES[(int)GlobalSettings.Instance.VersusMode]);
            // A limit of 0 is shown as ∞; ControllerLeft and ControllerRight apply the same rule
            // whenever the value changes.
            AddMenuOptions(GlobalSettings.Instance.VersusTimeLimit == 0 ? "∞" : GlobalSettings.Instance.VersusTimeLimit.ToString());
            AddMenuOptions(GlobalSettings.Instance.VersusScoreLimit == 0 ? "∞" : GlobalSettings.Instance.VersusScoreLimit.ToString());
            if (GlobalSettings.Instance.BalancedTeams)
                AddMenuOptions("#menu_opt_alt_01".GetHashCodeCustom());
            else
                AddMenuOptions("#menu_opt_alt_02".GetHashCodeCustom());
            
            // Added after the five labels, so it lands on row 5, the index ControllerA treats as
            // Continue.
            AddMenuTextItem(LOC_CONTINUE);

            // The back button uses its own fixed position rather than a row count; as the seventh
            // item it is selection index 6.
            mMenuItems.Add(new MenuImageTextItem(
                BACK_POSITION,
                SubMenu.sPagesTexture,
                BACK_UVOFFSET,
                BACK_UVSCALE,
                0,
                Vector2.Zero,
                BACK_TEXT_ALIGN,
                FontManager.Instance.GetFont(BACK_FONT),
                BACK_SIZE));
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Label rows: each new label sits one font line below the previous one, measured from
        /// mPosition. Labels are right-aligned, so they all end at the column edge.
        /// </summary>
        public override void AddMenuTextItem(int iText)
        {
            Vector2 position = this.mPosition;
            BitmapFont font = FontManager.Instance.GetFont(MagickaFont.MenuOption);
            position.Y += font.LineHeight * this.mMenuItems.Count;
            this.mMenuItems.Add(new MenuTextItem(iText, position, font, TextAlign.Right));
        }

        /// <summary>
        /// Value rows are shifted 50 pixels right and left-aligned, with the height taken from the
        /// number of values so far, so the nth value lines up with the nth label. This overload
        /// takes literal text such as a number or ∞; the int overload below takes a localisation
        /// hash.
        /// </summary>
        public void AddMenuOptions(string iText)
        {
            Vector2 position = this.mPosition;
            BitmapFont font = FontManager.Instance.GetFont(MagickaFont.MenuOption);
            position.X += 50f;
            position.Y += font.LineHeight * this.mMenuOptions.Count;
            this.mMenuOptions.Add(new MenuTextItem(iText, position, font, TextAlign.Left));
        }

        public void AddMenuOptions(int iText)
        {
            Vector2 position = this.mPosition;
            BitmapFont font = FontManager.Instance.GetFont(MagickaFont.MenuOption);
            position.X += 50f;
            position.Y += font.LineHeight * this.mMenuOptions.Count;
            this.mMenuOptions.Add(new MenuTextItem(iText, position, font, TextAlign.Left));
        }

        private int mLevel;
        private bool mCustomLevel;
        /// <summary>
        /// Callback handed to LevelMessageBox from ControllerA. It keeps the chosen index and
        /// custom flag for Continue to pass on, and looks the displayed name up in the versus level
        /// list at that index.
        /// </summary>
        private void LevelSelected(Controller iSender, GameType iGameType, int iLevel, bool iCustom)
        {
            mLevel = iLevel;
            mCustomLevel = iCustom;

            // The level name is a localisation key, as when the page is built.
            mMenuOptions[0].SetText(LanguageManager.Instance.GetString(LevelManager.Instance.Versus[iLevel].Name.GetHashCodeCustom()));
        }

        public override void ControllerA(Controller iSender)
        {
            // Selection indices follow the order in which the constructor added the items: 0
            // level, 1 to 4 settings, 5 continue, 6 back.
            switch (this.mSelectedPosition)
            {
                case 0:
                    // Opens the level picker; the choice comes back later through LevelSelected,
                    // not from this call.
                    LevelMessageBox.Instance.Show(GameType.Versus, true, LevelSelected);
                    break;
                case 5:
                    // Character select receives the level recorded by LevelSelected, plus the mode
                    // and limits as they currently stand in GlobalSettings.
                    SubMenuCharacterSelect.Instance.SetSettings(GameType.Versus, mLevel, mCustomLevel, GlobalSettings.Instance.VersusMode, GlobalSettings.Instance.VersusTimeLimit, GlobalSettings.Instance.VersusScoreLimit);
                    Tome.Instance.PushMenu(SubMenuCharacterSelect.Instance, 1);
                    break;
                case 6:
                    Tome.Instance.PopMenu();
                    break;
                default:
                    // On rows 1 to 4, confirm counts as a step forward, the same as pressing
                    // right.
                    this.ControllerRight(iSender);
                    break;
            }
        }

        public override void ControllerRight(Controller iSender)
        {
            switch (this.mSelectedPosition)
            {
                case 1:
                    {
                        // Steps forward through the modes and wraps around: with four modes, mode
                        // 3 becomes (3 + 1) % 4 = 0.
                        VersusMode mode = (VersusMode)(((int)GlobalSettings.Instance.VersusMode + 1) % (int)VersusMode.NrOfModes);
                        GlobalSettings.Instance.VersusMode = mode;
                        mMenuOptions[1].SetText(LanguageManager.Instance.GetString(MODE_HASHES[(int)mode]));
                        break;
                    }

                case 2:
                    // Adds one per press and stops at Defines.MAXTIMELIMIT; 0 stands for no limit.
                    GlobalSettings.Instance.VersusTimeLimit += 1;
                    if (GlobalSettings.Instance.VersusTimeLimit > Defines.MAXTIMELIMIT)
                        GlobalSettings.Instance.VersusTimeLimit = Defines.MAXTIMELIMIT;

                    if (GlobalSettings.Instance.VersusTimeLimit == 0)
                        mMenuOptions[2].SetText("∞");
                    else
                        mMenuOptions[2].SetText(GlobalSettings.Instance.VersusTimeLimit.ToString());
                    break;
                case 3:
                    // Steps by five per press, capped at Defines.MAXSCORELIMIT. For example, 0
                    // becomes 5 and its text changes from ∞ to 5.
                    GlobalSettings.Instance.VersusScoreLimit += 5;
                    if (GlobalSettings.Instance.VersusScoreLimit > Defines.MAXSCORELIMIT)
                        GlobalSettings.Instance.VersusScoreLimit = Defines.MAXSCORELIMIT;

                    if (GlobalSettings.Instance.VersusScoreLimit == 0)
                        mMenuOptions[3].SetText("∞");
                    else
                        mMenuOptions[3].SetText(GlobalSettings.Instance.VersusScoreLimit.ToString());
                    break;

                case 4:
                    {
                        // A two-way toggle, so left and right both flip it; the value text
                        // switches between the two alternative-option strings.
                        bool tmpBalanceTeams = GlobalSettings.Instance.BalancedTeams;
                        tmpBalanceTeams = !tmpBalanceTeams;
                        GlobalSettings.Instance.BalancedTeams = tmpBalanceTeams;
                        if (tmpBalanceTeams)
                            mMenuOptions[4].SetText(LanguageManager.Instance.GetString("#menu_opt_alt_01".GetHashCodeCustom()));
                        else
                            mMenuOptions[4].SetText(LanguageManager.Instance.GetString("#menu_opt_alt_02".GetHashCodeCustom()));
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirror of ControllerRight for rows 1 to 4: mode steps back with wraparound and the
        /// limits step down. Other rows do nothing.
        /// </summary>
        public override void ControllerLeft(Controller iSender)
        {
            switch (this.mSelectedPosition)
            {
                case 1:
                    {
                        // Adding NrOfModes - 1 steps back one mode without going negative, e.g. 0
                        // goes to 3.
                        VersusMode mode = (VersusMode)(((int)GlobalSettings.Instance.VersusMode + (int)VersusMode.NrOfModes - 1) % (int)VersusMode.NrOfModes);
                        GlobalSettings.Instance.VersusMode = mode;
                        mMenuOptions[1].SetText(LanguageManager.Instance.GetString(MODE_HASHES[(int)mode]));
                        break;
                    }
                case 2:
                    // Clamped at 0 from below: pressing left at 1 reaches 0, which shows as ∞, and
                    // further presses stay there.
                    GlobalSettings.Instance.VersusTimeLimit -= 1;
                    if (GlobalSettings.Instance.VersusTimeLimit < 0)
                        GlobalSettings.Instance.VersusTimeLimit = 0;

                    if (GlobalSettings.Instance.VersusTimeLimit == 0)
                        mMenuOptions[2].SetText("∞");
                    else
                        mMenuOptions[2].SetText(GlobalSettings.Instance.VersusTimeLimit.ToString());
                    break;
                case 3:
                    // Steps down by five and clamps at 0. From 5, one press gives 0 and shows ∞;
                    // any value below 5 also lands on 0.
                    GlobalSettings.Instance.VersusScoreLimit -= 5;
                    if (GlobalSettings.Instance.VersusScoreLimit < 0)
                        GlobalSettings.Instance.VersusScoreLimit = 0;

                    if (GlobalSettings.Instance.VersusScoreLimit == 0)
                        mMenuOptions[3].SetText("∞");
                    else
                        mMenuOptions[3].SetText(GlobalSettings.Instance.VersusScoreLimit.ToString());
                    break;
                case 4:
                    {
                        // Same flip as in ControllerRight, so the direction pressed makes no
                        // difference on this row.
                        bool tmpBalanceTeams = GlobalSettings.Instance.BalancedTeams;
                        tmpBalanceTeams = !tmpBalanceTeams;
                        GlobalSettings.Instance.BalancedTeams = tmpBalanceTeams;
                        if (tmpBalanceTeams)
                            mMenuOptions[4].SetText(LanguageManager.Instance.GetString("#menu_opt_alt_01".GetHashCodeCustom()));
                        else
                            mMenuOptions[4].SetText(LanguageManager.Instance.GetString("#menu_opt_alt_02".GetHashCodeCustom()));
                        break;
                    }
                default:
                    break;
            }
        }

        public override void Draw(Microsoft.Xna.Framework.Graphics.Viewport iLeftSide, Microsoft.Xna.Framework.Graphics.Viewport iRightSide)
        {
            // Everything on this page is drawn into the right-hand viewport.
            mEffect.GraphicsDevice.Viewport = iRightSide;

            // The effect and its first pass are begun before any item draws and ended in reverse
            // order afterwards.
            mEffect.Begin();
            mEffect.CurrentTechnique.Passes[0].Begin();

            mEffect.Color = Vector4.One;
            mEffect.VertexColorEnabled = true;

            // The title is centred on the column's X at a fixed height of 96.
            mMenuTitle.Draw(mEffect, mPosition.X, 96.0f);

            foreach (MenuItem item in mMenuItems)
                item.Draw(mEffect);
            // Values are drawn after the labels and the back button, within the same effect pass.
            foreach (MenuTextItem item in mMenuOptions)
                item.Draw(mEffect);
            
            mEffect.CurrentTechnique.Passes[0].End();
            mEffect.End();
        }

        public override void OnEnter()
        {
            // Each visit starts with the cursor on the level row.
            mSelectedPosition = 0;
        }

        public override void OnExit()
        {
            // Changes reach GlobalSettings as soon as they are made; leaving the page writes them
            // to storage.
            SaveManager.Instance.SaveSettings();
        }
        #endregion Methods
    }
}
