/*
 * Shows one line of text whose mouse rectangle is recomputed from the measured text whenever the
 * text, the position or MaxWidth changes. It remembers a string id only when it is given one, so
 * LanguageChanged re-reads that id and leaves literal strings alone. Both constructors go through
 * SetText(string), which builds the first bounds.
 */
using Magicka.Localization;
using Microsoft.Xna.Framework;
using PolygonHead;
using PolygonHead.Effects;

namespace Magicka.GameLogic.GameStates.Menu
{
    /// <summary>
    /// A line of text in a menu. Given a string id, it looks the text up and again when the
    /// language changes; its bounds follow the measured text and its alignment.
    /// </summary>
    class MenuTextItem : MenuItem
    {
        private Text mText;
        private int mTextID;
        private TextAlign mAlignment;
        private float mMaxWidth;

        public MenuTextItem(int iText, Vector2 iPosition, BitmapFont iFont, TextAlign iAlignment)
            : this(LanguageManager.Instance.GetString(iText), iPosition, iFont, iAlignment)
        {
            // The id is set after the chained constructor, because SetText(string) there resets it
            // to 0.
            mTextID = iText;
        }

        public MenuTextItem(string iText, Vector2 iPosition, BitmapFont iFont, TextAlign iAlignment)
        {
            mText = new Text(128, iFont, iAlignment, false);
            mAlignment = iAlignment;
            // The field is set directly rather than through Position because SetText below builds
            // the bounds. For the same reason, mAlignment must already be set at this point.
            mPosition = iPosition;
            SetText(iText);
        }

        /// <summary>The text shown.</summary>
        public string Name
        {
            get { return mText.ToString(); }
        }

        public Text Text
        {
            get { return mText; }
        }

        /// <summary>The widest the item may be; 0 sets no limit.</summary>
        public float MaxWidth
        {
            get { return mMaxWidth; }
            set { mMaxWidth = value; UpdateBoundingBox(); }
        }

        public void SetText(string iText)
        {
            mTextID = 0;
            mText.SetText(iText);
            UpdateBoundingBox();
        }

        public void SetText(int iText)
        {
            SetText(LanguageManager.Instance.GetString(iText));
            // The id is stored after the call for the same reason: SetText(string) clears mTextID.
            mTextID = iText;
        }

        public override void LanguageChanged()
        {
            if (mTextID != 0)
                SetText(mTextID);
        }

        protected override void UpdateBoundingBox()
        {
            Vector2 size = mText.Font.MeasureText(mText.ToString());
            // MaxWidth only narrows the width used for the mouse rectangle; Draw does not read it.
            if (mMaxWidth > 0f && size.X > mMaxWidth)
                size.X = mMaxWidth;
            mTopLeft = mPosition;
            // Left-aligned text starts at mPosition. For text 100 wide at x 320, Center gives 270
            // to 370 and Right gives 220 to 320.
            if (mAlignment == TextAlign.Center)
                mTopLeft.X -= size.X * 0.5f;
            else if (mAlignment == TextAlign.Right)
                mTopLeft.X -= size.X;
            mBottomRight = mTopLeft + size;
        }

        public override void Draw(GUIBasicEffect iEffect)
        {
            iEffect.Color = DrawColor;
            mText.Draw(iEffect, mPosition.X, mPosition.Y);
        }
    }
}
