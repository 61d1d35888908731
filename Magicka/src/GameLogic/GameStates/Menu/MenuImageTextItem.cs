/*
 * Draws one cell of a texture atlas as a button, with an optional label on top. The constructor
 * looks the label up once, and LanguageChanged is not overridden here, so the label keeps its
 * first language. Position is set last so that the bounds use mSize, and Draw selects the cell
 * through the effect's texture offset and scale.
 */
using Magicka.Localization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PolygonHead;
using PolygonHead.Effects;

namespace Magicka.GameLogic.GameStates.Menu
{
    /// <summary>
    /// A button cut from a texture atlas, with an optional text (id 0 is none) drawn at an offset
    /// from it; it answers the mouse over its size centred on its position.
    /// </summary>
    class MenuImageTextItem : MenuItem
    {
        private Texture2D mTexture;
        private Vector2 mUVOffset;
        private Vector2 mUVScale;
        private Text mText;
        private Vector2 mTextOffset;
        private Vector2 mSize;

        public MenuImageTextItem(Vector2 iPosition, Texture2D iTexture, Vector2 iUVOffset, Vector2 iUVScale, int iText, Vector2 iTextOffset, TextAlign iTextAlign, BitmapFont iFont, Vector2 iSize)
        {
            mTexture = iTexture;
            mUVOffset = iUVOffset;
            mUVScale = iUVScale;
            mTextOffset = iTextOffset;
            mSize = iSize;
            if (iText != 0)
            {
                mText = new Text(64, iFont, iTextAlign, false);
                mText.SetText(LanguageManager.Instance.GetString(iText));
            }
            Position = iPosition;
        }

        protected override void UpdateBoundingBox()
        {
            mTopLeft = mPosition - mSize * 0.5f;
            mBottomRight = mPosition + mSize * 0.5f;
        }

        public override void Draw(GUIBasicEffect iEffect)
        {
            // Width and height scale the quad separately, unlike the single scale in
            // MenuImageItem. For example, BACK_SIZE 64 by 64 with BACK_UVSCALE 0.125 shows a
            // one-eighth by one-eighth texture cell at 64 by 64 units.
            Matrix transform = Matrix.Identity;
            transform.M11 = mSize.X;
            transform.M22 = mSize.Y;
            transform.M41 = mPosition.X;
            transform.M42 = mPosition.Y;
            iEffect.Transform = transform;
            iEffect.Color = DrawColor;
            iEffect.Texture = mTexture;
            iEffect.TextureEnabled = true;
            iEffect.TextureOffset = mUVOffset;
            iEffect.TextureScale = mUVScale;
            iEffect.CommitChanges();
            // Drawing starts at vertex 0 of whatever vertex source and declaration are already
            // bound on the device, because this method sets neither.
            iEffect.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
            if (mText != null)
                mText.Draw(iEffect, mPosition.X + mTextOffset.X, mPosition.Y + mTextOffset.Y);
        }
    }
}
