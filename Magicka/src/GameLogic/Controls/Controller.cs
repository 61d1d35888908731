namespace Magicka.GameLogic.Controls
{
    /// <summary>A device a player steers with.</summary>
    abstract class Controller
    {
    }
}
