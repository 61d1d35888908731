using JigLibX.Collision;
using Magicka.AI;
using Magicka.AI.OldSchool;
using Magicka.Animations;
using Magicka.ExtensionMethods;
using Magicka.Graphics;
using Magicka.GameLogic.Entities.Obstacles;
using Magicka.GameLogic.GameStates;
using Magicka.Levels;
using Magicka.Levels.Events;
using Magicka.Levels.Triggers;
using Magicka.Localization;
using Magicka.Network;
using Magicka.Physics;
using Magicka.Statistics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Magicka.Achievements;
using JigLibX.Geometry;
using JigLibX.Math;
using JigLibX.Physics;
using XNAnimation.Controllers;
using XNAnimation;
using SteamWrapping;
using Magicka.Levels.Textures;
#if WINDOWS && !XBOX
using System.Web;
#endif

#if WINDOWS && !DEBUG
using MagickaError;
#endif

namespace Magicka.GameLogic.Entities
{
    public enum EntangleTypes
    {
        Web = 0,
        Root = 1,
        Grease = 2,
        Frozen = 3,
        NrOfEntanglements = 4
    }
}
