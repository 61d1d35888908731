/*
 * Round-based versus rules in which the last survivor scores. While no countdown runs, each update
 * counts the living players, or the living members of each team in team mode. When one player or
 * one team is left, a three-second countdown starts and a message names the winner. When the
 * countdown ends, the survivor gains one point and, unless the score limit is reached, every
 * playing avatar is killed and respawned for a new round. Kills score nothing.
 */
using System;
using Microsoft.Xna.Framework;
using PolygonHead;
using Magicka.GameLogic;
using Magicka.GameLogic.Entities;
using Magicka.Graphics;
using Magicka.Levels;
using Magicka.Network;
using Magicka.Localization;
using System.Xml;

namespace Magicka.Levels
{
    class LastManRuleset : VersusRuleset
    {
        #region Constants

        /// <summary>
        /// Localised message for a round winner; its #player; placeholder is replaced with a gamer
        /// tag or a team name.
        /// </summary>
        private static readonly int SCORES_HASH = "#add_vs_scores".GetHashCodeCustom();

        #endregion Constants

        #region Fields

        protected int mPlayersPlaying;
        /// <summary>
        /// Index of the player last found alive, or -1 when nobody is; it decides who receives the
        /// round point.
        /// </summary>
        protected int mLastManIndex;

        #endregion Fields

        #region Constructors

        public LastManRuleset(GameScene iScene, XmlNode iNode)
            : base(iScene, iNode)
        {
            BitmapFont font = FontManager.Instance.GetFont(MagickaFont.MenuDefault);
            // One text object is shared by all three render data entries below, so a SetText in
            // Update reaches each of them.
            this.mNotifyText = new Text(1024, font, TextAlign.Center, true, false);
            this.mNotifyText.DrawShadows = true;
            this.mNotifyText.ShadowsOffset = new Vector2(3.0f, 3.0f);
            this.mNotifyText.ShadowAlpha = 0.8f;

            Point screenSize = RenderManager.Instance.ScreenSize;

            Vector2 notifyPosition = Vector2.Zero;
            notifyPosition.X = screenSize.X * 0.5f;
            // Centres the text vertically: with a 720 pixel screen and a 40 pixel line, Y = (720 -
            // 40) * 0.5 = 340.
            notifyPosition.Y = (screenSize.Y - font.LineHeight) * 0.5f;

            for (int i = 0; i < 3; i++)
            {
                this.mRenderData[i].mNotifyText = this.mNotifyText;
                this.mRenderData[i].mNotifyPosition = notifyPosition;
            }
        }

        #endregion Constructors

        #region Methods


        public override void Initialize()
        {
            foreach (Player player in Game.Instance.Players)
            {
                // Adds each playing player to mPlayersPlaying before the base setup runs.
                if (player.Playing)
                    mPlayersPlaying += 1;
            }
            base.Initialize();
            // Set after base.Initialize so that the first Update checks for survivors rather than
            // counting down.
            this.mRespawnTime = 0.0f;
            this.mLastManIndex = -1;
        }

        /// <summary>
        /// Does nothing, so kills add no score; points come only from surviving a round in Update.
        /// </summary>
        public override void AddScore(Avatar iAttacker, Avatar iAttacked)
        {
            return;
        }

