/*
 * Lists three VAC protection values: Any is zero, On one, Off two.
 */
using Magicka.GameLogic.UI;

namespace Magicka.GameLogic.UI
{
    public enum VACProtection
    {
        Any = 0,
        On = 1,
        Off = 2,
    }
}
