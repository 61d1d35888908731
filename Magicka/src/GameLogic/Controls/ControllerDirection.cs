namespace Magicka.GameLogic.Controls
{
    /// <summary>A stick or pad direction; the diagonals combine their two flags.</summary>
    public enum ControllerDirection
    {
        Center = 0,
        Right = 1,
        Up = 2,
        UpRight = 3,
        Left = 4,
        Down = 8
    }
}
