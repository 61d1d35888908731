namespace Magicka.GameLogic.Controls
{
    /// <summary>The keyboard and mouse.</summary>
    class KeyboardMouseController : Controller
    {
    }
}
