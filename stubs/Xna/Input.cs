// Stand-in for the XNA 3.1 framework's input states: plain values, no device is read.
namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released, Pressed }

    public struct MouseState
    {
        private readonly int mX;
        private readonly int mY;
        private readonly ButtonState mLeftButton;

        /// <summary>
        /// Keeps only position and left button; XNA's MouseState also keeps the wheel and the other
        /// buttons.
        /// </summary>
        public MouseState(int x, int y, int scrollWheel, ButtonState leftButton, ButtonState middleButton, ButtonState rightButton, ButtonState xButton1, ButtonState xButton2)
        {
            mX = x;
            mY = y;
            mLeftButton = leftButton;
        }

        public int X { get { return mX; } }
        public int Y { get { return mY; } }
        public ButtonState LeftButton { get { return mLeftButton; } }
    }
}