        public override void Update(float iDeltaTime, DataChannel iDataChannel)
        {
            if (!this.mInitialized)
                return;
            Player[] players = Game.Instance.Players;

                // mRespawnTime doubles as the round-end countdown. Above zero it is counting down
                // to the next round; otherwise the survivors are checked.
                if (this.mRespawnTime > 0.0f)
                {
                    this.mRespawnTime -= iDeltaTime;
                    if (this.mRespawnTime <= 0.0f)
                    {
                        // Only non-client states award the point; IsDirty marks the score as
                        // changed.
                        if (this.mLastManIndex >= 0 && NetworkManager.Instance.State != NetworkState.Client)
                        {
                            ref VersusRuleset.PlayerScore lastMan = ref this.mPlayers[this.mLastManIndex];
                            ++lastMan.Score;
                            this.mPlayers[this.mLastManIndex].IsDirty = true;
                        }

                        // In team mode the leading score is a team total, and players not on the
                        // red team count towards blue. The loop reads players using mPlayers
                        // indices, so the two arrays must line up.
                        int leadingScore = 0;
                        if (this.mTeam)
                        {
                            int redScore = 0;
                            int blueScore = 0;
                            for (int index = 0; index < this.mPlayers.Length; ++index)
                            {
                                if ((players[index].Team & Factions.TEAM_RED) != Factions.NONE)
                                    redScore += this.mPlayers[index].Score;
                                else
                                    blueScore += this.mPlayers[index].Score;
                            }
                            leadingScore = Math.Max(redScore, blueScore);
                        }
                        else
                        {
                            for (int index = 0; index < this.mPlayers.Length; ++index)
                                leadingScore = Math.Max(leadingScore, this.mPlayers[index].Score);
                        }
                        // A limit of 0 or less means no limit; otherwise a new round starts only
                        // while the leader is below it. For example, with a limit of 5 a leading
                        // score of 4 starts a new round and 5 stops here.
                        if (this.mScoreLimit <= 0 | leadingScore < this.mScoreLimit)
                        {
                            for (int index = 0; index < players.Length; ++index)
                            {
                                if (players[index].Avatar != null && players[index].Playing)
                                {
                                    // Survivors are killed first so that every playing avatar is
                                    // respawned together; clients terminate avatars but do not
                                    // respawn them.
                                    if (!players[index].Avatar.Dead)
                                        players[index].Avatar.Terminate(true);
                                    if (NetworkManager.Instance.State != NetworkState.Client)
                                        this.Respawn(index);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reset on each check; the scan below leaves it on the highest-indexed living
                    // player.
                    this.mLastManIndex = -1;
                    if (this.mTeam)
                    {
                        int iTeamBlueSize = 0; // Number of players on blue team
                        int iTeamRedSize = 0; // Number of players on red team
                        for (int index = 0; index < players.Length; ++index)
                        {
                            if (players[index].Avatar != null && players[index].Playing)
                            {
                                if (players[index].Avatar.Dead)
                                    this.mPlayers[index].TargetColor = new Vector4(0.6f, 0.6f, 0.6f, 0.8f);
                                else
                                {
                                    this.mPlayers[index].Color = new Vector4(players[index].Avatar.Color, 1f);
                                    if ((players[index].Team & Factions.TEAM_RED) != Factions.NONE)
                                        ++iTeamRedSize;
                                    else
                                        ++iTeamBlueSize;
                                    this.mLastManIndex = index;
                                }
                            }
                            
                        } // Check all players

                        // The round ends once either team has nobody alive. For example, one red
                        // survivor and no blue survivors gives a blue size of 0, so the countdown
                        // starts and the message names the red team.
                        if (iTeamBlueSize <= 0 | iTeamRedSize <= 0)
                        {
                            this.mRespawnTime = 3f;
                            // When nobody is alive, mLastManIndex stays -1: the message is cleared
                            // and no point is awarded when the countdown ends, but the round still
                            // restarts.
                            if (this.mLastManIndex >= 0)
                            {
                                string str = LanguageManager.Instance.GetString(SCORES_HASH);
                                if ((players[this.mLastManIndex].Team & Factions.TEAM_RED) != Factions.NONE)
                                    str = str.Replace("#player;", LanguageManager.Instance.GetString(TEAM_RED_HASH));
                                else
                                    str = str.Replace("#player;", LanguageManager.Instance.GetString(TEAM_BLUE_HASH));
                                this.mNotifyText.SetText(str);
                                this.mNotifyAlpha = 3f;
                            }
                            else
                                this.mNotifyText.SetText(null);
                        } // Check remaining players
                    } // If team mode
                    else
                    {
                        int iNumberOfAlivePlayers = 0;

                        for (int index = 0; index < players.Length; ++index)
                        {
                            if (players[index].Avatar != null && players[index].Playing)
                            {
                                if (players[index].Avatar.Dead)
                                    this.mPlayers[index].TargetColor = new Vector4(0.6f, 0.6f, 0.6f, 0.8f);
                                else
                                {
                                    this.mPlayers[index].Color = new Vector4(players[index].Avatar.Color, 1f);
                                    iNumberOfAlivePlayers++;
                                    this.mLastManIndex = index;
                                }
                            }
                        }// Check all players

                        // One survivor or none ends the round; the survivor's gamer tag fills the
                        // message.
                        if (iNumberOfAlivePlayers <= 1)
                        {
                            this.mRespawnTime = 3f;
                            if (this.mLastManIndex >= 0)
                            {
                                string str = LanguageManager.Instance.GetString(SCORES_HASH);
                                str = str.Replace("#player;", players[this.mLastManIndex].GamerTag);
                                this.mNotifyText.SetText(str);
                                this.mNotifyAlpha = 3f;
                            }
                            else
                                this.mNotifyText.SetText(null);
                        }// Check remaining players
                    } // If not team mode
                }

            // The channel's notify alpha follows the countdown, clamped to 0..1: with 2.5 s left
            // it is 1, with 0.4 s it is 0.4, and it is 0 once no countdown runs.
            VersusRuleset.RenderData renderData = this.mRenderData[(int)iDataChannel];
            renderData.mNotifyAlpha = MathHelper.Clamp(this.mRespawnTime, 0.0f, 1f);
            base.Update(iDeltaTime, iDataChannel);
        }

        #endregion Methods
    }
}
