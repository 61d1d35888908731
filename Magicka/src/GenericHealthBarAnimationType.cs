/*
 * Holds one health bar animation type, Default, fixed at three rather than zero.
 */
using Microsoft.Xna.Framework.Graphics;
using Magicka.Graphics;
using Magicka.GameLogic.Entities;
using PolygonHead;
using Microsoft.Xna.Framework;

namespace Magicka
{
    public enum GenericHealthBarAnimationType
    {
        Default = 3,
    };

}
