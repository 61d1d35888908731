/*
 * Each value indexes FontManager's line-height table in order, so a new font also needs a height
 * there.
 */
namespace Magicka.Graphics
{
    public enum MagickaFont
    {
        MenuTitle,
        MenuOption,
        Maiandra14,
        Maiandra16,
        Maiandra20
    }
}
