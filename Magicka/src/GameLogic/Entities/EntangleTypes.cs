using Magicka.Graphics;
using Magicka.GameLogic.GameStates;
using Magicka.Levels;
using Magicka.Localization;
using Magicka.Network;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Magicka.Achievements;
using SteamWrapper;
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
