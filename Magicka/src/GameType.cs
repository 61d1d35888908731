/*
 * The kind of game being played, one of three.
 */
namespace Magicka
{
    public enum GameType
    {
        Campaign,
        Challenge,
        Versus
    }
}
