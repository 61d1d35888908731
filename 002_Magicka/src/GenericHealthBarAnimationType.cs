using XNAnimation.Controllers;
using Microsoft.Xna.Framework.Graphics;
using Magicka.Graphics;
using Magicka.GameLogic.Entities;
using XNAnimation;
using PolygonHead;
using Microsoft.Xna.Framework;
using Content = Magicka.Localization.Content;

namespace Magicka
{
    public enum GenericHealthBarAnimationType
    {
        /// <summary>
        /// The only listed member has the value 3, so zero is not a named member of this enum.
        /// </summary>
        Default = 3,
    };

}
