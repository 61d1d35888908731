/*
 * Draws one image quad from a vertex buffer supplied by the caller. Draw binds that buffer and
 * declaration itself and builds a matrix that rotates, scales and translates. It then draws a
 * four-vertex triangle fan starting at mStartVertex, so several images can share one buffer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PolygonHead.Effects;

namespace Magicka.GameLogic.GameStates.Menu
{
    /// <summary>
    /// An image in a menu: a quad of the given vertex buffer, drawn rotated and scaled around its
    /// position; it answers the mouse over its width and height centred on that position.
    /// </summary>
    class MenuImageItem : MenuItem
    {
        private Texture2D mTexture;
        private VertexBuffer mVertices;
        private VertexDeclaration mVertexDeclaration;
        private float mRotation;
        private int mStartVertex;
        private int mVertexStride;
        private Vector2 mSize;

        public MenuImageItem(Vector2 iPosition, Texture2D iTexture, VertexBuffer iVertices, VertexDeclaration iVertexDeclaration, float iRotation, int iStartVertex, int iVertexStride, float iWidth, float iHeight)
        {
            mTexture = iTexture;
            mVertices = iVertices;
            mVertexDeclaration = iVertexDeclaration;
            mRotation = iRotation;
            mStartVertex = iStartVertex;
            mVertexStride = iVertexStride;
            mSize = new Vector2(iWidth, iHeight);
            // Position is assigned last because its setter calls UpdateBoundingBox, which reads
            // mSize.
            Position = iPosition;
        }

        protected override void UpdateBoundingBox()
        {
            mTopLeft = mPosition - mSize * 0.5f;
            mBottomRight = mPosition + mSize * 0.5f;
        }

        public override void Draw(GUIBasicEffect iEffect)
        {
            // The width serves as a uniform scale, so the quad's vertices are scaled by mSize.X on
            // both axes.
            Draw(iEffect, mSize.X);
        }

        public void Draw(GUIBasicEffect iEffect, float iScale)
        {
            float cos = (float)System.Math.Cos(mRotation) * iScale;
            float sin = (float)System.Math.Sin(mRotation) * iScale;
            // This is a row-vector rotation by mRotation radians, multiplied by iScale, plus the
            // position: a point (x, y) maps to (x cos − y sin, x sin + y cos) + mPosition. With
            // rotation 0 and scale 64, a vertex at (0.5, 0.5) lands at mPosition + (32, 32).
            Matrix transform = Matrix.Identity;
            transform.M11 = cos;
            transform.M12 = sin;
            transform.M21 = -sin;
            transform.M22 = cos;
            transform.M41 = mPosition.X;
            transform.M42 = mPosition.Y;
            iEffect.Transform = transform;
            iEffect.Color = DrawColor;
            iEffect.Texture = mTexture;
            iEffect.TextureEnabled = true;
            iEffect.GraphicsDevice.Vertices[0].SetSource(mVertices, 0, mVertexStride);
            iEffect.GraphicsDevice.VertexDeclaration = mVertexDeclaration;
            iEffect.CommitChanges();
            // A fan of two triangles uses four vertices, mStartVertex through mStartVertex + 3.
            iEffect.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleFan, mStartVertex, 2);
        }
    }
}
