namespace Magicka.Graphics
{
    /// <summary>The game's camera settings.</summary>
    class MagickCamera
    {
        /// <summary>The vertical field of view, π/4 radians.</summary>
        public const float DEFAULTFOV = 0.7853982f;
    }
}
