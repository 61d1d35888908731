using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PolygonHead.Effects;

namespace Magicka.GameLogic.GameStates.Menu
{
    /// <summary>
    /// One item of a menu or message box: its position, state, colours and the screen rectangle it
    /// answers the mouse in.
    /// </summary>
    abstract class MenuItem
    {
        public static readonly Vector4 COLOR = new Vector4(0.2f, 0.15f, 0.1f, 1f);
        public static readonly Vector4 COLOR_SELECTED = new Vector4(0.8f, 0.1f, 0.05f, 1f);

        protected Vector2 mPosition;
        protected Vector2 mTopLeft;
        protected Vector2 mBottomRight;
        protected Vector4 mColor = COLOR;
        protected Vector4 mColorDisabled = COLOR;
        protected bool mEnabled = true;
        protected bool mSelected;

        public Vector2 Position
        {
            get { return mPosition; }
            set { mPosition = value; UpdateBoundingBox(); }
        }

        public Vector2 BottomRight
        {
            get { return mBottomRight; }
        }

        public Vector4 Color
        {
            get { return mColor; }
            set { mColor = value; }
        }

        public Vector4 ColorDisabled
        {
            get { return mColorDisabled; }
            set { mColorDisabled = value; }
        }

        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public bool Selected
        {
            get { return mSelected; }
            set { mSelected = value; }
        }

        /// <summary>The colour to draw with: disabled, selected or plain, at the item's alpha.</summary>
        protected Vector4 DrawColor
        {
            get
            {
                Vector4 color = !mEnabled ? mColorDisabled : (mSelected ? COLOR_SELECTED : mColor);
                color.W = mColor.W;
                return color;
            }
        }

        /// <summary>Sets mTopLeft and mBottomRight from the position and the item's size.</summary>
        protected abstract void UpdateBoundingBox();

        public bool InsideBounds(float iX, float iY)
        {
            return iX >= mTopLeft.X && iX <= mBottomRight.X && iY >= mTopLeft.Y && iY <= mBottomRight.Y;
        }

        public bool InsideBounds(MouseState iState)
        {
            return InsideBounds(iState.X, iState.Y);
        }

        public virtual void LanguageChanged()
        {
        }

        public abstract void Draw(GUIBasicEffect iEffect);
    }
}
