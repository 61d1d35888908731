/*
 * Runs a versus match on top of a level: it places players at spawn points, holds a countdown with
 * input limited, counts kills into per-slot scores, ends the match on a score or time limit, and
 * draws a score HUD. The constructor builds the shared GUI resources and three RenderData
 * snapshots; Initialize must run before any update, because it creates and fills the spawn lists
 * and resets the scores. Each frame, Update or LocalUpdate advances the countdown and timer,
 * rebuilds the score text of dirty PlayerScore entries, and copies the scores into the RenderData
 * for the current data channel, which Draw then renders. AddScore and SetScore mark scores dirty.
 * EndGame announces the winner, records stats and sets mGameEnded, which stops further scoring.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PolygonHead;
using PolygonHead.Effects;

using Magicka.GameLogic;
using Magicka.GameLogic.Controls;
using Magicka.GameLogic.Entities;
using Magicka.Graphics.Effects;
using Magicka.Localization;
using Magicka.IntermediateFiles;
using Magicka.GameLogic.GameStates;
using Magicka.GameLogic.Entities.Abilities.SpecialAbilities;
using Magicka.Graphics;
using Magicka.Network;
using Magicka.GameLogic.UI;
using System.Xml;
using Magicka.Achievements;
using Magicka.Gamers;

namespace Magicka.Levels
{
    /// <summary>
    /// Base for the versus modes, with most members virtual so derived rulesets can override them.
    /// The state in mPlayers is shared between the scoring, update and render paths through
    /// per-channel copies.
    /// </summary>
    internal abstract class VersusRuleset : IRuleset
    {
        #region Constants
        /// <summary>
        /// Countdown length in seconds. The timer itself starts 0.666 s above this, so the digits
        /// appear only after a short hold.
        /// </summary>
        protected const float COUNTDOWNTIME = 3.0f;
        /// <summary>
        /// Multiplier that turns the remaining countdown into a 0..1 fraction for the score
        /// fade-in.
        /// </summary>
        protected const float COUNTDOWNTIME_DIVISOR = 1.0f / COUNTDOWNTIME;
        #endregion

        #region Variables
        protected float mCountDownTimer = 0;
        /// <summary>
        /// Whole seconds last shown. The heads-up digit is rewritten only when floor(timer) moves
        /// away from this value.
        /// </summary>
        protected int mIntegerCountDown;

        /// <summary>
        /// Decided once in the constructor from GlobalSettings, so a change of versus mode needs a
        /// new ruleset instance.
        /// </summary>
        protected bool mTeam;
        /// <summary>
        /// Zero or less disables the score limit, because the checks run only when it is above
        /// zero.
        /// </summary>
        protected int mScoreLimit;
        protected float mTimeElapsed;
        /// <summary>
        /// In seconds. Zero or less disables the timer bar and the time-based end of the match.
        /// </summary>
        protected float mTimeLimit;
        protected float mRespawnTime;

        /// <summary>
        /// Filled by ParseSpawns. GetRespawnOrientation picks from the FFA, team A or team B list
        /// depending on the player's team.
        /// </summary>
        protected List<Matrix> mFFASpawns;
        protected List<Matrix> mTeamASpawns;
        protected List<Matrix> mTeamBSpawns;
        /// <summary>
        /// Raw inner text of each area element. GetAnyArea hashes one of them on demand.
        /// </summary>
        protected List<string> mAreas;

        protected float[] mDeadTimers;
        /// <summary>
        /// Indexed by the same slot number as Game.Instance.Players. PlayerScore is a struct, so
        /// CopyTo into the render data copies values rather than sharing them.
        /// </summary>
        protected PlayerScore[] mPlayers;
        /// <summary>
        /// Row offsets for the score lines, one font height apart, assigned in Initialize.
        /// </summary>
        protected Vector2[] mPositions;

        /// <summary>
        /// Created lazily in Initialize only when a time limit is set, and reused on later
        /// initializations.
        /// </summary>
        protected BossHealthBar mVisualTimer;
        
        protected GameScene mScene;

        /// <summary>
        /// One snapshot per data channel, indexed with (int)DataChannel. The channel value must
        /// therefore stay within 0..2.
        /// </summary>
        protected RenderData[] mRenderData;

        protected bool mInitialized;
        protected int mFontHeight;

        /// <summary>
        /// Holds two entries (red, blue) in team mode, otherwise one entry per local player slot.
        /// </summary>
        protected Text[] mScoreText;

        protected Text mHeadsUpText;
        /// <summary>
        /// Scale given to the heads-up text draw. It is driven by the countdown and set to 2 by
        /// EndGame.
        /// </summary>
        protected float mHeadsUpScale = 0;

        /// <summary>
        /// Hashed localization keys, resolved through LanguageManager.GetString.
        /// </summary>
        public static readonly int TEAM_RED_HASH = Helper.GetHashCodeCustom("#add_team_red");
        public static readonly int TEAM_BLUE_HASH = Helper.GetHashCodeCustom("#add_team_blue");
        public static readonly int KILL_HASH = Helper.GetHashCodeCustom("#add_vs_kill");

        protected Random mRandom;
        protected bool mGameEnded = false;

        protected TextBoxEffect mTextBoxEffect;
        protected GUIBasicEffect mGuiBasicEffect;

        protected IndexBuffer mIndexBuffer;
        protected VertexBuffer mVertexBuffer;
        protected VertexDeclaration mVertexDeclaration;

        protected Texture2D mTexture;

        protected Text mNotifyText;
        /// <summary>
        /// Set to 3 by AddScore and reduced by the frame time. Render data receives it clamped to
        /// 0..1, so the message stays fully opaque for about two seconds and then fades over one.
        /// </summary>
        protected float mNotifyAlpha = 0.0f;

        public static readonly int SCORED_POINT_EFFECT = Helper.GetHashCodeCustom("versus_scorepoint");
        public static readonly int SCORED_POINT_SOUND = 0;

        /// <summary>
        /// Length of each localized team name. The score digits are written in place just after
        /// "Name: " at these offsets.
        /// </summary>
        protected int mTeamRedNameLength;
        protected int mTeamBlueNameLength;

        /// <summary>
        /// Kept from construction until Initialize hands it to ParseSpawns.
        /// </summary>
        private XmlNode mNode;

        #endregion

        /// <summary>
        /// Allocates everything that lives for the whole ruleset: score slots, GPU buffers,
        /// effects, texts and the three render snapshots. Per-match values are reset later by
        /// Initialize.
        /// </summary>
        public VersusRuleset(GameScene iScene, XmlNode iNode)
        {
            mNode = iNode;

            mScene = iScene;

            mRandom = new Random();

            mDeadTimers = new float[Defines.MAX_LOCAL_PLAYERS];

            mPlayers = new PlayerScore[Defines.MAX_LOCAL_PLAYERS];

            // Default slot values. Initialize overwrites them for players in the game and marks
            // the other slots inactive.
            for (int i = 0; i < mPlayers.Length; i++)
            {
                mPlayers[i] = new PlayerScore();
                mPlayers[i].Score = 0;
                mPlayers[i].Scale = 1;
                mPlayers[i].TargetScale = 1;
                mPlayers[i].Active = true;
            }

            // XNA sizes are in bytes here: 108 bytes hold 54 sixteen-bit indices, matching the 18
            // triangles drawn in RenderData.Draw, and the vertex buffer holds 16 vertices.
            mIndexBuffer = new IndexBuffer(Game.Instance.GraphicsDevice, 108, BufferUsage.None, IndexElementSize.SixteenBits);
            mVertexBuffer = new VertexBuffer(Game.Instance.GraphicsDevice, 16 * VertexPositionNormalTexture.SizeInBytes, BufferUsage.None);
            mVertexDeclaration = new VertexDeclaration(Game.Instance.GraphicsDevice, VertexPositionNormalTexture.VertexElements);

            // Buffer uploads, effect creation and content loads are done while holding a lock on
            // the graphics device. This follows the same locking convention used elsewhere around
            // the device.
            lock (Game.Instance.GraphicsDevice)
            {
                mIndexBuffer.SetData<ushort>(TextBox.INDICES);
                mVertexBuffer.SetData<VertexPositionNormalTexture>(TextBox.VERTICES);
            }

            
            Point screenSize = RenderManager.Instance.ScreenSize;

            lock (Game.Instance.GraphicsDevice)
            {
                mTextBoxEffect = new TextBoxEffect(Game.Instance.GraphicsDevice, Game.Instance.Content);
            }
            mTextBoxEffect.BorderSize = 32.0f;
            mTextBoxEffect.ScreenSize = new Vector2(screenSize.X, screenSize.Y);

            // One GUI effect is shared by every render snapshot. Its colour and texture flags are
            // reset inside Draw before each use.
            mGuiBasicEffect = new GUIBasicEffect(Game.Instance.GraphicsDevice, null);
            mGuiBasicEffect.SetScreenSize(screenSize.X, screenSize.Y);
            mGuiBasicEffect.VertexColorEnabled = true;
            mGuiBasicEffect.TextureEnabled = true;
            mGuiBasicEffect.Color = new Vector4(1.0f, 1.0f, 1.0f, 0.75f);
            lock (Game.Instance.GraphicsDevice)
            {
                mTexture = Game.Instance.Content.Load<Texture2D>(@"UI/HUD/Dialog_Say");
            }
            mTextBoxEffect.Texture = mTexture;

            BitmapFont font = FontManager.Instance.GetFont(MagickaFont.Maiandra16);
            // Line height of the score font, later used as the vertical gap between score rows.
            mFontHeight = font.LineHeight;

            // Right-aligned kill message with room for 1024 characters, drawn near the top-right
            // corner.
            mNotifyText = new Text(1024, FontManager.Instance.GetFont(MagickaFont.Maiandra14), TextAlign.Right, true, false);
            mNotifyText.DrawShadows = true;
            mNotifyText.ShadowsOffset = new Vector2(1.0f);
            mNotifyText.ShadowAlpha = 0.8f;

            mTeam = (GlobalSettings.Instance.VersusMode == VersusMode.TeamBrawl || GlobalSettings.Instance.VersusMode == VersusMode.TeamDeathmatch);
            if (mTeam)
            {
                // Team mode shows two fixed lines, "RedName: 0" and "BlueName: 0", instead of one
                // line per player.
                mScoreText = new Text[2];
                
                mScoreText[0] = new Text(30, font, TextAlign.Left, false);
                string teamStr = LanguageManager.Instance.GetString(TEAM_RED_HASH);
                mScoreText[0].SetText(teamStr + ": 0");
                // For a team name of length 3, index 3 is ':', index 4 holds the sign or a space,
                // and digits start at index 5.
                mTeamRedNameLength = teamStr.Length;

                mScoreText[1] = new Text(30, font, TextAlign.Left, false);
                teamStr = LanguageManager.Instance.GetString(TEAM_BLUE_HASH);
                mScoreText[1].SetText(teamStr + ": 0");
                mTeamBlueNameLength = teamStr.Length;

            }
            else
            {
                // One line per slot. Each line stays empty until Initialize writes "GamerTag: 0"
                // for the players who take part.
                mScoreText = new Text[Defines.MAX_LOCAL_PLAYERS];

                for (int i = 0; i < mScoreText.Length; i++)
                {
                    mScoreText[i] = new Text(30, font, TextAlign.Left, false);
                    mScoreText[i].SetText("");
                }
            }

            // Large centred text used for the countdown digits and the winner banner. It starts as
            // "0" with scale 0.
            mHeadsUpText = new Text(50, FontManager.Instance.GetFont(MagickaFont.MenuDefault), TextAlign.Center, false);
            mHeadsUpText.DrawShadows = true;
            mHeadsUpText.ShadowsOffset = new Vector2(2.0f);
            mHeadsUpText.ShadowAlpha = 0.8f;
            mHeadsUpText.SetText("0");
            mHeadsUpScale = 0;

            // Computed from the screen size at construction, 10 pixels in from the top-right
            // corner. It is not recomputed if the screen size changes later.
            Vector2 notifyPosition = new Vector2();
            notifyPosition.X = screenSize.X - 10;
            notifyPosition.Y = 10;

            // All three snapshots share the same Text objects, effects and buffers. Only the
            // scalars and the PlayerScore array differ per channel.
            mRenderData = new RenderData[3];
            for (int i = 0; i < 3; i++)
            {
                mRenderData[i] = new RenderData(this);
                mRenderData[i].mScoreText = mScoreText;
                mRenderData[i].mHeadsUpText = mHeadsUpText;
                mRenderData[i].mScoreAlphas = 0.0f;
                mRenderData[i].mFontHeight = mFontHeight;
                mRenderData[i].mTextBoxEffect = mTextBoxEffect;
                mRenderData[i].mGUIBasicEffect = mGuiBasicEffect;
                mRenderData[i].mVertexBuffer = mVertexBuffer;
                mRenderData[i].mVertexDeclaration = mVertexDeclaration;
                mRenderData[i].mIndexBuffer = mIndexBuffer;
                // A separate array per snapshot, so copying scores into one channel does not touch
                // the others.
                mRenderData[i].mPlayers = new PlayerScore[Defines.MAX_LOCAL_PLAYERS];

                // The text box is sized to the dialog texture. RenderData uses this size to centre
                // the box and offset the score rows.
                mRenderData[i].mSize = new Vector2(mTexture.Width, mTexture.Height);

                mRenderData[i].mNotifyText = mNotifyText;
                mRenderData[i].mNotifyPosition = notifyPosition;
            }
        }

        /// <summary>
        /// Records one kill. The kill message is shown for every call, including suicides. After
        /// that, the attacker's slot gains or loses a point, and IsDirty makes the next update
        /// rebuild the texts and check the limits.
        /// </summary>
        public virtual void AddScore(Avatar iAttacker, Avatar iAttacked)
        {
            // Once EndGame has run, kills neither notify nor score.
            if (mGameEnded)
            {
                return;
            }

            string kill = LanguageManager.Instance.GetString(KILL_HASH);
            // The localized template holds "#player0;" and "#player1;" tokens, which are replaced
            // with the attacker's and victim's gamer tags.
            kill = kill.Replace("#player0;", iAttacker.Player.GamerTag);
            kill = kill.Replace("#player1;", iAttacked.Player.GamerTag);
            mNotifyText.SetText(kill);
            mNotifyAlpha = 3.0f;

            // Suicides show the message but change no score.
            if (iAttacker == iAttacked)
            {
                return;
            }

            // Scores +1 when the two avatars share no team bit; in free-for-all neither has a team
            // bit, so every kill scores. Sharing TEAM_RED or TEAM_BLUE means a team kill and costs
            // the attacker one point.
            if ((iAttacked.Faction & iAttacker.Faction & (Factions.TEAM_RED | Factions.TEAM_BLUE)) == Factions.NONE)
            {
                mPlayers[iAttacker.Player.ID].Score += 1;

                VisualEffectReference reference;
                Vector3 position = iAttacker.Position;
                Vector3 direction = iAttacker.Direction;
                EffectManager.Instance.StartEffect(SCORED_POINT_EFFECT, ref position, ref direction, out reference);
            }
            else
            {
                mPlayers[iAttacker.Player.ID].Score -= 1;
            }

            // Only the attacker's slot is flagged. One dirty slot is enough for the update to
            // recompute all the displayed scores.
            mPlayers[iAttacker.Player.ID].IsDirty = true;
        }

        /// <summary>
        /// Reads the spawn and area lists from the ruleset XML. The lists must already exist, which
        /// Initialize ensures before calling this. Element names are matched case-insensitively,
        /// and a root with any other name adds nothing.
        /// </summary>
        protected virtual void ParseSpawns(XmlNode iNode)
        {
            if (!iNode.Name.Equals("Ruleset", StringComparison.OrdinalIgnoreCase))
                return;

            for (int i = 0; i < iNode.ChildNodes.Count; i++)
            {
                if (iNode.ChildNodes[i].Name.Equals("TeamSpawn", StringComparison.OrdinalIgnoreCase))
                {
                    for (int j = 0; j < iNode.ChildNodes[i].ChildNodes.Count; j++)
                    {
                        XmlNode spawn = iNode.ChildNodes[i].ChildNodes[j];

                        if (spawn.Name.Equals("spawnPoint", StringComparison.OrdinalIgnoreCase))
                        {
                            Matrix orientation;
                            // Locator names are lower-cased before hashing, so "SpawnA" and
                            // "spawna" resolve to the same locator.
                            int name = Helper.GetHashCodeCustom(spawn.InnerText.ToLowerInvariant().ToString());

                            mScene.GetLocator(name, out orientation);

                            // A spawnPoint under TeamSpawn without a team attribute is not added
                            // anywhere. A team value of "A" goes to list A and any other value
                            // goes to list B.
                            for (int k = 0; k < spawn.Attributes.Count; k++)
                            {
                                if (spawn.Attributes[k].Name.Equals("team", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (spawn.Attributes[k].Value.Equals("A", StringComparison.OrdinalIgnoreCase))
                                        mTeamASpawns.Add(orientation);
                                    else
                                        mTeamBSpawns.Add(orientation);
                                }
                            }
                        }
                    }
                }
                else if (iNode.ChildNodes[i].Name.Equals("FreeForAllSpawn", StringComparison.OrdinalIgnoreCase))
                {
                    for (int j = 0; j < iNode.ChildNodes[i].ChildNodes.Count; j++)
                    {
                        XmlNode spawn = iNode.ChildNodes[i].ChildNodes[j];

                        if (spawn.Name.Equals("spawnPoint", StringComparison.OrdinalIgnoreCase))
                        {
                            Matrix orientation;
                            int name = Helper.GetHashCodeCustom(spawn.InnerText.ToLowerInvariant().ToString());

                            mScene.GetLocator(name, out orientation);
                            // Free-for-all spawn points ignore attributes and are added in
                            // document order.
                            mFFASpawns.Add(orientation);
                        }
                    }
                }
                else if (iNode.ChildNodes[i].Name.Equals("Areas", StringComparison.OrdinalIgnoreCase))
                {
                    for (int j = 0; j < iNode.ChildNodes[i].ChildNodes.Count; j++)
                    {
                        XmlNode area = iNode.ChildNodes[i].ChildNodes[j];
                        if (area.Name.Equals("area", StringComparison.OrdinalIgnoreCase))
                        {
                            // Area text is stored as written, without lower-casing, and is hashed
                            // later in GetAnyArea.
                            mAreas.Add(area.InnerText);
                        }
                    }
                }
            }
        }

        public virtual void LoadContent(PlayState iPlayState)
        {
        }

        /// <summary>
        /// Starts a match. It rebuilds the spawn data, places and resets every playing slot, reads
        /// the limits from GlobalSettings, primes the countdown and limits input until the
        /// countdown ends.
        /// </summary>
        public virtual void Initialize()
        {
            // New lists on each call, so a second Initialize does not append duplicate spawns to
            // the old ones.
            mFFASpawns = new List<Matrix>();
            mTeamASpawns = new List<Matrix>();
            mTeamBSpawns = new List<Matrix>();
            mAreas = new List<string>();

            ParseSpawns(mNode);
            
            mInitialized = true;
            mGameEnded = false;

            // Lets the camera zoom dynamically between 0.85 and 1.15 for the versus match.
            mScene.PlayState.Camera.EnableDynamicMagnification(0.85f, 1.15f);

            mPositions = new Vector2[Defines.MAX_LOCAL_PLAYERS];

            // Row i sits i font heights below the box origin; with a line height of 20, the rows
            // are at y = 0, 20, 40 and 60.
            for (int i = 0; i < mPositions.Length; i++)
            {
				mPositions[i] = new Vector2(0, mFontHeight * i);
            }

            int pos = 0;

            Player[] players = Game.Instance.Players;
            for (int i = 0; i < players.Length; i++)
            {
                // Only slots with an avatar that are playing get a spawn and a score row. The
                // other slots are marked inactive.
                if (players[i].Avatar != null && players[i].Playing)
                {
                    Matrix transform = GetRespawnOrientation(players[i]);
                    players[i].Avatar.SetTransform(transform);

                    //Remove the friendly faction
                    players[i].Avatar.Faction = players[i].Avatar.Faction & ~Factions.FRIENDLY;

                    mPlayers[i].GamerTag = players[i].GamerTag;
                    mPlayers[i].Color = new Vector4(players[i].Avatar.Color, 1.0f);
                    mPlayers[i].TargetColor = mPlayers[i].Color;
                    mPlayers[i].Score = 0;
                    mPlayers[i].Scale = 1;
                    mPlayers[i].TargetScale = 1;
                    mPlayers[i].Active = true;
                    mPlayers[i].IsDirty = true;
                    // Rows are handed out in order among active players, so gaps close up: if only
                    // slots 0 and 2 play, slot 2 takes row 1.
                    mPlayers[i].Position = mPositions[pos];
                    mPlayers[i].TargetPosition = mPlayers[i].Position;

                    if (!mTeam)
                        mScoreText[i].SetText(mPlayers[i].GamerTag + ": 0");

                    pos++;
                }
                else
                {
                    mPlayers[i].Active = false;
                }
            }

            // In team mode, Draw positions the red and blue lines from slots 0 and 1, so those two
            // always get rows 0 and 1, whoever is playing.
            if (mTeam)
            {
                mPlayers[0].Position = mPositions[0];
                mPlayers[0].TargetPosition = mPositions[0];

                mPlayers[1].Position = mPositions[1];
                mPlayers[1].TargetPosition = mPositions[1];
            }

            mTimeElapsed = 0;
            // The setting is in minutes; a setting of 5 gives 300 seconds.
            mTimeLimit = 60.0f * GlobalSettings.Instance.VersusTimeLimit;
            mScoreLimit = GlobalSettings.Instance.VersusScoreLimit;
            mRespawnTime = 5.0f;

            // Seeds all three snapshots with the fresh scores, so no channel draws values from a
            // previous match.
            for (int i = 0; i < mRenderData.Length; i++)
            {
                mPlayers.CopyTo(mRenderData[i].mPlayers, 0);
            }

            if (mTimeLimit > 0f && mVisualTimer == null)
                mVisualTimer = new BossHealthBar(mScene.PlayState.Scene);
            else if (mTimeLimit > 0f && mVisualTimer != null)
                mVisualTimer.Reset();

            // Starts at 3.666 s. Update returns early until the timer drops to 3, then counts
            // digits 3, 2, 1.
            mCountDownTimer = COUNTDOWNTIME + 0.666f;
            mIntegerCountDown = (int)Math.Floor(COUNTDOWNTIME);

            // Held until the countdown reaches zero in Update or LocalUpdate.
            ControlManager.Instance.LimitInput(mScene.Level);
        }

        /// <summary>
        /// The authoritative per-frame step. It advances the countdown or the match timer, ends the
        /// match by time or score, broadcasts scores when acting as server, and rewrites the dirty
        /// score texts. It then hands a snapshot to the renderer for this data channel.
        /// </summary>
        public virtual unsafe void Update(float iDeltaTime, DataChannel iDataChannel)
        {
            if (!mGameEnded)
            {
                #region Countdown
                if (mCountDownTimer > 0f)
                {
                    mCountDownTimer -= iDeltaTime;
                    // During the first 0.666 s nothing is drawn or updated. Returning here also
                    // skips the notify fade and the snapshot submission.
                    if (mCountDownTimer > COUNTDOWNTIME)
                        return;

                    // The digit shrinks within each second. With mIntegerCountDown = 2 and timer
                    // 2.8, the scale is |2 - 2.8| * 4 = 3.2, and near 2.0 it approaches 0.
                    mHeadsUpScale = Math.Abs(mIntegerCountDown - mCountDownTimer) * 4.0f;

                    if (mCountDownTimer <= 0f)
                    {
                        ControlManager.Instance.UnlimitInput(mScene.Level);

                        mHeadsUpScale = 0f;
                        mRenderData[(int)iDataChannel].mScoreAlphas = 1f;
                    }
                    else
                    {
                        // The shown digit is floor(timer) + 1, so it reads 3 while the timer is
                        // between 2 and 3.
                        int integerCountDown = (int)Math.Floor(mCountDownTimer);
                        if (mIntegerCountDown != integerCountDown)
                        {
                            mIntegerCountDown = integerCountDown;
                            char[] mHeadsText = mHeadsUpText.Characters;
                            // ToText returns the number of characters written; the terminator
                            // after them ends the shown text.
                            int len = Text.ToText(mIntegerCountDown + 1, mHeadsText, 0);
                            mHeadsText[len] = '\0';
                            mHeadsUpText.MarkAsDirty();
                        }
                        // Scores fade in as the countdown runs: at timer 1.5 the alpha is 1 - 1.5
                        // / 3 = 0.5.
                        mRenderData[(int)iDataChannel].mScoreAlphas = 1f - mCountDownTimer * COUNTDOWNTIME_DIVISOR;
                    }

                    mRenderData[(int)iDataChannel].mHeadsUpText = mHeadsUpText;
                    mRenderData[(int)iDataChannel].mHeadsUpScale = mHeadsUpScale;
                }
                #endregion
                else
                {
                    if (mTimeLimit > 0f)
                    {
                        // In the last 10% of the time, the bar pulses with a Power between 1 and
                        // 3; for 300 s, this starts at 270 s.
                        if (mTimeElapsed >= mTimeLimit - (mTimeLimit * 0.1f))
                        {
                            mVisualTimer.Power = (float)(Math.Abs(Math.Sin((double)(mTimeElapsed * 3.0f))) * 2.0 + 1.0);
                        }
                        mVisualTimer.Update(iDataChannel, iDeltaTime);
                        // The bar drains linearly: 150 s of a 300 s limit shows half.
                        mVisualTimer.SetNormalizedHealth(1f - mTimeElapsed / mTimeLimit);
                        mTimeElapsed += iDeltaTime;
                        // Reaching the limit ends the match at once, using the current scores.
                        if (mTimeElapsed >= mTimeLimit)
                        {
                            Player[] players = Game.Instance.Players;

                            if (mTeam)
                            {
                                int redScore = 0, blueScore = 0;
                                for (int i = 0; i < players.Length; i++)
                                {
                                    if (players[i].Avatar != null && players[i].Playing)
                                    {
                                        if ((players[i].Avatar.Faction & Factions.TEAM_RED) != 0)
                                        {
                                            redScore += mPlayers[i].Score;
                                        }
                                        else if ((players[i].Avatar.Faction & Factions.TEAM_BLUE) != 0)
                                        {
                                            blueScore += mPlayers[i].Score;
                                        }
                                    }
                                }

                                // A tie in team scores goes to red, because the test is >=.
                                EndGame(redScore >= blueScore ? Factions.TEAM_RED : Factions.TEAM_BLUE);
                            }
                            else
                            {
                                // The strict > makes ties go to the lowest playing slot. If no
                                // slot is playing, slot 0 is named.
                                int index = 0, highScore = Int32.MinValue;
                                for (int i = 0; i < mPlayers.Length; i++)
                                {
                                    if (players[i].Playing && mPlayers[i].Score > highScore)
                                    {
                                        index = i;
                                        highScore = mPlayers[i].Score;
                                    }
                                }

                                EndGame(Game.Instance.Players[index].Avatar.Faction);
                            }
                        }
                    }

                    // Any single dirty slot triggers a full recount for this frame.
                    bool dirty = false;

                    // If any player is dirty then recalculate all
                    for (int i = 0; i < mPlayers.Length; i++)
                    {
                        if (mPlayers[i].IsDirty)
                        {
                            dirty = true;
                        }
                    }

                    if (dirty)
                    {
                        // When acting as server, all slot scores are sent on each change. Peers
                        // apply them through SetScore, which marks them dirty again.
                        if (NetworkManager.Instance.State == NetworkState.Server)
                        {
                            ScoreChangedMessage message = new ScoreChangedMessage();
                            for (int i = 0; i < Defines.MAX_LOCAL_PLAYERS; i++)
                            {
                                message.Score[i] = mPlayers[i].Score;
                            }
                            NetworkManager.Instance.Interface.SendMessage<ScoreChangedMessage>(ref message);
                        }

                        Player[] players = Game.Instance.Players;

                        if (mTeam)
                        {
                            // Team totals are summed per frame from the slots' current avatar
                            // factions, not stored.
                            int redScore = 0, blueScore = 0;
                            for (int i = 0; i < players.Length; i++)
                            {
                                if (players[i].Avatar != null && players[i].Playing)
                                {
                                    if ((players[i].Avatar.Faction & Factions.TEAM_RED) != 0)
                                    {
                                        redScore += mPlayers[i].Score;
                                    }
                                    else if ((players[i].Avatar.Faction & Factions.TEAM_BLUE) != 0)
                                    {
                                        blueScore += mPlayers[i].Score;
                                    }
                                }
                            }

                            // Red is tested first, so if both teams reach the limit on the same
                            // frame, red wins.
                            if (mScoreLimit > 0)
                            {
                                if (redScore >= mScoreLimit)
                                {
                                    EndGame(Factions.TEAM_RED);
                                }
                                else if (blueScore >= mScoreLimit)
                                {
                                    EndGame(Factions.TEAM_BLUE);
                                }
                            }

                            // The sign slot sits right after "Name:" and the digits follow. For a
                            // name of length 3 and score -12, the line reads "Red:-12" followed by
                            // a terminator.
                            char[] teamText = mScoreText[0].Characters;
                            teamText[mTeamRedNameLength + 1] = redScore < 0 ? '-' : ' ';
                            int index = mTeamRedNameLength + 2;
                            index += Text.ToText((int)Math.Abs(redScore), teamText, index);
                            teamText[index] = '\0';
                            mScoreText[0].MarkAsDirty();

                            teamText = mScoreText[1].Characters;
                            teamText[mTeamBlueNameLength + 1] = blueScore < 0 ? '-' : ' ';
                            index = mTeamBlueNameLength + 2;
                            index += Text.ToText((int)Math.Abs(blueScore), teamText, index);
                            teamText[index] = '\0';
                            mScoreText[1].MarkAsDirty();

                            // Flags are cleared only after the recount, so one pass handles all
                            // the kills of a frame.
                            for (int i = 0; i < mPlayers.Length; i++)
                            {
                                mPlayers[i].IsDirty = false;
                            }
                        }
                        else
                        {
                            // Every slot is checked in index order, so if several reach the limit
                            // on the same frame, the first of them wins and EndGame runs once.
                            if (mScoreLimit > 0)
                            {
                                for (int i = 0; i < mPlayers.Length; i++)
                                {
                                    if (mPlayers[i].Score >= mScoreLimit)
                                    {
                                        EndGame(players[i].Avatar.Faction);
                                        break;
                                    }
                                }
                            }


                            for (int i = 0; i < players.Length; i++)
                            {
                                if (players[i].Avatar != null && players[i].Playing)
                                {
                                    // Eases position, colour and scale toward their targets before
                                    // a changed line is rewritten.
                                    mPlayers[i].Update(iDeltaTime);
                                    if (mPlayers[i].IsDirty)
                                    {
                                        char[] text = mScoreText[i].Characters;
                                        // Same layout as the team lines, with the gamer tag length
                                        // as the offset: tag "Ann" and score 7 give "Ann: 7".
                                        text[mPlayers[i].GamerTag.Length + 1] = mPlayers[i].Score < 0 ? '-' : ' ';
                                        int index = Text.ToText((int)Math.Abs(mPlayers[i].Score), text,
                                                                mPlayers[i].GamerTag.Length + 2);
                                        index += mPlayers[i].GamerTag.Length + 2;
                                        text[index] = '\0';
                                        mScoreText[i].MarkAsDirty();
                                        mPlayers[i].IsDirty = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // After the match ends, only the heads-up banner (the winner text at scale 2)
                // keeps being pushed to the snapshot.
                mRenderData[(int)iDataChannel].mHeadsUpText = mHeadsUpText;
                mRenderData[(int)iDataChannel].mHeadsUpScale = mHeadsUpScale;
            }

            // The notify fade keeps running after the match ends; the clamp keeps the value passed
            // to Draw within 0..1.
            mNotifyAlpha -= iDeltaTime;
            mRenderData[(int)iDataChannel].mNotifyAlpha = MathHelper.Clamp(mNotifyAlpha, 0f, 1f);

            // Value copy of the scores into this channel's snapshot, followed by its submission
            // for GUI rendering.
            mPlayers.CopyTo(mRenderData[(int)iDataChannel].mPlayers, 0);
            mScene.Scene.AddRenderableGUIObject(iDataChannel, mRenderData[(int)iDataChannel]);
        }

        /// <summary>
        /// Same countdown, timer, broadcast and text rebuilding as Update, but it never checks the
        /// time or score limits and never calls EndGame.
        /// </summary>
        public virtual unsafe void LocalUpdate(float iDeltaTime, DataChannel iDataChannel)
        {
            if (!mGameEnded)
            {
                #region Countdown
                if (mCountDownTimer > 0f)
                {
                    mCountDownTimer -= iDeltaTime;
                    if (mCountDownTimer > COUNTDOWNTIME)
                        return;

                    mHeadsUpScale = Math.Abs(mIntegerCountDown - mCountDownTimer) * 4.0f;

                    if (mCountDownTimer <= 0f)
                    {
                        ControlManager.Instance.UnlimitInput(mScene.Level);

                        mHeadsUpScale = 0f;
                        mRenderData[(int)iDataChannel].mScoreAlphas = 1f;
                    }
                    else
                    {
                        int integerCountDown = (int)Math.Floor(mCountDownTimer);
                        if (mIntegerCountDown != integerCountDown)
                        {
                            mIntegerCountDown = integerCountDown;
                            char[] mHeadsText = mHeadsUpText.Characters;
                            int len = Text.ToText(mIntegerCountDown + 1, mHeadsText, 0);
                            mHeadsText[len] = '\0';
                            mHeadsUpText.MarkAsDirty();
                        }
                        mRenderData[(int)iDataChannel].mScoreAlphas = 1f - mCountDownTimer * COUNTDOWNTIME_DIVISOR;
                    }

                    mRenderData[(int)iDataChannel].mHeadsUpText = mHeadsUpText;
                    mRenderData[(int)iDataChannel].mHeadsUpScale = mHeadsUpScale;
                }
                #endregion
                else
                {
                    // The timer bar drains as in Update, but running past the limit ends nothing
                    // here.
                    if (mTimeLimit > 0f)
                    {
                        if (mTimeElapsed >= mTimeLimit - (mTimeLimit * 0.1f))
                        {
                            mVisualTimer.Power = (float)(Math.Abs(Math.Sin((double)(mTimeElapsed * 3.0f))) * 2.0 + 1.0);
                        }
                        mVisualTimer.Update(iDataChannel, iDeltaTime);
                        mVisualTimer.SetNormalizedHealth(1f - mTimeElapsed / mTimeLimit);
                        mTimeElapsed += iDeltaTime;
                    }

                    bool dirty = false;

                    // If any player is dirty then recalculate all
                    for (int i = 0; i < mPlayers.Length; i++)
                    {
                        if (mPlayers[i].IsDirty)
                        {
                            dirty = true;
                        }
                    }

                    // When acting as server, this path also broadcasts scores on change, just like
                    // Update.
                    if (dirty)
                    {
                        if (NetworkManager.Instance.State == NetworkState.Server)
                        {
                            ScoreChangedMessage message = new ScoreChangedMessage();
                            for (int i = 0; i < Defines.MAX_LOCAL_PLAYERS; i++)
                            {
                                message.Score[i] = mPlayers[i].Score;
                            }
                            NetworkManager.Instance.Interface.SendMessage<ScoreChangedMessage>(ref message);
                        }

                        Player[] players = Game.Instance.Players;

                        if (mTeam)
                        {
                            int redScore = 0, blueScore = 0;
                            for (int i = 0; i < players.Length; i++)
                            {
                                if (players[i].Avatar != null && players[i].Playing)
                                {
                                    if ((players[i].Avatar.Faction & Factions.TEAM_RED) != 0)
                                    {
                                        redScore += mPlayers[i].Score;
                                    }
                                    else if ((players[i].Avatar.Faction & Factions.TEAM_BLUE) != 0)
                                    {
                                        blueScore += mPlayers[i].Score;
                                    }
                                }
                            }

                            char[] teamText = mScoreText[0].Characters;
                            teamText[mTeamRedNameLength + 1] = redScore < 0 ? '-' : ' ';
                            int index = mTeamRedNameLength + 2;
                            index += Text.ToText((int)Math.Abs(redScore), teamText, index);
                            teamText[index] = '\0';
                            mScoreText[0].MarkAsDirty();

                            teamText = mScoreText[1].Characters;
                            teamText[mTeamBlueNameLength + 1] = blueScore < 0 ? '-' : ' ';
                            index = mTeamBlueNameLength + 2;
                            index += Text.ToText((int)Math.Abs(blueScore), teamText, index);
                            teamText[index] = '\0';
                            mScoreText[1].MarkAsDirty();

                            for (int i = 0; i < mPlayers.Length; i++)
                            {
                                mPlayers[i].IsDirty = false;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < players.Length; i++)
                            {
                                if (players[i].Avatar != null && players[i].Playing)
                                {
                                    mPlayers[i].Update(iDeltaTime);
                                    if (mPlayers[i].IsDirty)
                                    {
                                        char[] text = mScoreText[i].Characters;
                                        text[mPlayers[i].GamerTag.Length + 1] = mPlayers[i].Score < 0 ? '-' : ' ';
                                        int index = Text.ToText((int)Math.Abs(mPlayers[i].Score), text,
                                                                mPlayers[i].GamerTag.Length + 2);
                                        index += mPlayers[i].GamerTag.Length + 2;
                                        text[index] = '\0';
                                        mScoreText[i].MarkAsDirty();
                                        mPlayers[i].IsDirty = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                mRenderData[(int)iDataChannel].mHeadsUpText = mHeadsUpText;
                mRenderData[(int)iDataChannel].mHeadsUpScale = mHeadsUpScale;
            }

            mNotifyAlpha -= iDeltaTime;
            mRenderData[(int)iDataChannel].mNotifyAlpha = MathHelper.Clamp(mNotifyAlpha, 0f, 1f);

            mPlayers.CopyTo(mRenderData[(int)iDataChannel].mPlayers, 0);
            mScene.Scene.AddRenderableGUIObject(iDataChannel, mRenderData[(int)iDataChannel]);
        }

        /// <summary>
        /// Revives a player at a spawn point of their group, trying to avoid spawning on top of a
        /// living character.
        /// </summary>
        protected void Respawn(int iPlayerIndex)
        {
            Player player = Game.Instance.Players[iPlayerIndex];

            Matrix orientation = GetRespawnOrientation(player);

            // Make sure the player does not respawn on top of another character
            // by checking the distances.
            StaticList<Entity> entities = mScene.PlayState.EntityManager.Entities;
            // Up to five checks. A spawn is accepted when the squared distance to the nearest
            // living Character exceeds 4, that is, more than 2 units away. After a fifth failed
            // check, the newly drawn point is used without a further check.
            for (int i = 0; i < 5; i++)
            {
                float closestDist = float.MaxValue;
                Vector3 pos = orientation.Translation;
                for (int j = 0; j < entities.Count; j++)
                {
                    if (entities[j] is Character && !entities[j].Dead)
                    {
                        float dist;
                        Vector3 position = entities[j].Position;
                        Vector3.DistanceSquared(ref position, ref pos, out dist);

                        if (dist < closestDist)
                        {
                            closestDist = dist;
                        }
                    }
                }

                if (closestDist > 4.0f)
                    break;

                orientation = GetRespawnOrientation(player);
            }

            // Only the spawn's translation is used; it is passed to Revive as the revive position.
            Vector3 direction = orientation.Translation;
            orientation.Translation = new Vector3(0, 0, 0);

            Revive revive = Revive.GetInstance();
            revive.SetSpecificPlayer(player.ID);
            revive.Execute(direction, mScene.PlayState);

            // Cleared on each respawn.
            mRespawnTime = 0f;
        }

        /// <summary>
        /// Applies a match end received from the network; the winner faction arrives in the message
        /// argument.
        /// </summary>
        public void NetworkEndGame(ref GameEndMessage iMessage)
        {
            EndGame((Factions)iMessage.Argument);
        }

        /// <summary>
        /// Announces the winner, updates the local players' stats, switches the play state to its
        /// end game and sets mGameEnded, which stops scoring.
        /// </summary>
        protected void EndGame(Factions iWinner)
        {
            // Keeps only the player and team bits, so other faction flags on the avatar do not
            // prevent a case match below.
            iWinner = iWinner & Factions.PLAYERS;

            // When acting as server, the result is forwarded so peers run the same EndGame through
            // NetworkEndGame.
            if (NetworkManager.Instance.State == NetworkState.Server)
            {
                GameEndMessage message;
                message.Condition = EndGameCondition.VersusPlayer;
                message.DelayTime = 0f;
                message.Argument = (int)iWinner;
                message.Phony = false;
                NetworkManager.Instance.Interface.SendMessage(ref message);
            }

            String winnerStr = LanguageManager.Instance.GetString(Helper.GetHashCodeCustom("#add_vs_winner"));
            string playerName = null;
            EndGameCondition endGameCondition = EndGameCondition.VersusPlayer;

            // A single player bit maps to that slot's tag; a team bit maps to the localized team
            // name. Any other value leaves the name null, which makes Replace strip the token.
            switch (iWinner)
            {
                case Factions.PLAYER0:
                    playerName = mPlayers[0].GamerTag;
                    UpdateGamerVsStats(0);
                    break;
                case Factions.PLAYER1:
                    playerName = mPlayers[1].GamerTag;
                    UpdateGamerVsStats(1);
                    break;
                case Factions.PLAYER2:
                    playerName = mPlayers[2].GamerTag;
                    UpdateGamerVsStats(2);
                    break;
                case Factions.PLAYER3:
                    playerName = mPlayers[3].GamerTag;
                    UpdateGamerVsStats(3);
                    break;
                case Factions.TEAM_RED:
                    playerName = LanguageManager.Instance.GetString(TEAM_RED_HASH);
                    endGameCondition = EndGameCondition.VersusTeam;
                    UpdateGamerTeamVsStats(Factions.TEAM_RED);
                    break;
                case Factions.TEAM_BLUE:
                    playerName = LanguageManager.Instance.GetString(TEAM_BLUE_HASH);
                    endGameCondition = EndGameCondition.VersusTeam;
                    UpdateGamerTeamVsStats(Factions.TEAM_BLUE);
                    break;
            }

            // The localized template holds a "#player;" token, which is replaced with the winner's
            // name.
            mHeadsUpText.SetText(winnerStr.Replace("#player;", playerName));
            mHeadsUpScale = 2.0f;
            mScene.PlayState.Endgame(endGameCondition, false, true, 0f);

            // Set last, so everything above still runs even while the ruleset is being ended.
            mGameEnded = true;
        }

        #region IRuleset Members

        public void DeInitialize()
        {
            
        }

        /// <summary>
        /// Picks a random area name and hashes it. The area list must hold at least one entry, or
        /// the indexing throws.
        /// </summary>
        public virtual int GetAnyArea()
        {
            return Helper.GetHashCodeCustom(mAreas[mRandom.Next(mAreas.Count)]);
        }

        public virtual void AddedCharacter(NonPlayerCharacter iCharacter, bool iItemEvent)
        {
        }

        #endregion

        /// <summary>
        /// Red players draw from list A, blue from list B, everyone else from the free-for-all
        /// list. The chosen list must be non-empty, since Next(0) returns 0 and indexing an empty
        /// list throws.
        /// </summary>
        protected Matrix GetRespawnOrientation(Player iPlayer)
        {
            switch (iPlayer.Team)
            {
                case Factions.TEAM_RED:
                    return mTeamASpawns[MagickaMath.Random.Next(mTeamASpawns.Count)];

                case Factions.TEAM_BLUE:
                    return mTeamBSpawns[MagickaMath.Random.Next(mTeamBSpawns.Count)];

                default:
                    return mFFASpawns[MagickaMath.Random.Next(mFFASpawns.Count)];
            }
        }

        /// <summary>
        /// Reports whether this match uses teams.
        /// </summary>
        public bool Teams
        {
            get { return mTeam; }
        }

        #region NETWORKING
        /// <summary>
        /// Overwrites the first four slot scores from a received message and marks them dirty, so
        /// the next update redraws them and, in Update, checks the limits.
        /// </summary>
        internal unsafe void SetScore(int* iScore)
        {
            for (int i = 0; i < 4; i++)
            {
                mPlayers[i].Score = iScore[i];
                mPlayers[i].IsDirty = true;
            }
        }
        #endregion

        /// <summary>
        /// Records a win or a loss for each local gamer, identified by slot index; network gamers
        /// are skipped.
        /// </summary>
        internal void UpdateGamerVsStats(int iWinningPlayer)
        {
            for(int i = 0; i < Game.Instance.Players.Length; i++)
            {
                if (!(Game.Instance.Players[i].Gamer is NetworkGamer))
                {
                    if(i == iWinningPlayer)
                    {
                        Game.Instance.Players[i].Gamer.VersusWins++;
                        Game.Instance.Players[i].Gamer.VersusWinStreak++;
                        // A win streak of 20 or more awards an achievement on every further win as
                        // well.
                        if (Game.Instance.Players[i].Gamer.VersusWinStreak >= 20)
                        {
                            AchievementsManager.Instance.AwardAchievement(mScene.PlayState, "nothingbutamanwhocan");
                        }
                    }
                    else
                    {
                        Game.Instance.Players[i].Gamer.VersusDefeats++;
                        // Any loss resets the streak to zero.
                        Game.Instance.Players[i].Gamer.VersusWinStreak = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Team version of the stats update. A local player wins when their team shares a bit with
        /// the winning faction.
        /// </summary>
        internal void UpdateGamerTeamVsStats(Factions iWinningFaction)
        {
            Player[] players = Game.Instance.Players;
            for (int i = 0; i < players.Length; i++)
            {
                if (!(players[i].Gamer is NetworkGamer))
                {
                    if((players[i].Team & iWinningFaction) != 0)
                    {
                        players[i].Gamer.VersusWins++;
                        players[i].Gamer.VersusWinStreak++;
                        if (players[i].Gamer.VersusWinStreak >= 20)
                        {
                            AchievementsManager.Instance.AwardAchievement(mScene.PlayState, "nothingbutamanwhocan");
                        }
                    }
                    else
                    {
                        players[i].Gamer.VersusDefeats++;
                        players[i].Gamer.VersusWinStreak = 0;
                    }
                }
            }
        }


        #region Network

        public void NetworkUpdate(ref RulesetMessage iMsg)
        { }

        #endregion

        #region RenderData
        /// <summary>
        /// Per-channel snapshot the GUI renderer draws: the text box, the heads-up text, the score
        /// lines and the kill message. Numeric state is written by the ruleset's updates, while the
        /// Text objects and effects are shared with the ruleset.
        /// </summary>
        protected class RenderData : IRenderableGUIObject, IPreRenderRenderer
        {
            public int mFontHeight;

            public Text mNotifyText;
            public Vector2 mNotifyPosition;
            public float mNotifyAlpha;

            public PlayerScore[] mPlayers;
            public Text[] mScoreText;
            public GUIBasicEffect mGUIBasicEffect;

            public float mScoreAlphas;
            public TextBoxEffect mTextBoxEffect;
            public IndexBuffer mIndexBuffer;
            public VertexBuffer mVertexBuffer;
            public VertexDeclaration mVertexDeclaration;
            public Vector2 mSize;
            public Vector2 mPosition = new Vector2();

            public Text mHeadsUpText;
            public float mHeadsUpScale;

            protected VersusRuleset mRuleset;

            public RenderData(VersusRuleset iRuleset)
            {
                mRuleset = iRuleset;
            }

            /// <summary>
            /// Draws the box and the texts using the values written into this snapshot by the last
            /// update for its channel.
            /// </summary>
            public virtual void Draw(float iDeltaTime)
            {
                Point screen = RenderManager.Instance.ScreenSize;

                Vector4 textColor = new Vector4();
                textColor.X = textColor.Y = textColor.Z = 1.0f;
                // The box follows the score fade at half strength: alpha 0.5 once the scores are
                // fully shown.
                textColor.W = mScoreAlphas * 0.5f;

                mTextBoxEffect.Color = textColor;
                mTextBoxEffect.Position = mPosition;
                mTextBoxEffect.Size = mSize;
                mTextBoxEffect.Scale = 1.0f;

                mTextBoxEffect.GraphicsDevice.Vertices[0].SetSource(mVertexBuffer, 0, VertexPositionNormalTexture.SizeInBytes);
                mTextBoxEffect.GraphicsDevice.Indices = mIndexBuffer;
                mTextBoxEffect.GraphicsDevice.VertexDeclaration = mVertexDeclaration;

                mTextBoxEffect.Begin();
                mTextBoxEffect.CurrentTechnique.Passes[0].Begin();
                // Eighteen triangles drawn from the shared text box buffers, placed by Position
                // and Size on the effect.
                mTextBoxEffect.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, 36, 0, 18);
                mTextBoxEffect.CurrentTechnique.Passes[0].End();
                mTextBoxEffect.End();

                mGUIBasicEffect.Color = new Vector4(1.0f);
                mGUIBasicEffect.SetScreenSize(screen.X, screen.Y);

                mGUIBasicEffect.Begin();
                mGUIBasicEffect.CurrentTechnique.Passes[0].Begin();

                mGUIBasicEffect.TextureEnabled = false;
                mGUIBasicEffect.ScaleToHDR = true;

                // Blending is enabled before the texts, so their alpha values take effect.
                mGUIBasicEffect.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                mGUIBasicEffect.GraphicsDevice.RenderState.AlphaSourceBlend = Blend.SourceAlpha;
                mGUIBasicEffect.GraphicsDevice.RenderState.AlphaDestinationBlend = Blend.InverseSourceAlpha;
                
                textColor.W = 1.0f;
                mGUIBasicEffect.Color = textColor;
                // Shifts the banner up by half a line at its scale. At scale 2 with a 40-pixel
                // line, this gives 40 * 0.5 * 2 / 4 = 10 pixels.
                float height = mHeadsUpText.Font.LineHeight * 0.5f * mHeadsUpScale / 4.0f;
                // Centred horizontally, one third of the way down the screen.
                mHeadsUpText.Draw(mGUIBasicEffect, screen.X / 2, screen.Y / 3 - height, mHeadsUpScale);

                for (int i = 0; i < mScoreText.Length; i++)
                {
                    Vector2 position = mPosition;
                    // mPosition is the box centre, so subtracting half the size makes each row
                    // offset relative to the box's top-left corner.
                    position.X += (mPlayers[i].Position.X - mSize.X * 0.5f);
                    position.Y += (mPlayers[i].Position.Y - mSize.Y * 0.5f);

                    // Team lines take colours from Defines.TEAMCOLORS by line index; free-for-all
                    // lines use the player's eased colour.
                    if (mRuleset.mTeam)
                    {
                        textColor.X = Defines.TEAMCOLORS[i].X;
                        textColor.Y = Defines.TEAMCOLORS[i].Y;
                        textColor.Z = Defines.TEAMCOLORS[i].Z;
                    }
                    else
                    {
                        textColor = mPlayers[i].Color;
                    }

                    // Score lines follow the countdown fade at 90% strength.
                    textColor.W = mScoreAlphas * 0.9f;

                    mGUIBasicEffect.Color = textColor;
                    mScoreText[i].Draw(mGUIBasicEffect, position.X, position.Y, mPlayers[i].Scale);
                }

                // Skipped once the fade has run out, because update passes the alpha already
                // clamped to 0..1.
                if (mNotifyAlpha > 0.0f)
                {
                    textColor.X = textColor.Y = textColor.Z = 1.0f;
                    textColor.W = mNotifyAlpha;
                    mGUIBasicEffect.Color = textColor;
                    mNotifyText.Draw(mGUIBasicEffect, mNotifyPosition.X, mNotifyPosition.Y);
                }

                mGUIBasicEffect.CurrentTechnique.Passes[0].End();
                mGUIBasicEffect.End();
            }

            /// <summary>
            /// Draw order value for the GUI renderer.
            /// </summary>
            public int ZIndex
            {
                get { return 900; }
            }

            /// <summary>
            /// Runs before drawing, reading the current screen size, so the box keeps its corner
            /// placement after a resize.
            /// </summary>
            public void PreRenderUpdate(DataChannel iDataChannel, float iDeltaTime, ref Matrix iViewProjectionMatrix, ref Vector3 iCameraPosition, ref Vector3 iCameraDirection)
            {
                Point screenSize = RenderManager.Instance.ScreenSize;
                Vector2 size = new Vector2();
                size.X = screenSize.X;
                size.Y = screenSize.Y;

                mTextBoxEffect.ScreenSize = size;

                // Puts the box centre half its size plus 32 pixels from the left and bottom edges,
                // pinning its corner 32 pixels in from the bottom-left of the screen.
                mPosition.X = (mSize.X * 0.5f) + 32;
                mPosition.Y = size.Y - ((mSize.Y * 0.5f)) - 32;
            }
        }
        #endregion

        #region PlayerScore
        /// <summary>
        /// Value type holding a slot's score and its display animation. The Target fields are the
        /// values that Update eases toward.
        /// </summary>
        public struct PlayerScore : IComparable<PlayerScore>
        {
            public Vector2 Position;
            public Vector2 TargetPosition;
            public Vector4 Color;
            public Vector4 TargetColor;
            public float Scale;
            public float TargetScale;

            public string GamerTag;
            public int Score;
            public bool IsDirty;
            public bool Active;

            public void Update(float iDeltaTime)
            {
                // Frame-rate independent easing: each second closes 1 - 0.0025 = 99.75% of the
                // gap. At 1/60 s, the factor is about 0.095.
                float deltaFactor = MathHelper.Clamp(1f - (float)Math.Pow(0.0025, iDeltaTime), 0.0f, 1.0f);
                
                Vector2.Lerp(ref Position, ref TargetPosition, deltaFactor, out Position);
                Vector4.Lerp(ref Color, ref TargetColor, deltaFactor, out Color);
                Scale = MathHelper.Lerp(Scale, TargetScale, deltaFactor);
            }

            #region IComparable<PlayerScore> Members

            /// <summary>
            /// Orders by score only, ascending; equal scores compare as 0.
            /// </summary>
            public int CompareTo(PlayerScore other)
            {
                if (Score > other.Score)
                    return 1;

                if (Score < other.Score)
                    return -1;

                return 0;
            }

            #endregion
        }
        #endregion
    }
}
