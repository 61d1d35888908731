/*
 * Versus rules in which dead players return after a delay. Once the ruleset is initialised, each
 * update checks every playing player. Any player whose avatar has been dead for at least the
 * respawn time is respawned, unless this machine is a network client. The shared VersusRuleset
 * update then runs.
 */
using Microsoft.Xna.Framework;
using PolygonHead;
using Magicka.GameLogic;
using Magicka.GameLogic.Entities;
using Magicka.Graphics;
using Magicka.Network;
using Magicka.Localization;
using System.Xml;

namespace Magicka.Levels
{
    class DeathMatchRuleset : VersusRuleset
    {
        #region Constructors

        public DeathMatchRuleset(GameScene iScene, XmlNode iNode)
            : base(iScene, iNode)
        {
        }

        #endregion Constructors

        #region Methods

        public override void Update(float iDeltaTime, DataChannel iDataChannel)
        {
            if (!this.mInitialized)
                return;
            // Clients never respawn players here; only non-client states do.
            if (NetworkManager.Instance.State != NetworkState.Client)
            {
                Player[] players = Game.Instance.Players;
                for (int index = 0; index < players.Length; ++index)
                {
                    if (players[index].Avatar != null && players[index].Playing && (players[index].Avatar.Dead && players[index].DeadAge >= this.mRespawnTime))
                        this.Respawn(index);
                }
            }
            base.Update(iDeltaTime, iDataChannel);
        }

        #endregion Methods
    }
}
