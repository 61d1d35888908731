/*
 * Lists the versus game modes; NrOfModes follows the last one.
 */
namespace Magicka
{
    public enum VersusMode
    {
        Deathmatch,
        Brawl,
        TeamDeathmatch,
        TeamBrawl,
        NrOfModes
    }
}
